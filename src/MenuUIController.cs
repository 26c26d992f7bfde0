/*
 * Drives the main menu. Awake finds the controls by hierarchy path, and Start fills them from the
 * saved player and map settings. The button handlers write changes back to those controllers, or
 * pick a map and load the game scene after showing a loading text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUIController : MonoBehaviour {
	private static MenuUIController instance;
	private Toggle vibrationsToggle;
	private Toggle showFpsToggle;
	private InputField playerNameInputField;
	private Text map_arena_button_text;
	private Text map_city_button_text;
	private Text map_poly_button_text;
	private GameObject loadingText;
	private GameObject menu;

	public static MenuUIController Instance {
		get {
			return instance;
		}
	}

	private void Awake(){
		if (Instance == null) {
			instance = this;
		}
		// The paths must match the scene hierarchy exactly; if a lookup fails, GetComponent is
		// called on null and throws.
		map_city_button_text = GameObject.Find ("/Canvas/menu/Play city map/Text").GetComponent<Text> ();
		map_poly_button_text = GameObject.Find ("/Canvas/menu/Play poly map/Text").GetComponent<Text> ();
		playerNameInputField = GameObject.Find ("/Canvas/menu/Player name").GetComponent<InputField> ();
		vibrationsToggle = GameObject.Find ("/Canvas/menu/Vibrations Toggle").GetComponent<Toggle> ();
		showFpsToggle = GameObject.Find ("/Canvas/menu/Show fps").GetComponent<Toggle> ();
		menu = GameObject.Find ("/Canvas/menu");
		// Found through transform.Find because GameObject.Find skips inactive objects, and the
		// loading text starts hidden.
		loadingText = GameObject.Find ("/Canvas").transform.Find ("Loading Text").gameObject;
	}

	/// <summary>
	/// Reading other controllers here rather than in Awake relies on them having set their Instance
	/// by then.
	/// </summary>
	private void Start(){
		setMapButtonsNames ();
		playerNameInputField.text = PlayerDataController.Instance.PlayerName;
		vibrationsToggle.isOn = MapAndLevelController.Instance.VibrationsAreEnabled;
		showFpsToggle.isOn = MapAndLevelController.Instance.ShowFps;
	}

	private void setMapButtonsNames(){
		// Builds labels such as "Play City Map (3/10)" from the saved level and the last level.
		map_city_button_text.text = "Play City Map ("+MapAndLevelController.Instance.getCityMapLevel()+"/"+Gameplay.MAPS_LAST_LEVEL+")";
		map_poly_button_text.text = "Play Poly Map ("+MapAndLevelController.Instance.getPolyMapLevel()+"/"+Gameplay.MAPS_LAST_LEVEL+")";
	}

	public void startGameNow(){
		// Shows the loading text before the blocking scene load.
		switchToLoading ();
		Application.LoadLevel ("simple from city");

	}
	public void switchToLoading(){
		menu.SetActive (false);
		loadingText.SetActive (true);
	}

	/// <summary>
	/// Each play handler stores the chosen map first, so Gameplay in the loaded scene can pick it
	/// up.
	/// </summary>
	public void playArenaMap(){
		MapAndLevelController.Instance.setArenaAsCurrentMap ();
		startGameNow ();
	}
	public void playCityMap(){
		MapAndLevelController.Instance.setCityAsCurrentMap ();
		startGameNow ();
	}
	public void playPolyMap(){
		MapAndLevelController.Instance.setPolyAsCurrentMap ();
		startGameNow ();
	}

	public void savePlayerName(){
		PlayerDataController.Instance.PlayerName= playerNameInputField.text;
	}

	/// <summary>
	/// Copies the toggle's current state into the saved setting.
	/// </summary>
	public void toggleVibrationsEnabled(){
		if (vibrationsToggle.isOn) {
			MapAndLevelController.Instance.VibrationsAreEnabled = true;
		} else {
			MapAndLevelController.Instance.VibrationsAreEnabled = false;
		}
	}

	public void toggleShowFps(){
		if (showFpsToggle.isOn) {
			MapAndLevelController.Instance.ShowFps = true;
		} else {
			MapAndLevelController.Instance.ShowFps = false;
		}
	}

	/// <summary>
	/// Refreshes the labels so they show the reset levels straight away.
	/// </summary>
	public void resetMapLevels(){
		MapAndLevelController.Instance.resetMapLevels ();
		setMapButtonsNames ();
	}
}
