using UnityEngine;
using Facepunch.Steamworks;

/// <summary>
/// The program's start: keeps the Steam object across scene loads and runs the client's callbacks.
/// </summary>
public class SteamClient : MonoBehaviour
{
	public uint appId = 480;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		new Client(appId);
	}

	void Update()
	{
		if (Client.Instance != null) Client.Instance.Update();
	}

	void OnDestroy()
	{
		if (Client.Instance != null) Client.Instance.Dispose();
	}
}
