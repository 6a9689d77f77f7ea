using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the host does, in a fresh save folder with a fixed seed, and drives it
/// with the host's typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string Save = Directory.CreateTempSubdirectory("game-test").FullName;

	protected void Start(string dataUrl = null, int seed = 1)
	{
		GameHost.Start(dataUrl, Save, seed);
	}

	/// <summary>Runs the commands, fails on any game exception, and answers what the screen shows.</summary>
	protected string Do(params string[] commands)
	{
		foreach (string c in commands) Assert.Equal("", GameHost.Execute(c));
		Assert.Empty(Engine.Errors);
		return GameHost.Look();
	}

	public void Dispose()
	{
		Directory.Delete(Save, true);
	}
}
