/*
 * Exposes the player ship and lobby row prefabs through the instance that woke last.
 */
using UnityEngine;

public class MultiplayerData : MonoBehaviour
{
	public static MultiplayerData Instance;
	public GameObject playerObject;
	public GameObject lobbyUserEntry;
	void Awake()
	{
		Instance = this;
	}
}
