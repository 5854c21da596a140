using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as the README's start command starts it, on fresh saves, with typed commands.
/// </summary>
public class Host {
	public readonly Player player;
	public string printed = string.Empty;

	public Host (Dictionary<int, int> cleared = null, string saves = null, bool started = true) {
		Application.persistentDataPath = saves ?? NewSaves();
		if (cleared != null) ES2.Save(cleared, "ClearLevelInfo");
		player = new Player();
		if (started) Run("frames 300");
	}

	public static string NewSaves () {
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	public static Dictionary<int, int> Cleared (int last, int deaths = 0) {
		return Enumerable.Range(1, last).ToDictionary(i => i, i => deaths);
	}

	public string Run (params string[] commands) {
		string output = string.Concat(commands.Select(c => player.Run(c)));
		printed += output;
		Assert.Equal(0, Engine.Errors);
		return output;
	}

	/// <summary>Runs frames until the condition holds; fails past the limit.</summary>
	public void Until (Func<bool> condition, int limit = 1200) {
		for (int i = 0; !condition(); i++) {
			Assert.True(i < limit, "still waiting after " + limit + " frames:\n" + State);
			Run("frames 1");
		}
	}

	public string State { get { return player.State(); } }

	public string Levels { get { return State.Split('\n').First(l => l.StartsWith("levels:")); } }
	public PlayerAuto Runner { get { return GameMap.instance.Player; } }

	public T Block<T> () where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	/// <summary>Opens a level through Continue, with the ones before it cleared.</summary>
	public static Host AtLevel (int level) {
		Host host = new Host(level > 1 ? Cleared(level - 1) : null);
		host.Run(level > 1 ? "click Continue" : "click Start", "frames 45");
		Assert.Contains("scene: game  level: " + level, host.State);
		return host;
	}
}
