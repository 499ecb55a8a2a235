/*
 * Fills the main menu's friend list from Steam and lets the player join a friend's lobby, accept
 * an invite or host. Start waits for the Steam client, refreshes lobbies, hooks the invite event
 * and then builds the list; OnDestroy unhooks the event. Joining and hosting both enable the Steam
 * components that the next stage needs before they load the "game" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facepunch.Steamworks;
using System.Linq;

public class LobbyList : MonoBehaviour
{
	public Transform userInvitePanel;
	public Transform userListParent;
	public GameObject menuUserEntry;

	ulong invitedLobbyId = 0;
	Dictionary<ulong, ulong> lobbyList = new Dictionary<ulong, ulong>();
	Vector2 scrollpos = Vector2.zero;

	IEnumerator Start()
	{
		// Client.Instance stays null until Steam has been set up, so this polls once per frame.
		while (Client.Instance == null)
		{
			yield return null;
		}
		Client.Instance.LobbyList.Refresh();
		yield return null;
		Client.Instance.Lobby.OnUserInvitedToLobby += OnUserInvitedToLobby;
		yield return null;
		Client.Instance.LobbyList.OnLobbiesUpdated = () => { };
		RefreshLobbyList();
	}

	void OnDestroy()
	{
		if (Client.Instance != null) Client.Instance.Lobby.OnUserInvitedToLobby -= OnUserInvitedToLobby;
	}

	public void RefreshLobbyList()
	{
		Client.Instance.Friends.Refresh();
		lobbyList.Clear();
		// Old rows are removed first so that repeated refreshes do not duplicate entries.
		foreach (Transform child in userListParent)
		{
			Destroy(child.gameObject);
		}
		// Three passes over the same friend list fix the row order: friends in this game with a
		// lobby (green and clickable), then other online friends (blue), then offline friends. A
		// friend who is playing this game with ServerLobbyId 0 lands in the second or third group.
		foreach (SteamFriend friend in Client.Instance.Friends.All)
		{
			if (friend.IsPlayingThisGame)
			{
				if (friend.ServerLobbyId > 0)
				{
					GameObject entry = Instantiate(menuUserEntry, userListParent);
					entry.GetComponentInChildren<SteamAvatar>().SteamId = friend.Id;
					entry.GetComponentInChildren<SteamAvatar>().Fetch();
					entry.GetComponentInChildren<Text>().text = friend.Name;
					entry.GetComponentInChildren<Text>().color = Color.green;
					// foreach gives each iteration its own friend variable, so each button joins
					// the lobby of its own row.
					entry.GetComponent<Button>().onClick.AddListener(delegate { JoinLobby(friend.ServerLobbyId); });
				}
			}
		}
		foreach (SteamFriend friend in Client.Instance.Friends.All)
		{
			if (!friend.IsPlayingThisGame || friend.ServerLobbyId == 0) // they are not in a game
			{
				if (friend.IsOnline) // they are online
				{
					GameObject entry = Instantiate(menuUserEntry, userListParent);
					entry.GetComponentInChildren<SteamAvatar>().SteamId = friend.Id;
					entry.GetComponentInChildren<SteamAvatar>().Fetch();
					entry.GetComponentInChildren<Text>().text = friend.Name;
					entry.GetComponentInChildren<Text>().color = Color.blue;
				}
			}
		}
		foreach (SteamFriend friend in Client.Instance.Friends.All)
		{
			if (!friend.IsPlayingThisGame || friend.ServerLobbyId == 0)   // they are not in a game
			{
				if (!friend.IsOnline)   //they are not online
				{
					GameObject entry = Instantiate(menuUserEntry, userListParent);
					entry.GetComponentInChildren<SteamAvatar>().SteamId = friend.Id;
					entry.GetComponentInChildren<SteamAvatar>().Fetch();
					entry.GetComponentInChildren<Text>().text = friend.Name;
				}
			}
		}
	}

	void OnUserInvitedToLobby(ulong lobby, ulong userId)
	{
		// Only the latest invite is kept; a second invite that arrives before accepting replaces
		// the first.
		invitedLobbyId = lobby;
		userInvitePanel.gameObject.SetActive(true);
		userInvitePanel.GetComponent<Text>().text = "Invite from " + Client.Instance.Friends.GetName(userId);
	}

	public void closeInvitedPanel()
	{
		userInvitePanel.gameObject.SetActive(false);
	}

	public void acceptLobbyInvite()
	{
		userInvitePanel.gameObject.SetActive(false);
		JoinLobby(invitedLobbyId);
	}

	public void JoinLobby(ulong lobbyId)
	{
		// FindObjectOfType returns null when no such component exists, so a SteamUser and a
		// SteamCommon must be loaded. Start runs once a disabled component is first enabled.
		FindObjectOfType<SteamUser>().enabled = true;
		FindObjectOfType<SteamCommon>().enabled = true;
		Client.Instance.Lobby.Join(lobbyId);
		SceneManager.LoadScene("game");
	}

	public void HostLobby()
	{
		FindObjectOfType<SteamHost>().enabled = true;
		FindObjectOfType<SteamCommon>().enabled = true;
		SceneManager.LoadScene("game");
	}
}
