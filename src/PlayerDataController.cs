/*
 * Holds the player's name, read once from PlayerPrefs with "Player Drone" as the default and saved
 * again whenever it is set.
 */
using UnityEngine;

public class PlayerDataController : MonoBehaviour
{
	private static PlayerDataController instance;
	public static PlayerDataController Instance {
		get {
			return instance;
		}
	}
	private string playerName;

	void Awake ()
	{
		if (Instance == null) {
			instance = this;
		}
	}

	public string PlayerName {
		get {
			if (playerName == null) {
				playerName = PlayerPrefs.GetString ("playerName", "Player Drone");
			}
			return playerName;
		}
		set {
			playerName = value;
			PlayerPrefs.SetString ("playerName", value);
		}
	}
}
