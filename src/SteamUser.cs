/*
 * Joiner side of a match, plus the packet parser it shares with the host. Start waits for the
 * Steam client and a valid lobby, then listens on channel 0 and refreshes the member list.
 * ParseP2PData decodes each JSON packet and routes it: start and spawn orders are obeyed only from
 * the lobby owner, and ship status, health and weapon packets go to the ShipSync whose owner
 * matches param0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facepunch.Steamworks;

public class SteamUser : MonoBehaviour
{
	private bool isConnected = false;
	/// <summary>
	/// When true, every received packet is logged in full.
	/// </summary>
	public static bool packetTracker = false;

	IEnumerator Start()
	{
		while (Client.Instance == null)
		{
			yield return null;
		}
		while (Client.Instance.Lobby.IsValid == false)
		{
			yield return null;
		}
		StartPacketListening();
	}

	void StartPacketListening()
	{
		Debug.Log("Waiting for Packets");
		Client.Instance.Networking.SetListenChannel(0, true);
		Client.Instance.Networking.OnP2PData += OnP2PData;
		GetComponent<SteamCommon>().updateLobbyList();
		isConnected = true;
	}

	void OnP2PData(ulong steamid, byte[] bytes, int length, int channel)
	{
		ParseP2PData(steamid, bytes, length, channel);
	}

	public static bool ParseP2PData(ulong steamid, byte[] bytes, int length, int channel)
	{
		string data = System.Text.Encoding.UTF8.GetString(bytes, 0, length);
		Packet packet = JsonUtility.FromJson<Packet>(data);
		if (packetTracker) Debug.Log(packet.ToString());

		bool fromLobbyOwner = steamid == Client.Instance.Lobby.Owner;

		switch (packet.packetType)
		{
			case PacketType.LobbyStart:
				// Returns true even when the packet is ignored; false means only that the type is
				// unknown.
				if (!fromLobbyOwner) return true;
				SteamCommon.Instance.isInGame = true;
				StaticGameObjects.Instance.GameCanvas.SetActive(true);
				StaticGameObjects.Instance.LobbyCanvas.SetActive(false);
				return true;
			case PacketType.Spawn:
				if (!fromLobbyOwner) return true;
				ulong steamId = ulong.Parse(packet.param0);
				GameObject player = Instantiate(MultiplayerData.Instance.playerObject);
				player.transform.position = Convert.Vector3(packet.param1);
				player.transform.rotation = Convert.Quaternion(packet.param2);
				ShipSync shipSync = player.GetComponent<ShipSync>();
				shipSync.owner = steamId;
				// Only the ship whose member id equals this client's Steam id gets a camera and
				// controls.
				shipSync.setIsMine(steamId == Client.Instance.SteamId);
				if (steamId == Client.Instance.SteamId)
				{
					player.GetComponent<Ship>().updateCanvasItems();
				}
				return true;
			case PacketType.ShipStatus:
			case PacketType.ShipWeaponStatus:
			case PacketType.ShipHealth:
				foreach (ShipSync ship in FindObjectsOfType<ShipSync>())
				{
					if (ship.owner == ulong.Parse(packet.param0))
					{
						// A status update is accepted only from the ship's owner or the lobby
						// owner. The search stops at the first ship with that owner, whether or
						// not the update was applied.
						if (steamid == ship.owner || fromLobbyOwner)
						{
							ship.parseStatusPacket(packet);
						}
						return true;
					}
				}
				return true;
			default:
				return false;
		}
	}
}
