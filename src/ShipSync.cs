/*
 * Keeps a ship in step across peers. The owning peer sends its position and rotation every
 * 1/UpdateRate seconds, and other peers treat each received status as a new target and blend
 * toward it over the same interval. Health and weapon packets are applied directly to the Ship
 * component.
 */
using UnityEngine;
using Facepunch.Steamworks;

public class ShipSync : MonoBehaviour
{
	public ulong owner = 0;
	/// <summary>
	/// Only setIsMine also switches the camera and controls; setting this field alone changes only
	/// whether Update sends or interpolates.
	/// </summary>
	public bool isMine = false;
	public int UpdateRate = 10;

	Rigidbody body;
	Ship ship;
	Vector3 old_pos;
	Vector3 new_pos;
	Quaternion old_rot;
	Quaternion new_rot;
	float time_gone = 0f;

	void Awake()
	{
		body = GetComponent<Rigidbody>();
		ship = GetComponent<Ship>();
		old_pos = transform.position;
		new_pos = transform.position;
		old_rot = transform.rotation;
		new_rot = transform.rotation;
	}

	public void setIsMine(bool isMine)
	{
		this.isMine = isMine;
		GetComponentInChildren<Camera>().gameObject.SetActive(isMine);
		GetComponent<ShipInput>().enabled = isMine;
		GetComponent<ShipPhysics>().enabled = isMine;
		GetComponent<ShipController>().enabled = isMine;
	}

	void Update()
	{
		if (!isMine)
		{
			// p is the fraction of one send interval that has passed. With UpdateRate 10 the
			// interval is 0.1 s, so 0.05 s gives p = 0.5. The cap at 1 holds a ship whose packet
			// is late at its target instead of extrapolating.
			float p = time_gone / (1f / UpdateRate);
			p = Mathf.Min(p, 1f);
			transform.position = Vector3.Lerp(old_pos, new_pos, p);
			transform.rotation = Quaternion.Slerp(old_rot, new_rot, p);
		}
		else
		{
			if (time_gone >= 1f / UpdateRate)
			{
				SteamTransfer.sendPacketUnreliable(new Packet(PacketType.ShipStatus, owner, transform.position, transform.rotation), false);
				time_gone = 0;
			}
		}
		time_gone += Time.deltaTime;
	}

	public void parseStatusPacket(Packet packet)
	{
		if (packet.packetType == PacketType.ShipStatus)
		{
			// Blending restarts from the pose currently shown, not from the previous target, so a
			// packet that arrives mid-blend causes no jump.
			old_pos = transform.position;
			new_pos = Convert.Vector3(packet.param1);
			old_rot = transform.rotation;
			new_rot = Convert.Quaternion(packet.param2);
			time_gone = 0;
		}
		else if (packet.packetType == PacketType.ShipHealth)
		{
			ship.health = float.Parse(packet.param1);
			ship.shield = float.Parse(packet.param2);
		}
		else if (packet.packetType == PacketType.ShipWeaponStatus)
		{
			bool isStart = bool.Parse(packet.param1);
			bool isPrimary = bool.Parse(packet.param2);
			if (isStart)
				ship.startShooting(isPrimary);
			else
				ship.stopShooting(isPrimary);
		}
	}
}
