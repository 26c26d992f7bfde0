/*
 * Stores the chosen map, each map's level and the vibration and FPS options in PlayerPrefs,
 * caching each value in a field on first read. Setters write the field and PlayerPrefs together.
 * Levels are kept per map under the map name plus "_level", so CurrentMapLevel reads and writes
 * the key of whatever CurrentMap is.
 */
using UnityEngine;

public class MapAndLevelController : MonoBehaviour
{
	public const string DEFAULT_MAP = MAP_CITY;
	public const string MAP_ARENA = "MAP_ARENA";
	public const string MAP_CITY = "MAP_CITY";
	public const string MAP_POLY = "MAP_POLY";
	private static MapAndLevelController instance;
	public static MapAndLevelController Instance {
		get {
			return instance;
		}
	}
	private string currentMap;
	private bool vibrationsAreEnabledWasLoaded;
	private bool vibrationsAreEnabled;
	private bool showFpsWasLoaded;
	private bool showFps;
	private int currentMapLevel;

	void Awake ()
	{
		if (Instance == null) {
			instance = this;
		}
	}

	public string CurrentMap {
		get {
			// A null field means not yet read; PlayerPrefs gives an empty string for a missing
			// key, which is replaced with MAP_CITY and saved.
			if (currentMap == null) {
				currentMap = PlayerPrefs.GetString ("currentMap");
				if (currentMap == string.Empty) {
					PlayerPrefs.SetString ("currentMap", MAP_CITY);
					currentMap = MAP_CITY;
				}
			}
			return currentMap;
		}
		set {
			currentMap = value;
			PlayerPrefs.SetString ("currentMap", value);
		}
	}

	public bool VibrationsAreEnabled {
		get {
			if (!vibrationsAreEnabledWasLoaded) {
				// A missing key reads as 1, so vibrations default to on.
				if (PlayerPrefs.GetInt ("vibrationsAreEnabled", 1) == 1) {
					vibrationsAreEnabled = true;
				} else {
					vibrationsAreEnabled = false;
				}
				vibrationsAreEnabledWasLoaded = true;
			}
			return vibrationsAreEnabled;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("vibrationsAreEnabled", 1);
			} else {
				PlayerPrefs.SetInt ("vibrationsAreEnabled", 0);
			}
			vibrationsAreEnabled = value;
		}
	}

	public bool ShowFps {
		get {
			if (!showFpsWasLoaded) {
				// A missing key reads as 0, so the FPS display defaults to off.
				if (PlayerPrefs.GetInt ("showFps", 0) == 0) {
					showFps = false;
				} else {
					showFps = true;
				}
				showFpsWasLoaded = true;
			}
			return showFps;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("showFps", 1);
			} else {
				PlayerPrefs.SetInt ("showFps", 0);
			}
			showFps = value;
		}
	}

	public int CurrentMapLevel {
		get {
			// Zero doubles as "not loaded": a missing key reads 0 and is saved as level 1, so
			// levels start at 1.
			if (currentMapLevel == 0) {
				currentMapLevel = PlayerPrefs.GetInt (getLevelNameByCurrentMap ());
				if (currentMapLevel == 0) {
					PlayerPrefs.SetInt (getLevelNameByCurrentMap (), 1);
					currentMapLevel = 1;
				}
			}
			return currentMapLevel;
		}
		set {
			currentMapLevel = value;
			PlayerPrefs.SetInt (getLevelNameByCurrentMap (), value);
		}
	}

	public string getLevelNameByMapName (string MapName)
	{
		// For example, "MAP_CITY" gives the key "MAP_CITY_level".
		return MapName + "_level";
	}

	public string getLevelNameByCurrentMap ()
	{
		return getLevelNameByMapName (CurrentMap);
	}

	public int getMapLevelByName (string mapName)
	{
		// Unlike CurrentMapLevel, this reads without caching or saving, and gives 1 for a map with
		// no stored level.
		return PlayerPrefs.GetInt (getLevelNameByMapName (mapName), 1);
	}

	public void resetMapLevels ()
	{
		PlayerPrefs.SetInt (getLevelNameByMapName (MAP_ARENA), 1);
		PlayerPrefs.SetInt (getLevelNameByMapName (MAP_CITY), 1);
		PlayerPrefs.SetInt (getLevelNameByMapName (MAP_POLY), 1);
	}

	public void setArenaAsCurrentMap ()
	{
		CurrentMap = MAP_ARENA;
	}

	public void setCityAsCurrentMap ()
	{
		CurrentMap = MAP_CITY;
	}

	public void setPolyAsCurrentMap ()
	{
		CurrentMap = MAP_POLY;
	}

	public int getArenaMapLevel ()
	{
		return getMapLevelByName (MAP_ARENA);
	}

	public int getCityMapLevel ()
	{
		return getMapLevelByName (MAP_CITY);
	}

	public int getPolyMapLevel ()
	{
		return getMapLevelByName (MAP_POLY);
	}

	public bool currentMapIsArena ()
	{
		if (CurrentMap == MAP_ARENA) {
			return true;
		}

		return false;
	}

	public bool currentMapIsPoly ()
	{
		if (CurrentMap == MAP_POLY) {
			return true;
		}

		return false;
	}

	public bool currentMapIsCity ()
	{
		if (CurrentMap == MAP_CITY) {
			return true;
		}

		return false;
	}

	public bool isLastLevel ()
	{
		// Level MAPS_LAST_LEVEL counts as the final level of a map.
		if (CurrentMapLevel == Gameplay.MAPS_LAST_LEVEL) {
			return true;
		}
				
		return false;
	}

	public void incrementCurrentMapLevel ()
	{
		// Goes through the setter, so the new level is saved for the current map at once.
		CurrentMapLevel++;
	}
}
