// Stand-in for the rest of the engine that the scripts call (Input, KeyCode, PlayerPrefs, Debug, Handheld,
// AudioSource, TrailRenderer, Material, CanvasGroup): the engine is not on these machines. Input is fed by the
// host calls of Engine; PlayerPrefs live in memory for the process.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Tab, Space, Escape, LeftShift }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode> ();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode> ();
		static HashSet<KeyCode> pressedThisFrame = new HashSet<KeyCode> ();
		static bool clicked, clickedThisFrame;
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static bool GetKey (KeyCode key) { return held.Contains (key) || pressedThisFrame.Contains (key); }
		public static bool GetKeyDown (KeyCode key) { return pressedThisFrame.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return button == 0 && clickedThisFrame; }

		public static float GetAxis (string axisName)
		{
			float value;
			return axes.TryGetValue (axisName, out value) ? value : 0f;
		}

		/// <summary>Host call: one press of the key in the next frame.</summary>
		public static void Press (KeyCode key) { pressed.Add (key); }
		/// <summary>Host call: the key goes down in the next frame and stays down until released.</summary>
		public static void Hold (KeyCode key) { pressed.Add (key); held.Add (key); }
		public static void Release (KeyCode key) { held.Remove (key); }
		/// <summary>Host call: the left mouse button goes down in the next frame.</summary>
		public static void Click () { clicked = true; }
		/// <summary>Host call: the axis ("Horizontal", "Vertical") keeps this value, -1 to 1.</summary>
		public static void SetAxis (string axisName, float value) { axes [axisName] = value; }

		internal static void BeginFrame ()
		{
			pressedThisFrame = pressed;
			pressed = new HashSet<KeyCode> ();
			clickedThisFrame = clicked;
			clicked = false;
		}

		internal static void EndFrame ()
		{
			pressedThisFrame.Clear ();
			clickedThisFrame = false;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			object value;
			return values.TryGetValue (key, out value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			object value;
			return values.TryGetValue (key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	/// <summary>The phone's vibrator is a device: vibrating prints a line.</summary>
	public static class Handheld
	{
		public static void Vibrate () { Console.WriteLine ("Handheld.Vibrate: the phone vibrates"); }
	}

	/// <summary>Sound is a device: playing does nothing here.</summary>
	public class AudioSource : Behaviour
	{
		public void Play () { }
	}

	/// <summary>The renderer is not rebuilt: a trail holds only its time.</summary>
	public class TrailRenderer : Component
	{
		public float time = 1f;
	}

	public class Material : Object { }

	public class CanvasGroup : Behaviour { }
}
