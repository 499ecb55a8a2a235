/*
 * Gives global access to the game and lobby canvases, which LobbyStart packets swap.
 */
using UnityEngine;

public class StaticGameObjects : MonoBehaviour
{
	public static StaticGameObjects Instance;
	public GameObject GameCanvas;
	public GameObject LobbyCanvas;
	private void Awake()
	{
		Instance = this;
	}
}
