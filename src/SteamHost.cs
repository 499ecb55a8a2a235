/*
 * Host side of a match. Once the Steam client exists, it creates a friends-only lobby for up to
 * eight members and listens for peer data on channel 0. Pressing L while the lobby is joinable
 * locks the lobby, tells members to start, spawns one ship per member and hands the AI fighters to
 * this host. Incoming packets go through SteamUser's parser.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facepunch.Steamworks;

public class SteamHost : MonoBehaviour
{
	void OnLobbyCreated(bool success)
	{
		if (!success)
		{
			Debug.Log("lobby creation failed");
			return;
		}
		// Naming and opening the lobby happen only after creation succeeds; the L key in Update
		// checks Joinable, so a match cannot start before this point.
		Client.Instance.Lobby.Name = Client.Instance.Username + "'s room";
		Client.Instance.Lobby.Joinable = true;
		Debug.Log("lobby created: " + Client.Instance.Lobby.CurrentLobby);
		Debug.Log("Owner: " + Client.Instance.Lobby.Owner);
		Debug.Log("Max Members: " + Client.Instance.Lobby.MaxMembers);
		Debug.Log("Num Members: " + Client.Instance.Lobby.NumMembers);
		GetComponent<SteamCommon>().updateLobbyList();
	}

	void OnChatStringRecieved(ulong steamID, string message)
	{
		Debug.Log("Message: " + message);
	}

	IEnumerator Start()
	{
		while (Client.Instance == null)
		{
			yield return null;
		}
		Client.Instance.Lobby.OnLobbyCreated = OnLobbyCreated;
		Client.Instance.Lobby.OnChatStringRecieved = OnChatStringRecieved;

		Client.Instance.Lobby.Create(Lobby.Type.FriendsOnly, 8);
		Client.Instance.Networking.SetListenChannel(0, true);
		Client.Instance.Networking.OnP2PData += OnP2PData;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.L) && Client.Instance.Lobby.Joinable)
		{
			StartGame();
		}
	}

	private void OnGUI()
	{
		if (Client.Instance == null) return;
		GUI.TextField(new Rect(0, 20, 100, 20), Client.Instance.Lobby.CurrentLobby + "");
	}

	void StartGame()
	{
		// Cleared first so that a second L press does nothing.
		Client.Instance.Lobby.Joinable = false;
		SteamTransfer.sendPacket(new Packet(PacketType.LobbyStart), true);
		foreach (ulong steamId in Client.Instance.Lobby.GetMemberIDs())
		{
			// Every ship spawns at this object's position and rotation. param0 carries the member
			// id so that each peer can tell whether the ship is its own.
			SteamTransfer.sendPacket(new Packet(PacketType.Spawn, steamId, transform.position, transform.rotation), true);
		}
		foreach (FighterAI ai in FindObjectsOfType<FighterAI>())
		{
			ai.enabled = true;
			// Setting the field directly makes the host send these ships' status without touching
			// their cameras or controls, as setIsMine would.
			ai.GetComponent<ShipSync>().isMine = true;
		}
	}

	void OnP2PData(ulong steamid, byte[] bytes, int length, int channel)
	{
		string data = System.Text.Encoding.UTF8.GetString(bytes, 0, length);
		Packet packet = JsonUtility.FromJson<Packet>(data);
		if (!SteamUser.ParseP2PData(steamid, bytes, length, channel))
		{
			Debug.Log("Unhandeled PacketType: " + packet.packetType);
		}
	}
}
