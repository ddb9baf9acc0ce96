using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as play/ does: the engine stand-in's state is one per process.
static class Game
{
	public static void Play(params string[] commands)
	{
		foreach (var command in commands) Program.Run(command);
	}

	// From the menu into "VrFinalScene", as a player gets there.
	public static void Enter()
	{
		Scenes.Start();
		// The tap loads the game only in VR mode, so "press vr" comes first.
		Play("press vr", "wait 0.1", "tap 640 360");
	}

	public static void RunUntil(System.Func<bool> done)
	{
		// Stops after 1000 frames even if done never holds, so callers must assert afterwards.
		for (int frame = 0; frame < 1000 && !done(); frame++) Engine.Frame();
	}

	public static T Find<T>() where T : Component { return (T)Object.FindObjectOfType(typeof(T)); }

	/// <summary>
	/// Only copies match, since Instantiate names a copy after its prefab plus "(Clone)".
	/// </summary>
	public static List<GameObject> Made(string prefab) { return Engine.Objects.Where(g => g.name == prefab + "(Clone)").ToList(); }

	// A private field of the game's scripts, read as its own methods read it; a dotted path goes into structs.
	public static T Field<T>(object owner, string path)
	{
		foreach (var name in path.Split('.'))
			owner = owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(owner);
		return (T)owner;
	}
}
