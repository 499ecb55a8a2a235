using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: registers the scenes, loads the menu and runs the player loop on the console.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Engine.AddScene("menu", Scenes.Menu);
		Engine.AddScene("game", Scenes.Game);
		SceneManager.LoadScene("menu");
		bool quit = false;
		Console.CancelKeyPress += (sender, e) =>
		{
			e.Cancel = true;
			quit = true;
		};
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (!quit)
		{
			while (!Console.IsInputRedirected && Console.KeyAvailable) Engine.Type(Console.ReadKey(true).KeyChar);
			double now = clock.Elapsed.TotalSeconds;
			Engine.Frame((float)(now - last));
			last = now;
			Thread.Sleep(15);
		}
		Engine.Reset();
	}
}
