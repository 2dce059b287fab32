using System;
using System.IO;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests: a fresh engine, an empty save folder, and the host's scene builders.
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath;
	protected readonly StringWriter output = new StringWriter();
	// The engine prints a script's exception as an "[error]" line and goes on, as Unity logs it;
	// a test fails on such a line unless it expects one.
	protected bool errorsExpected;

	protected GameTest()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Engine.Reset();
		Engine.Output = output;
		Engine.SceneBuilder = SceneRegistry.Build;
		UnityEngine.Random.InitState(1);
	}

	protected void Load(string scene)
	{
		Engine.LoadScene(scene);
		Engine.Step();
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands)
			Commands.Execute(command);
	}

	protected static GameObject Find(string name)
	{
		foreach (GameObject go in Engine.AllGameObjects())
			if (go.name == name)
				return go;
		return null;
	}

	protected string Printed
	{
		get { return output.ToString(); }
	}

	public void Dispose()
	{
		string printed = Printed;
		Engine.Reset();
		Engine.Output = Console.Out;
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
		if (!errorsExpected)
			Assert.DoesNotContain("[error]", printed);
	}
}
