/*
 * Weapon table; Awake publishes the newest instance as current for ShipWeapon lookups.
 */
using UnityEngine;

public class WeaponDetails : MonoBehaviour
{
	public WeaponDetail[] weaponDetails;
	public static WeaponDetails current;
	void Awake()
	{
		current = this;
	}
}
