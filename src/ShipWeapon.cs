/*
 * Spawns, as a child, the prefab of the first WeaponDetail that matches this weapon's type, and
 * makes its particles collide with the ship, AI team and map layers.
 */
using UnityEngine;

public class ShipWeapon : MonoBehaviour
{
	public WeaponType weaponType = WeaponType.LASER;
	public bool secondary = false;
	void Start()
	{
		foreach (WeaponDetail detail in WeaponDetails.current.weaponDetails)
		{
			if (detail.weaponType == weaponType)
			{
				GameObject particle = Instantiate(detail.prefab, transform);
				var col = particle.GetComponent<ParticleSystem>().collision;
				col.collidesWith = LayerMask.GetMask("Team AI", "Ships Player", "Ships AI", "Map");
				break;
			}
		}
	}
}
