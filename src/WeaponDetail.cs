/*
 * Pairs a weapon type with the prefab that ShipWeapon spawns for it.
 */
using UnityEngine;

[System.Serializable]
public class WeaponDetail
{
	public WeaponType weaponType;
	public GameObject prefab;
}
