using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Drives the example's scenes as a player would: loads, presses, clicks and runs frames.</summary>
public static class Play
{
	static bool registered;

	public static void Menu ()
	{
		if (!registered) {
			Scenes.Register ();
			registered = true;
		}
		Engine.ScriptExceptions.Clear ();
		foreach (KeyCode key in Enum.GetValues (typeof(KeyCode))) {
			Input.Release (key);
		}
		Input.SetAxis ("Horizontal", 0);
		Input.SetAxis ("Vertical", 0);
		Application.LoadLevel ("menu");
		Frame ();
		Frame ();
	}

	/// <summary>The city map loaded and set up, waiting for the click.</summary>
	public static void Match ()
	{
		Menu ();
		Press ("/Canvas", "playCityMap");
		Frame ();
		Frame ();
	}

	/// <summary>The city map, clicked and running.</summary>
	public static void Started ()
	{
		Match ();
		Input.Click ();
		Frame ();
	}

	public static void Frame ()
	{
		Engine.RunFrame (Time.fixedDeltaTime);
	}

	public static void Run (float seconds)
	{
		Engine.Run (seconds);
	}

	public static void Press (string path, string method)
	{
		GameObject.Find (path).SendMessage (method);
	}

	public static string Text (string path)
	{
		return GameObject.Find (path).GetComponent<Text> ().text;
	}

	public static bool Shown (string path)
	{
		return GameObject.Find (path) != null;
	}

	public static TankUnit Player { get { return Gameplay.Instance.player; } }

	public static Unit EndPoint (int team)
	{
		return EndPointsController.Instance.endPoints [team];
	}

	/// <summary>A hit of that much base damage, as a bullet of the attacker delivers it.</summary>
	public static Damage Hit (Unit attacker, Unit defender, int baseDamage)
	{
		Damage damage = Gameplay.Instance.damageCalculator.calculateDamage (attacker, defender, baseDamage);
		defender.AddDamage (damage);
		return damage;
	}

	/// <summary>An NPC tank of the team from the pool, started at the position.</summary>
	public static TankUnit Spawn (int team, Vector3 position)
	{
		TankUnit tank = TanksBufferController.Instance.getAvailableTank ();
		tank.positionAndStart (TeamsController.Instance.teams [team]);
		tank.transform.position = position;
		return tank;
	}

	/// <summary>What the game printed while the action ran.</summary>
	public static string Printed (Action action)
	{
		TextWriter original = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			action ();
		} finally {
			Console.SetOut (original);
		}
		return output.ToString ();
	}

	public static void NoScriptErrors ()
	{
		Assert.Empty (Engine.ScriptExceptions);
	}
}
