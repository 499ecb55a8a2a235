/*
 * Checks the text forms used for packets: vectors and quaternions printed and parsed by Convert,
 * JsonHelper arrays, Packet.ToString and a PacketSerializer round trip. The asserts pin the
 * printed formats to two decimals for vectors and five for quaternions.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class PacketTests
{
	[Fact]
	public void ConvertReadsBackWhatVectorsAndQuaternionsPrint()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// In de-DE the decimal separator is a comma, so this checks that printing and parsing hold
		// outside the invariant culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		var vector = new Vector3(1.5f, -2f, 300.25f);
		Assert.True(vector == Convert.Vector3(vector.ToString()));
		Quaternion rotation = Quaternion.LookRotation(new Vector3(1f, 2f, 3f));
		Quaternion read = Convert.Quaternion(rotation.ToString());
		// The two quaternions are compared by their printed text, so a small parsing error after
		// the fifth decimal is still accepted.
		Assert.Equal(rotation.ToString(), read.ToString());
		Assert.Equal("(0.00, 1.00, 0.00)", Vector3.up.ToString());
		Assert.Equal("(0.00000, 0.00000, 0.00000, 1.00000)", Quaternion.identity.ToString());
		CultureInfo.CurrentCulture = culture;
	}

	[Fact]
	public void JsonHelperRoundTripsPackets()
	{
		string json = JsonHelper.ToJson(new[] { new Packet(PacketType.Spawn, 7UL, "a"), new Packet(PacketType.LobbyStart) });
		Packet[] packets = JsonHelper.FromJson<Packet>(json);
		Assert.Equal(2, packets.Length);
		Assert.Equal(PacketType.Spawn, packets[0].packetType);
		Assert.Equal("7", packets[0].param0);
		Assert.Equal("a", packets[0].param1);
		Assert.Null(packets[0].param2);
		Assert.Equal(PacketType.LobbyStart, packets[1].packetType);
	}

	[Fact]
	public void ToStringListsOnlyTheSetParameters()
	{
		// Parameter 1 is null, so only parameters 0 and 2 are listed, each as index, colon and
		// value.
		Assert.Equal("ShipHealth\n0: 5\n2: 3\n", new Packet(PacketType.ShipHealth, 5, null, 3).ToString());
	}

	[Fact]
	public void PacketSerializerRoundTripsAPacket()
	{
		Packet packet = PacketSerializer.Deserialize(PacketSerializer.Serialize(new Packet(PacketType.ShipStatus, 3, "b")));
		Assert.Equal("ShipStatus\n0: 3\n1: b\n", packet.ToString());
	}
}
