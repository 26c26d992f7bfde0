using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes, loads "menu", runs frames paced to the wall clock (50 a second) and
/// takes one command a line from standard input, one command a frame.
/// </summary>
public static class Program
{
	public static void Main ()
	{
		Scenes.Register ();
		Application.LoadLevel ("menu");
		Engine.Run (2 * Time.fixedDeltaTime, true);
		BlockingCollection<string> commands = new BlockingCollection<string> ();
		new Thread (() => {
			string line;
			while ((line = Console.ReadLine ()) != null) {
				commands.Add (line);
			}
			commands.CompleteAdding ();
		}) { IsBackground = true }.Start ();

		while (!commands.IsCompleted) {
			string command;
			if (commands.TryTake (out command)) {
				Console.WriteLine ("> " + command);
				try {
					if (!Execute (command.Trim ())) {
						return;
					}
				} catch (Exception e) {
					Console.WriteLine ("! " + e.Message);
				}
			}
			Engine.Run (Time.fixedDeltaTime, true);
		}
	}

	/// <summary>Carries out one command; false for quit.</summary>
	static bool Execute (string command)
	{
		string verb = command.Split (' ') [0];
		string rest = command.Substring (verb.Length).Trim ();
		switch (verb) {
		case "":
			break;
		case "quit":
			return false;
		case "wait":
			Engine.Run (float.Parse (rest, CultureInfo.InvariantCulture), true);
			break;
		case "click":
			Input.Click ();
			break;
		case "key":
			Input.Press (Key (rest));
			break;
		case "hold":
			Input.Hold (Key (rest));
			break;
		case "release":
			Input.Release (Key (rest));
			break;
		case "axis":
			Input.SetAxis (rest.Split (' ') [0], float.Parse (rest.Split (' ') [1], CultureInfo.InvariantCulture));
			break;
		case "set":
			Set (rest.Substring (0, rest.LastIndexOf ('=')), rest.Substring (rest.LastIndexOf ('=') + 1));
			break;
		case "press":
			Find (rest.Substring (0, rest.LastIndexOf (' '))).SendMessage (rest.Substring (rest.LastIndexOf (' ') + 1));
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("! commands: wait S, click, key NAME, hold NAME, release NAME, axis NAME VALUE, set PATH=VALUE, press PATH METHOD, show, quit");
			break;
		}
		return true;
	}

	static KeyCode Key (string name)
	{
		return (KeyCode)Enum.Parse (typeof(KeyCode), name, true);
	}

	static GameObject Find (string path)
	{
		GameObject found = GameObject.Find (path);
		if (found == null) {
			throw new ArgumentException ("no active object at " + path);
		}
		return found;
	}

	/// <summary>An InputField's text or a Toggle's isOn.</summary>
	static void Set (string path, string value)
	{
		GameObject found = Find (path);
		if (found.GetComponent<InputField> () != null) {
			found.GetComponent<InputField> ().text = value;
		} else {
			found.GetComponent<Toggle> ().isOn = bool.Parse (value);
		}
	}

	/// <summary>
	/// The screen as the next frame draws it: every active Text, InputField and Toggle with its path, then
	/// every unit in a team, marked when it is the player's target or its shield is up.
	/// </summary>
	static void Show ()
	{
		Engine.Run (Time.fixedDeltaTime, true);
		foreach (var entry in Engine.SceneObjects ()) {
			GameObject shown = entry.Value;
			if (!shown.activeInHierarchy) {
				continue;
			}
			if (shown.GetComponent<Text> () != null) {
				Console.WriteLine (entry.Key + ": " + shown.GetComponent<Text> ().text);
			} else if (shown.GetComponent<InputField> () != null) {
				Console.WriteLine (entry.Key + ": [" + shown.GetComponent<InputField> ().text + "]");
			} else if (shown.GetComponent<Toggle> () != null) {
				Console.WriteLine (entry.Key + ": " + (shown.GetComponent<Toggle> ().isOn ? "[x]" : "[ ]"));
			}
		}
		if (TeamsController.Instance == null) {
			return;
		}
		foreach (Team team in TeamsController.Instance.teams) {
			foreach (Unit unit in team.units) {
				Console.WriteLine ("unit " + unit.NameBar.text + ", team " + team.teamNumber + ", health " + unit.Health + ", at " + unit.transform.position
					+ (unit.selectedDisplay.activeSelf ? ", selected" : "") + (unit.transform.Find ("Shield effect").gameObject.activeSelf ? ", shield" : ""));
			}
		}
	}
}
