// Stand-in for Steam (Facepunch.Steamworks): lobbies, invites and lobby chat as files of the folder.
using System;
using System.Linq;

namespace Facepunch.Steamworks
{
	/// <summary>A lobby's file holds its name, type, maximum, joinable and members, one a line; the first member owns it.</summary>
	public class Lobby
	{
		public enum Type
		{
			Private, FriendsOnly, Public
		}

		public enum MemberStateChange
		{
			Entered, Left, Disconnected, Kicked, Banned
		}

		public Action<bool> OnLobbyCreated;
		public Action<MemberStateChange, ulong, ulong> OnLobbyStateChanged;
		public Action<ulong, ulong> OnUserInvitedToLobby;
		public Action<ulong, string> OnChatStringRecieved;
		public ulong CurrentLobby;

		Client client;
		ulong[] members = new ulong[0];
		int chatLines;
		bool created;

		internal Lobby(Client client) => this.client = client;

		static string[] Lines(string text) => (text + "\n\n\n\n").Split('\n');
		string[] Read() => Lines(Client.Edit("lobby." + CurrentLobby));
		/// <summary>Changes one line of the lobby's file while it is locked, so that another program's change in between is not lost.</summary>
		void Write(int line, Func<string, object> change) => Client.Edit("lobby." + CurrentLobby, text =>
		{
			string[] lines = Lines(text).Take(5).ToArray();
			lines[line] = change(lines[line]).ToString();
			return string.Join("\n", lines);
		});

		public bool IsValid => CurrentLobby != 0;
		public string Name { get => Read()[0]; set => Write(0, line => value); }
		public bool Joinable { get => Read()[3] == "True"; set => Write(3, line => value); }
		public int MaxMembers => int.Parse(Read()[2]);
		public int NumMembers => GetMemberIDs().Length;
		public ulong Owner => GetMemberIDs().FirstOrDefault();

		public ulong[] GetMemberIDs() => IsValid ? Members(Read()[4]) : new ulong[0];

		static ulong[] Members(string line) => line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(ulong.Parse).ToArray();

		public void Create(Type lobbyType, int maxMembers)
		{
			Leave();
			CurrentLobby = 109775240000000000UL + (ulong)System.Random.Shared.NextInt64(1, 10000000000L);
			Client.Edit("lobby." + CurrentLobby, text => string.Join("\n", "", lobbyType, maxMembers, true, client.SteamId));
			Entered();
			created = true;
		}

		/// <summary>Joins when the lobby is joinable and not full; IsValid tells.</summary>
		public void Join(ulong lobbyId)
		{
			Leave();
			bool joined = false;
			// Steam joins a lobby asynchronously and reports the result by callback; here the
			// member is added at once inside the locked edit, or a closed or full lobby is
			// silently left unjoined.
			Client.Edit("lobby." + lobbyId, text =>
			{
				string[] lines = Lines(text);
				if (lines[3] != "True" || Members(lines[4]).Length >= int.Parse(lines[2])) return text;
				joined = true;
				lines[4] += " " + client.SteamId;
				return string.Join("\n", lines.Take(5));
			});
			if (!joined) return;
			CurrentLobby = lobbyId;
			Entered();
		}

		void Entered()
		{
			members = GetMemberIDs();
			chatLines = Chat().Length;
			client.Present(true);
		}

		internal void Leave()
		{
			if (!IsValid) return;
			Write(4, line => string.Join(" ", Members(line).Where(id => id != client.SteamId)));
			CurrentLobby = 0;
			members = new ulong[0];
			client.Present(true);
		}

		string[] Chat() => Client.Edit("chat." + CurrentLobby).Split('\n', StringSplitOptions.RemoveEmptyEntries);

		internal void Update()
		{
			if (created)
			{
				created = false;
				OnLobbyCreated?.Invoke(true);
			}
			foreach (string invite in Client.Edit("invites." + client.SteamId, text => "").Split('\n', StringSplitOptions.RemoveEmptyEntries))
			{
				ulong[] ids = Members(invite);
				OnUserInvitedToLobby?.Invoke(ids[0], ids[1]);
			}
			if (!IsValid) return;
			ulong[] now = GetMemberIDs(), before = members;
			members = now;
			// Only Entered and Left are raised, from a diff of the member line with the last poll;
			// Steam also reports Disconnected, Kicked and Banned, which are never raised here.
			foreach (ulong id in now.Except(before)) OnLobbyStateChanged?.Invoke(MemberStateChange.Entered, id, id);
			foreach (ulong id in before.Except(now)) OnLobbyStateChanged?.Invoke(MemberStateChange.Left, id, id);
			string[] chat = Chat();
			for (; chatLines < chat.Length; chatLines++)
			{
				string[] line = chat[chatLines].Split(' ', 2);
				OnChatStringRecieved?.Invoke(ulong.Parse(line[0]), line.Length > 1 ? line[1] : "");
			}
		}
	}

	public class LobbyList
	{
		public Action OnLobbiesUpdated;
		bool refreshed;

		public void Refresh() => refreshed = true;

		internal void Update()
		{
			if (!refreshed) return;
			refreshed = false;
			OnLobbiesUpdated?.Invoke();
		}
	}
}
