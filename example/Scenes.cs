/*
 * Builds the two scenes in code, registered by Program as "menu" and "game". Menu makes a Steam
 * object on which only SteamClient starts enabled, and a canvas whose buttons call LobbyList's
 * methods. Game makes the HUD and lobby canvases, an inactive prefab holder with the player ship,
 * a member entry and one particle per WeaponType, then four asteroids and a fighter. Every child
 * object comes from Child, on which AddButton, UserEntry, PlayerShip and Particle build. Engine
 * runs a builder with Wake held off and wakes the new roots once it returns, so every field set
 * here is in place before any Awake.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What Unity's scene files would hold: the objects, components, prefabs and wiring of the two scenes.
/// </summary>
public static class Scenes
{
	public static void Menu()
	{
		GameObject steam = new GameObject("Steam");
		steam.AddComponent<SteamClient>();
		// Engine sends Start and Update only to enabled behaviours, so these three stay dormant
		// until something enables them.
		steam.AddComponent<SteamHost>().enabled = false;
		steam.AddComponent<SteamUser>().enabled = false;
		steam.AddComponent<SteamCommon>().enabled = false;

		GameObject canvas = new GameObject("MenuCanvas");
		LobbyList lobbyList = canvas.AddComponent<LobbyList>();
		GameObject invitePanel = Child(canvas, "InvitePanel");
		invitePanel.AddComponent<Text>();
		AddButton(invitePanel, "Accept", lobbyList.acceptLobbyInvite);
		AddButton(invitePanel, "Close", lobbyList.closeInvitedPanel);
		// Inactive objects are left out of the numbered button list and the printed screen, so the
		// invite's buttons only appear once the panel is activated.
		invitePanel.SetActive(false);
		AddButton(canvas, "Host", lobbyList.HostLobby);
		AddButton(canvas, "Refresh", lobbyList.RefreshLobbyList);
		lobbyList.userInvitePanel = invitePanel.transform;
		lobbyList.userListParent = Child(canvas, "FriendList").transform;
		GameObject prefabs = Child(canvas, "Prefabs");
		// Templates under an inactive parent are skipped by Wake, by the update loop and by the
		// printed screen.
		prefabs.SetActive(false);
		lobbyList.menuUserEntry = UserEntry(prefabs, "FriendEntry");
		lobbyList.menuUserEntry.AddComponent<Button>();
	}

	public static void Game()
	{
		GameObject statics = new GameObject("StaticGameObjects");
		StaticGameObjects staticObjects = statics.AddComponent<StaticGameObjects>();
		staticObjects.GameCanvas = Child(statics, "GameCanvas");
		// Engine prints each Image as its object's name, its fillAmount and on or off, so these
		// names are what the console shows.
		foreach (string fill in new[] { "SpeedFill", "ThrottleFill", "HealthFill", "ShieldFill" })
		{
			Child(staticObjects.GameCanvas, fill).AddComponent<Image>();
		}
		GameObject speed = Child(staticObjects.GameCanvas, "SpeedUI");
		speed.AddComponent<Text>();
		speed.AddComponent<SpeedUI>();
		GameObject crosshair = Child(staticObjects.GameCanvas, "Crosshair");
		crosshair.AddComponent<Image>();
		crosshair.AddComponent<MouseCrosshairUI>();
		staticObjects.GameCanvas.SetActive(false);
		staticObjects.LobbyCanvas = Child(statics, "LobbyCanvas");
		Child(staticObjects.LobbyCanvas, "LobbyMenuUserList");

		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		MultiplayerData data = new GameObject("MultiplayerData").AddComponent<MultiplayerData>();
		data.playerObject = PlayerShip(prefabs);
		data.lobbyUserEntry = UserEntry(prefabs, "MemberEntry");
		WeaponDetails weapons = new GameObject("WeaponDetails").AddComponent<WeaponDetails>();
		// One WeaponDetail per WeaponType value, in declared order, each with its own particle
		// prefab; a new enum member gets one here with no other change.
		weapons.weaponDetails = Enum.GetValues<WeaponType>().Select(type => new WeaponDetail { weaponType = type, prefab = Particle(prefabs, type) }).ToArray();

		for (int i = 0; i < 4; i++)
		{
			GameObject asteroid = new GameObject("Asteroid");
			// x runs -60, -20, 20 and 60 for i from 0 to 3, a row at height 10 and depth 80.
			asteroid.transform.position = new Vector3(i * 40f - 60f, 10f, 80f);
			asteroid.AddComponent<SphereCollider>().radius = 8f;
			asteroid.AddComponent<Asteroid>();
		}
		GameObject fighter = new GameObject("Fighter");
		fighter.transform.position = new Vector3(0f, 20f, 150f);
		fighter.AddComponent<FighterAI>().enabled = false;
		fighter.AddComponent<ShipSync>();
		fighter.AddComponent<SphereCollider>().radius = 2f;
	}

	static GameObject PlayerShip(GameObject parent)
	{
		GameObject ship = Child(parent, "PlayerShip");
		Rigidbody body = ship.AddComponent<Rigidbody>();
		body.drag = 1f;
		body.angularDrag = 2f;
		ship.AddComponent<SphereCollider>().radius = 2f;
		Ship shipScript = ship.AddComponent<Ship>();
		ship.AddComponent<ShipSync>();
		ship.AddComponent<ShipController>();
		Child(ship, "Camera").AddComponent<Camera>();
		shipScript.thrusterSource = Child(ship, "Thruster").AddComponent<AudioSource>();
		shipScript.bumpSource = Child(ship, "Bump").AddComponent<AudioSource>();
		// Two mounts, both named PrimaryWeapon, one unit to each side and one unit forward.
		foreach (float side in new[] { -1f, 1f })
		{
			GameObject mount = Child(ship, "PrimaryWeapon");
			mount.transform.localPosition = new Vector3(side, 0f, 1f);
			mount.AddComponent<ShipWeapon>();
		}
		return ship;
	}

	static GameObject Particle(GameObject parent, WeaponType type)
	{
		GameObject particle = Child(parent, type + "Particle");
		particle.AddComponent<ParticleSystem>();
		particle.AddComponent<AudioSource>().clip = new AudioClip();
		particle.AddComponent<WeaponSound>();
		return particle;
	}

	static GameObject UserEntry(GameObject parent, string name)
	{
		GameObject entry = Child(parent, name);
		entry.AddComponent<RawImage>();
		entry.AddComponent<SteamAvatar>();
		Child(entry, "Name").AddComponent<Text>();
		return entry;
	}

	static void AddButton(GameObject parent, string label, UnityAction onClick)
	{
		GameObject button = Child(parent, label);
		button.AddComponent<Button>().onClick.AddListener(onClick);
		// Engine.Show finds a button's text through GetComponentInChildren and prints it after the
		// button's number, not as a separate line.
		Child(button, "Label").AddComponent<Text>().text = label;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}
}
