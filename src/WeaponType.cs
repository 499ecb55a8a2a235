/// <summary>
/// Lists four weapon kinds, numbered 0 to 3 in declaration order.
/// </summary>
public enum WeaponType
{
    LASER, PLASMA, PHASER, PHOTON_TORPEDO
}
