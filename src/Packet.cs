/*
 * Message sent between peers as JSON: a type plus up to ten string parameters. Senders pass any
 * objects, which are stored via ToString, and receivers parse them back with Convert, ulong.Parse,
 * float.Parse or bool.Parse. Each type therefore fixes what each slot holds; ShipStatus, for
 * example, uses param0 for the owner id, param1 for the position and param2 for the rotation.
 */
using UnityEngine;

[System.Serializable]
public class Packet
{
	public PacketType packetType = PacketType.None;
	public string param0;
	public string param1;
	public string param2;
	public string param3;
	public string param4;
	public string param5;
	public string param6;
	public string param7;
	public string param8;
	public string param9;

	private Packet()
	{
	}

	public Packet(
		PacketType packetType,
		object param0 = null, object param1 = null, object param2 = null, object param3 = null, object param4 = null,
		object param5 = null, object param6 = null, object param7 = null, object param8 = null, object param9 = null)
	{
		this.packetType = packetType;
		// A null argument leaves its field unset, which lets ToString below skip it.
		if (param0 != null) this.param0 = param0.ToString();
		if (param1 != null) this.param1 = param1.ToString();
		if (param2 != null) this.param2 = param2.ToString();
		if (param3 != null) this.param3 = param3.ToString();
		if (param4 != null) this.param4 = param4.ToString();
		if (param5 != null) this.param5 = param5.ToString();
		if (param6 != null) this.param6 = param6.ToString();
		if (param7 != null) this.param7 = param7.ToString();
		if (param8 != null) this.param8 = param8.ToString();
		if (param9 != null) this.param9 = param9.ToString();
	}

	public override string ToString()
	{
		// Builds a readable dump with one "index: value" line per set parameter, for example
		// "Spawn\n0: 42\n".
		string ret = packetType + "\n";
		if (param0 != null) ret += "0: " + param0 + "\n";
		if (param1 != null) ret += "1: " + param1 + "\n";
		if (param2 != null) ret += "2: " + param2 + "\n";
		if (param3 != null) ret += "3: " + param3 + "\n";
		if (param4 != null) ret += "4: " + param4 + "\n";
		if (param5 != null) ret += "5: " + param5 + "\n";
		if (param6 != null) ret += "6: " + param6 + "\n";
		if (param7 != null) ret += "7: " + param7 + "\n";
		if (param8 != null) ret += "8: " + param8 + "\n";
		if (param9 != null) ret += "9: " + param9 + "\n";
		return ret;
	}
}
