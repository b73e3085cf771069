using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is Unity's: static, one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the scenes that the example builds, through its commands.</summary>
static class Juego
{
	public static void Load(string scene, int record = 0)
	{
		MenuControl.reiniciat = false;
		Application.hasQuit = false;
		PlayerPrefs.SetInt("record", record);
		Input.SetMouseButton(false);
		Program.Start(scene);
	}

	/// <summary>Load, Play and wait until the game has begun.</summary>
	public static void Playing(int record = 0)
	{
		Load("muebles", record);
		Say("play");
		Until(s => s.Contains("[PIG]"));
	}

	/// <summary>What the command printed, then the screen.</summary>
	public static string Say(string command)
	{
		var printed = new StringWriter();
		var console = Console.Out;
		Console.SetOut(printed);
		try
		{
			string screen = Program.Command(command);
			return printed + screen;
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	/// <summary>Runs frame by frame until the screen (with what was printed) shows it; the seconds.</summary>
	public static float Until(Func<string, bool> seen, float most = 60)
	{
		for (int frame = 1; frame * Time.deltaTime <= most; frame++)
			if (seen(Say("wait 0.02")))
				return frame * Time.deltaTime;
		throw new Exception("not seen in " + most + " s");
	}

	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	public static float Distance(string from, string to) => (GameObject.Find(from).transform.position - GameObject.Find(to).transform.position).magnitude;

	/// <summary>Grabs the item, aims at the place, wheels it to that distance and waits; what the
	/// wait printed and showed. The button is let go after.</summary>
	public static string Carry(string item, string into)
	{
		Say("aim " + item);
		Say("press");
		Say("aim " + into);
		Say($"scroll {(Distance("camara", into) - Distance("camara", item)) / 0.6f}");
		string seen = Say("wait 2");
		Say("release");
		return seen;
	}
}
