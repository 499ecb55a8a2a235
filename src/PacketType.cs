using System.Xml.Serialization;


public enum PacketType {
    /// <summary>
    /// Default value, so a packet whose type was never set can be told apart.
    /// </summary>
    None, // Dont use, indicator for creation of a packet
    ShipStatus,
    ShipWeaponStatus,
    ShipHealth,
    Spawn,
    LobbyStart // only for start game in a lobby, no extra info needed, just start the game
}
