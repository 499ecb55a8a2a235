// Stand-in for Steam (Facepunch.Steamworks): every program on this machine meets in one folder.
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace Facepunch.Steamworks
{
	public class Client : IDisposable
	{
		public static Client Instance;
		public ulong SteamId;
		public string Username;
		public Friends Friends;
		public Lobby Lobby;
		public LobbyList LobbyList = new LobbyList();
		public Networking Networking;
		internal uint AppId;
		DateTime presenceTime;

		public Client(uint appId)
		{
			AppId = appId;
			string id = Environment.GetEnvironmentVariable("STEAM_ID");
			SteamId = id != null ? ulong.Parse(id) : 76561190000000000UL + (ulong)System.Random.Shared.NextInt64(1, 10000000000L);
			Username = Environment.GetEnvironmentVariable("STEAM_NAME") ?? "Player" + SteamId % 100000;
			Directory.CreateDirectory(Folder);
			Friends = new Friends(this);
			Lobby = new Lobby(this);
			Networking = new Networking(this);
			Instance = this;
			Present(true);
		}

		/// <summary>STEAM_DIR, else one fixed folder under the system's temp folder.</summary>
		internal static string Folder => Environment.GetEnvironmentVariable("STEAM_DIR") ?? Path.Combine(Path.GetTempPath(), "steam-standin");

		/// <summary>The user's file: name, appId, when last seen, lobby.</summary>
		internal void Present(bool online)
		{
			presenceTime = DateTime.UtcNow;
			Edit("user." + SteamId, text => string.Join("\n", Username, AppId, online ? presenceTime.Ticks : 0, Lobby.CurrentLobby));
		}

		/// <summary>Runs the callbacks on the caller's thread and keeps the presence fresh.</summary>
		public void Update()
		{
			if ((DateTime.UtcNow - presenceTime).TotalSeconds > 1) Present(true);
			Lobby.Update();
			LobbyList.Update();
			Networking.Update();
		}

		public void Dispose()
		{
			Lobby.Leave();
			Present(false);
			if (Instance == this) Instance = null;
		}

		/// <summary>Reads a file of the folder, and with a change rewrites it, holding it locked against the other programs; gives the text as it was.</summary>
		internal static string Edit(string file, Func<string, string> change = null)
		{
			string path = Path.Combine(Folder, file);
			for (int tries = 0; ; tries++)
			{
				try
				{
					if (change == null && !File.Exists(path)) return "";
					using (var stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
					{
						var bytes = new byte[stream.Length];
						stream.ReadExactly(bytes);
						string text = Encoding.UTF8.GetString(bytes);
						string next = change?.Invoke(text) ?? text;
						if (next != text)
						{
							stream.SetLength(0);
							stream.Write(Encoding.UTF8.GetBytes(next));
						}
						return text;
					}
				}
				catch (IOException) when (tries < 1000)
				{
					Thread.Sleep(1);
				}
			}
		}
	}
}
