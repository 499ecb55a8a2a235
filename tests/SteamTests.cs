using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Facepunch.Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SteamTests : EngineTest
{
	/// <summary>
	/// Set per test by EngineTest; invite and chat messages are delivered by appending lines to
	/// files in this folder.
	/// </summary>
	static string Folder => Environment.GetEnvironmentVariable("STEAM_DIR");

	Client me, guest;

	void HostWithGuest()
	{
		Host();
		me = Client.Instance;
		guest = new Client(480);
		// Set back to the host's client after guest is built, so the game keeps acting as me.
		Client.Instance = me;
		guest.Lobby.Join(me.Lobby.CurrentLobby);
		Run(2);
	}

	List<Packet> GuestReceives()
	{
		var packets = new List<Packet>();
		guest.Networking.SetListenChannel(0, true);
		// Mirrors Send below: each packet is Packet's JSON encoded in UTF-8.
		guest.Networking.OnP2PData = (from, bytes, length, channel) => packets.Add(JsonUtility.FromJson<Packet>(Encoding.UTF8.GetString(bytes, 0, length)));
		guest.Update();
		return packets;
	}

	[Fact]
	public void MenuListsFriendsByGroupShowsInvitesAndJoinsTheGreenOne()
	{
		// Three friends: one disposed, hence offline, one online, and one hosting a lobby,
		// expected to be listed in that order with green and blue for the first two.
		var offline = new Client(480);
		offline.Dispose();
		var online = new Client(480);
		var host = new Client(480);
		host.Lobby.Create(Lobby.Type.FriendsOnly, 8);
		ulong entered = 0;
		host.Lobby.OnLobbyStateChanged = (state, id, affected) => entered = id;
		Load("menu");
		Run(5);
		Text[] friends = GameObject.Find("FriendList").GetComponentsInChildren<Text>();
		Assert.Equal(new[] { host.Username, online.Username, offline.Username }, friends.Select(t => t.text));
		Assert.Equal(Color.green, friends[0].color);
		Assert.Equal(Color.blue, friends[1].color);

		// An invite is a line holding the lobby id and the sender's id, appended to the invites
		// file of the player receiving it.
		File.AppendAllText(Path.Combine(Folder, "invites." + Client.Instance.SteamId), host.Lobby.CurrentLobby + " " + host.SteamId + "\n");
		Run(2);
		Assert.Equal("Invite from " + host.Username, GameObject.Find("InvitePanel").GetComponent<Text>().text);
		// 2 dismisses the invite; 3 then joins the lobby of the green friend, the host.
		Engine.Type('2');
		Run(2);
		Assert.Null(GameObject.Find("InvitePanel"));

		Engine.Type('3');
		Run(5);
		Assert.Equal(host.Lobby.CurrentLobby, Client.Instance.Lobby.CurrentLobby);
		Assert.Equal(2, GameObject.Find("LobbyMenuUserList").GetComponentsInChildren<Text>().Length);
		host.Update();
		// The host's callback only fires on host.Update, and gets the id of the player who joined.
		Assert.Equal(Client.Instance.SteamId, entered);
	}

	[Fact]
	public void HostStartsTheMatchForEveryMember()
	{
		var log = new StringWriter();
		// Console errors are captured so the join, chat and packet log lines can be checked.
		Console.SetError(log);
		HostWithGuest();
		Assert.Equal(me.Username + "'s room", me.Lobby.Name);
		Assert.Equal(8, me.Lobby.MaxMembers);
		Assert.Contains(guest.Username + " joined!", log.ToString());
		Assert.Equal(2, GameObject.Find("LobbyMenuUserList").GetComponentsInChildren<Text>().Length);
		File.AppendAllText(Path.Combine(Folder, "chat." + me.Lobby.CurrentLobby), guest.SteamId + " hello\n");
		Run(1);
		Assert.Contains("Message: hello", log.ToString());

		// With packetTracker on, the log must name Spawn packets but not ShipStatus ones.
		SteamUser.packetTracker = true;
		Engine.Type('l');
		Run(40);
		Engine.Type('l');
		Run(2);
		SteamUser.packetTracker = false;
		Assert.False(me.Lobby.Joinable);
		Assert.True(StaticGameObjects.Instance.GameCanvas.activeSelf);
		Assert.False(StaticGameObjects.Instance.LobbyCanvas.activeSelf);
		Ship own = UnityEngine.Object.FindObjectOfType<ShipController>().GetComponent<Ship>();
		Assert.True(own.GetComponent<ShipSync>().isMine);
		Assert.NotNull(own.speedImage);
		FighterAI fighter = UnityEngine.Object.FindObjectOfType<FighterAI>();
		Assert.True(fighter.enabled && fighter.GetComponent<ShipSync>().isMine);
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Ship>().Length);

		List<Packet> received = GuestReceives();
		// The guest first gets LobbyStart, then one Spawn per member.
		Assert.Equal(new[] { PacketType.LobbyStart, PacketType.Spawn, PacketType.Spawn }, received.Take(3).Select(p => p.packetType));
		Assert.Equal(2, received.Count(p => p.packetType == PacketType.Spawn));
		Assert.Contains(received, p => p.packetType == PacketType.ShipStatus && p.param0 == me.SteamId.ToString());
		Assert.Contains("Spawn", log.ToString());
		Assert.DoesNotContain("ShipStatus", log.ToString());
	}

	[Fact]
	public void ShipPacketsFromAnotherPlayerReachItsCopy()
	{
		HostWithGuest();
		Engine.Type('l');
		Run(5);
		Ship own = Ship.PlayerShip;
		Assert.True(own.GetComponent<ShipSync>().isMine);
		Ship copy = UnityEngine.Object.FindObjectsOfType<ShipSync>().Single(s => s.owner == guest.SteamId).GetComponent<Ship>();
		void Send(Packet packet)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(packet));
			guest.Networking.SendP2PPacket(me.SteamId, bytes, bytes.Length);
		}
		// Puts the guest's ship copy at z = -10, then reports its weapon firing.
		Send(new Packet(PacketType.ShipStatus, guest.SteamId, new Vector3(0f, 0f, -10f), Quaternion.identity));
		Run(10);
		Send(new Packet(PacketType.ShipWeaponStatus, guest.SteamId, true, false));
		Run(20);
		Assert.True(copy.GetComponentInChildren<WeaponSound>().isPlaying);
		Assert.Equal(100f, own.health);
		Assert.InRange(own.shield, 90f, 99f);
		// Hits lower the shield in whole units, here by 1 to 10, and leave health alone.
		Assert.Equal(0f, own.shield % 1f);
		Send(new Packet(PacketType.ShipHealth, guest.SteamId, 50f, 20f));
		Run(2);
		Assert.Equal(50f, copy.health);
		Assert.Equal(20f, copy.shield);

		// Space fires the own weapon, after which the guest gets its health and weapon status, the
		// latter printed as True and False.
		Engine.Type(' ');
		Run(2);
		List<Packet> received = GuestReceives();
		Packet health = received.Last(p => p.packetType == PacketType.ShipHealth);
		Assert.Equal(new[] { me.SteamId.ToString(), own.health.ToString(), own.shield.ToString() }, new[] { health.param0, health.param1, health.param2 });
		Packet weapon = received.Last(p => p.packetType == PacketType.ShipWeaponStatus);
		Assert.Equal(new[] { me.SteamId.ToString(), "True", "False" }, new[] { weapon.param0, weapon.param1, weapon.param2 });
	}
}
