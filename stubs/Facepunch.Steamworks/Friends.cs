// Stand-in for Steam (Facepunch.Steamworks): every other user in the folder is a friend.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Facepunch.Steamworks
{
	public class Friends
	{
		public enum AvatarSize
		{
			Small, Medium, Large
		}

		Client client;
		List<SteamFriend> all = new List<SteamFriend>();

		internal Friends(Client client) => this.client = client;

		public IEnumerable<SteamFriend> All => all;

		public void Refresh()
		{
			all = Directory.GetFiles(Client.Folder, "user.*")
				.Select(file => ulong.Parse(Path.GetExtension(file).Substring(1)))
				.Where(id => id != client.SteamId)
				.Select(id => new SteamFriend(client, id)).ToList();
		}

		public string GetName(ulong steamid) => steamid == client.SteamId ? client.Username : Client.Edit("user." + steamid).Split('\n')[0];

		/// <summary>No avatar art exists here: every avatar is a blank image.</summary>
		public void GetAvatar(AvatarSize size, ulong steamid, Action<Image> callback) =>
			callback(new Image { Width = 64, Height = 64, Data = new byte[64 * 64 * 4] });
	}

	public class SteamFriend
	{
		public ulong Id;
		public string Name;
		public bool IsOnline;
		public bool IsPlayingThisGame;
		public ulong ServerLobbyId;

		internal SteamFriend(Client client, ulong id)
		{
			string[] lines = (Client.Edit("user." + id) + "\n\n\n").Split('\n');
			Id = id;
			Name = lines[0];
			long.TryParse(lines[2], out long seen);
			IsOnline = DateTime.UtcNow.Ticks - seen < TimeSpan.TicksPerSecond * 5;
			IsPlayingThisGame = IsOnline && lines[1] == client.AppId.ToString();
			ulong.TryParse(lines[3], out ServerLobbyId);
		}
	}

	public class Image
	{
		public int Width;
		public int Height;
		public byte[] Data;
	}
}
