using System;
using System.IO;
using UnityEngine;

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

	protected static void Run(int frames, float deltaTime = 0.02f)
	{
		for (int i = 0; i < frames; i++) Engine.Frame(deltaTime);
	}
}
