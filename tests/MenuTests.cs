/*
 * Checks how the main menu reads and writes PlayerPrefs: map level labels, player name, vibration
 * and FPS toggles, resetting levels and starting a map. Each case clears PlayerPrefs first so
 * defaults and seeded keys are known, then calls menu methods through Play.Press on /Canvas.
 * Starting a map takes two frames before the match scene and its player exist.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuShowsMapLevelsNameAndVibrationsFromPlayerPrefs ()
	{
		PlayerPrefs.DeleteAll ();
		// Seeded keys give city map level 3, a name and vibrations off; the poly map has no key
		// and shows level 1 of 10.
		PlayerPrefs.SetInt ("MAP_CITY_level", 3);
		PlayerPrefs.SetString ("playerName", "Ann");
		PlayerPrefs.SetInt ("vibrationsAreEnabled", 0);
		Play.Menu ();
		Assert.Equal ("Play City Map (3/10)", Play.Text ("/Canvas/menu/Play city map/Text"));
		Assert.Equal ("Play Poly Map (1/10)", Play.Text ("/Canvas/menu/Play poly map/Text"));
		Assert.Equal ("Ann", GameObject.Find ("/Canvas/menu/Player name").GetComponent<InputField> ().text);
		Assert.False (GameObject.Find ("/Canvas/menu/Vibrations Toggle").GetComponent<Toggle> ().isOn);
		Play.NoScriptErrors ();
	}

	[Fact]
	public void SavedNameShowsOnThePlayersTank ()
	{
		PlayerPrefs.DeleteAll ();
		Play.Menu ();
		GameObject.Find ("/Canvas/menu/Player name").GetComponent<InputField> ().text = "Zed";
		// savePlayerName stores the field's text as playerName, which the match then shows on the
		// player's name bar.
		Play.Press ("/Canvas", "savePlayerName");
		Play.Press ("/Canvas", "playCityMap");
		Play.Frame ();
		Play.Frame ();
		Assert.Equal ("Zed", PlayerPrefs.GetString ("playerName"));
		Assert.Equal ("Zed", Play.Player.NameBar.text);
	}

	[Fact]
	public void ThePlayersDeathVibratesOnlyWhenVibrationsAreOn ()
	{
		PlayerPrefs.DeleteAll ();
		Play.Started ();
		// With fresh prefs vibrations are on, so the player's death prints "Vibrate".
		Assert.Contains ("Vibrate", Play.Printed (() => Play.Hit (Play.EndPoint (1), Play.Player, 1000)));

		Play.Menu ();
		// The toggle is set before toggleVibrationsEnabled runs, which stores 0 from it.
		GameObject.Find ("/Canvas/menu/Vibrations Toggle").GetComponent<Toggle> ().isOn = false;
		Play.Press ("/Canvas", "toggleVibrationsEnabled");
		Assert.Equal (0, PlayerPrefs.GetInt ("vibrationsAreEnabled"));
		Play.Press ("/Canvas", "playCityMap");
		Play.Frame ();
		Play.Frame ();
		// The click starts the new match before the second fatal hit.
		Input.Click ();
		Play.Frame ();
		Assert.DoesNotContain ("Vibrate", Play.Printed (() => Play.Hit (Play.EndPoint (1), Play.Player, 1000)));
	}

	[Fact]
	public void ShowFpsShowsTheFrameRateInTheMatchAndStaysOnInTheMenu ()
	{
		PlayerPrefs.DeleteAll ();
		Play.Match ();
		// The FPS text is hidden by default.
		Assert.False (Play.Shown ("/UICanvas/IngamePanel/TextFPS"));
		Play.Menu ();
		// Setting the toggle and pressing saves it; after 1.1 s the text reads "FPS: " and digits,
		// and back in the menu the toggle is still on.
		GameObject.Find ("/Canvas/menu/Show fps").GetComponent<Toggle> ().isOn = true;
		Play.Press ("/Canvas", "toggleShowFps");
		Play.Press ("/Canvas", "playCityMap");
		Play.Frame ();
		Play.Frame ();
		Assert.True (Play.Shown ("/UICanvas/IngamePanel/TextFPS"));
		Play.Run (1.1f);
		Assert.Matches (@"^FPS: \d+$", Play.Text ("/UICanvas/IngamePanel/TextFPS"));
		Play.Press ("/UICanvas", "backToMenu");
		Play.Frame ();
		Play.Frame ();
		Assert.True (GameObject.Find ("/Canvas/menu/Show fps").GetComponent<Toggle> ().isOn);
	}

	[Fact]
	public void ResetPutsEveryMapBackToLevelOne ()
	{
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("MAP_CITY_level", 4);
		PlayerPrefs.SetInt ("MAP_POLY_level", 7);
		PlayerPrefs.SetInt ("MAP_ARENA_level", 2);
		Play.Menu ();
		// resetMapLevels sets every map back to 1, including the arena map that has no menu label.
		Play.Press ("/Canvas", "resetMapLevels");
		Assert.Equal ("Play City Map (1/10)", Play.Text ("/Canvas/menu/Play city map/Text"));
		Assert.Equal ("Play Poly Map (1/10)", Play.Text ("/Canvas/menu/Play poly map/Text"));
		Assert.Equal (1, PlayerPrefs.GetInt ("MAP_ARENA_level"));
	}

	[Fact]
	public void PlayingAMapShowsLoadingThenKeepsOnlyThatMap ()
	{
		PlayerPrefs.DeleteAll ();
		Play.Menu ();
		Play.Press ("/Canvas", "playPolyMap");
		// playPolyMap shows the loading text and hides the menu at once, saving MAP_POLY as
		// currentMap before the scene loads.
		Assert.True (Play.Shown ("/Canvas/Loading Text"));
		Assert.False (Play.Shown ("/Canvas/menu"));
		Assert.Equal ("MAP_POLY", PlayerPrefs.GetString ("currentMap"));
		Play.Frame ();
		Play.Frame ();
		Assert.Equal (1, Application.loadedLevel);
		Transform maps = GameObject.Find ("/Maps").transform;
		// Only the chosen map stays under /Maps, with its map locations shown and its for design
		// part hidden.
		Assert.Equal (1, maps.childCount);
		Assert.True (Play.Shown ("/Maps/Poly/map locations"));
		Assert.False (Play.Shown ("/Maps/Poly/for design"));
		Play.NoScriptErrors ();
	}

	[Fact]
	public void MapLevelKeysAndDefaults ()
	{
		PlayerPrefs.DeleteAll ();
		Play.Menu ();
		MapAndLevelController levels = MapAndLevelController.Instance;
		// Without saved prefs the current map is MAP_CITY at level 1, with level 1 written back,
		// vibrations on, FPS off and the name "Player Drone".
		Assert.Equal ("MAP_CITY", levels.CurrentMap);
		Assert.Equal (1, levels.CurrentMapLevel);
		Assert.Equal (1, PlayerPrefs.GetInt ("MAP_CITY_level"));
		Assert.True (levels.VibrationsAreEnabled);
		Assert.False (levels.ShowFps);
		Assert.Equal ("Player Drone", PlayerDataController.Instance.PlayerName);
	}
}
