/*
 * Sends a Packet to the members of the current Steam lobby as peer-to-peer messages. Each packet
 * is encoded as Unity JsonUtility JSON in UTF-8 bytes. The local Steam ID is skipped unless
 * sendToSelf is true. The two methods differ only in the Steamworks send type.
 */
using Facepunch.Steamworks;
using System.Text;

public class SteamTransfer : UnityEngine.MonoBehaviour {

    public static void sendPacket(Packet message, bool sendToSelf=false) {
		string messageString = UnityEngine.JsonUtility.ToJson(message);
		byte[] packet_data = Encoding.UTF8.GetBytes(messageString);

		// Needs Client.Instance to be set and in a lobby. One byte array is built once and sent to
		// each member in turn.
		foreach (var member in Client.Instance.Lobby.GetMemberIDs()) {
			//if you are the member, don't send the packet
			if (member == Client.Instance.SteamId && sendToSelf == false) { continue; }
			// ReliableWithBuffering is used here; the unreliable variant below is otherwise
			// identical.
			Client.Instance.Networking.SendP2PPacket(member, packet_data, packet_data.Length, Facepunch.Steamworks.Networking.SendType.ReliableWithBuffering);
		}
	}

    public static void sendPacketUnreliable(Packet message, bool sendToSelf = false) {
        string messageString = UnityEngine.JsonUtility.ToJson(message);
        byte[] packet_data = Encoding.UTF8.GetBytes(messageString);

        foreach (var member in Client.Instance.Lobby.GetMemberIDs()) {
            //if you are the member, don't send the packet
            if (member == Client.Instance.SteamId && sendToSelf == false) { continue; }
            // Unreliable sends can be lost or arrive out of order.
            Client.Instance.Networking.SendP2PPacket(member, packet_data, packet_data.Length, Facepunch.Steamworks.Networking.SendType.Unreliable);
        }
    }
}
