/*
 * Lobby logic shared by host and joiner. Once the Steam client exists, it publishes itself as
 * Instance and takes over the lobby member-change callback. It logs joins and leaves and rebuilds
 * the lobby member list after every change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facepunch.Steamworks;
using UnityEngine.UI;

public class SteamCommon : MonoBehaviour
{
    public static SteamCommon Instance;
    public bool isInGame = false;

    IEnumerator Start()
    {
        while (Client.Instance == null)
        {
            yield return null;
        }
        Instance = this;
        // The assignment replaces any earlier handler instead of adding to it.
        Client.Instance.Lobby.OnLobbyStateChanged = OnLobbyStateChanged;
    }

    void OnLobbyStateChanged(Lobby.MemberStateChange state, ulong steamID, ulong affectedID)
    {
        switch (state)
        {
            case Lobby.MemberStateChange.Entered:
                Debug.Log(Client.Instance.Friends.GetName(steamID) + " joined!");
                break;
            case Lobby.MemberStateChange.Left:
            case Lobby.MemberStateChange.Disconnected:
                Debug.Log(Client.Instance.Friends.GetName(steamID) + " left!");
                break;
            case Lobby.MemberStateChange.Banned:
            case Lobby.MemberStateChange.Kicked:
                break;
        }
        // Runs for every state, including bans and kicks, which only skip the log line.
        updateLobbyList();
    }

    public void updateLobbyList()
    {
        // Errors are swallowed. If no "LobbyMenuUserList" object is active, GameObject.Find
        // returns null, the transform access throws and nothing changes; an error in the middle of
        // the loop leaves the list partly built.
        try
        {
            Transform lobbyList = GameObject.Find("LobbyMenuUserList").transform;
            foreach (Transform child in lobbyList)
            {
                Destroy(child.gameObject);
            }
            foreach (ulong steamId in Client.Instance.Lobby.GetMemberIDs())
            {
                GameObject entry = Instantiate(MultiplayerData.Instance.lobbyUserEntry, lobbyList);
                entry.GetComponentInChildren<SteamAvatar>().SteamId = steamId;
                entry.GetComponentInChildren<SteamAvatar>().Fetch();
                entry.GetComponentInChildren<Text>().text = Client.Instance.Friends.GetName(steamId);
            }
        }
        catch
        {
        }
    }
}
