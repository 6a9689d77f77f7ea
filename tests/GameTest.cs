using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

	/// <summary>Taps the char buttons that spell the word (spaces too) and answers what the screen shows.</summary>
	protected string Answer(string word)
	{
		List<string> letters = Engine.Objects().Where(g => g.name == "CharButton" && g.activeInHierarchy)
			.Select(g => g.GetComponentInChildren<tk2dTextMesh>().text).ToList();
		List<string> taps = new List<string>();
		foreach (char c in word)
		{
			int i = letters.IndexOf(c.ToString());
			letters[i] = null;
			taps.Add("tap CharButton " + (i + 1));
		}
		return Do(taps.ToArray());
	}

	public void Dispose()
	{
		Directory.Delete(Save, true);
	}
}
