using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game through the player's commands, as a user types them, and returns what it printed.</summary>
public abstract class Session
{
	static string Capture(Action play)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			play();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static string Start() { return Capture(Program.Start); }
	protected static string Run(params string[] commands) { return Capture(() => Array.ForEach(commands, Program.Command)); }

	/// <summary>From the start to the main menu, then level n through the level selection.</summary>
	protected static string StartLevel(int level)
	{
		return Start() + Run("wait 2.1", "press User Interface OnLevelSelection " + level, "wait 1.1");
	}

	/// <summary>Camera-shot mission: brings the target into range and clicks it.</summary>
	protected static string TakeShot() { return Run("move Player 0 1 50", "wait 0.1", "click Target A"); }

	/// <summary>The line that `show` printed for the object.</summary>
	protected static string Line(string shown, string name)
	{
		return shown.Split('\n').First(l => l.TrimStart().StartsWith(name + " "));
	}

	protected static int Count(string text, string part) { return text.Split(part).Length - 1; }

	protected static string Persistent(string file) { return Path.Combine(Application.persistentDataPath, file); }
}
