using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine and a Steam folder of its own.</summary>
public abstract class EngineTest : IDisposable
{
	protected EngineTest()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("STEAM_DIR", Directory.CreateTempSubdirectory().FullName);
	}

	public void Dispose() => Engine.Reset();

	protected static void Load(string scene)
	{
		Engine.AddScene("menu", Scenes.Menu);
		Engine.AddScene("game", Scenes.Game);
		SceneManager.LoadScene(scene);
		Engine.Frame(0f);
	}

	/// <summary>Clicks Host in the menu.</summary>
	protected static void Host()
	{
		Load("menu");
		Run(2);
		Engine.Type('1');
		Run(5);
	}

	/// <summary>A ship from the game scene's prefab, as SteamUser spawns one.</summary>
	protected static Ship Spawn(bool mine)
	{
		Load("game");
		GameObject player = UnityEngine.Object.Instantiate(MultiplayerData.Instance.playerObject);
		player.GetComponent<ShipSync>().setIsMine(mine);
		return player.GetComponent<Ship>();
	}

	protected static void Run(int frames, float deltaTime = 0.02f)
	{
		for (int i = 0; i < frames; i++) Engine.Frame(deltaTime);
	}
}
