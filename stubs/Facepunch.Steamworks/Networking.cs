// Stand-in for Steam (Facepunch.Steamworks): P2P packets go through each user's inbox file, in send order.
using System;
using System.Collections.Generic;

namespace Facepunch.Steamworks
{
	public class Networking
	{
		public enum SendType
		{
			Unreliable, UnreliableNoDelay, Reliable, ReliableWithBuffering
		}

		public Action<ulong, byte[], int, int> OnP2PData;
		Client client;
		HashSet<int> channels = new HashSet<int>();

		internal Networking(Client client) => this.client = client;

		public void SetListenChannel(int ChannelId, bool Listen)
		{
			if (Listen) channels.Add(ChannelId);
			else channels.Remove(ChannelId);
		}

		/// <summary>Each packet is a line of the receiver's inbox: sender, channel and the bytes in base64.</summary>
		public bool SendP2PPacket(ulong steamid, byte[] data, int length, SendType type = SendType.Reliable, int channel = 0)
		{
			string line = client.SteamId + " " + channel + " " + System.Convert.ToBase64String(data, 0, length) + "\n";
			Client.Edit("p2p." + steamid, text => text + line);
			return true;
		}

		internal void Update()
		{
			if (channels.Count == 0) return;
			foreach (string line in Client.Edit("p2p." + client.SteamId, text => "").Split('\n', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = line.Split(' ');
				int channel = int.Parse(parts[1]);
				if (!channels.Contains(channel)) continue;
				byte[] bytes = System.Convert.FromBase64String(parts[2]);
				OnP2PData?.Invoke(ulong.Parse(parts[0]), bytes, bytes.Length, channel);
			}
		}
	}
}
