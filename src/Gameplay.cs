/*
 * Scene-level controller that holds gameplay tuning constants and the match state. Its Awake
 * freezes time, and its Start sets up teams, paths, waves, end points and turrets before spawning
 * the player. The CurrentGameState setter starts or stops the on-screen timer, and pauseGame and
 * resumeGame pair that with time scale and experience counting. Win and loss handlers advance the
 * map level where needed and load another scene after a delay. The current map object is found on
 * first access, and every other map is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gameplay : MonoBehaviour
{
	public const float DEFAULT_WAVE_SPAWN_RATE = 8;
	public const float DEFAULT_WAVE_SIZE = 3.0f;

	public const int STOP_SPAWNING_AT_X_UNITS_PER_TEAM = 11;

	/// <summary>
	/// Static rather than const, so other code can change it at runtime.
	/// </summary>
	public static int PLAYER_AVAILABLE_SKILL_POINTS_AT_START= 0;

	public static int DONT_FORCE_TANK_TYPE = -1;
	/// <summary>
	/// Starts at the -1 sentinel, meaning no tank type is forced.
	/// </summary>
	public static int FORCE_TANK_TYPE= DONT_FORCE_TANK_TYPE;


	public const bool debugAds = true;

	public const bool FRIENDLY_FIRE_DAMAGES_UNITS = false;

	public const float CHECK_FOR_CREATE_WAVE_EVERY_X_SECONDS =1.0f;
	public const float START_WAVES_AFTER_X_SECONDS=1.0f;

	public const int INVULNERABLE_TO_OWN_BULLET_FOR_X_SECONDS = 1;

	public const float DISTANCE_AT_WHITCH_NPC_STOP_WHEN_CLOSE_TO_ENEMY = 400;

	public const int REFILL_LIFE_AFTER_X_SECONDS_OUT_OF_COMBAT = 5;

	public const int BASE_UNIT_HEALTH=100;

	public const float BASE_RESPAWN_TIME = 7.0f;

	public const float DEFAULT_FIRE_AFTER= 2.0f;
	public const float DEFAULT_FIRST_FIRE= 1.0f;
	public const float DEFAULT_BULLET_LIFETIME = 0.9f;
	public const float BULLET_DEFAULT_SPEED = 800.0f;
	public const float BOUNCE_BULLET_DEFAULT_SPEED= 1200.0f;
	public const float HOMMING_BULLET_DEFAULT_SPEED= 1200.0f;
	public const float TANK_BASE_MOVE_SPEED= 600.0f;

	public const float BASE_CRIT_MULTIPLYER = 2.0f;

	public const int EXPERIENCE_PER_TICK= 80;
	public const float TIME_BETWEEN_EXPERIENCE_TICKS= 20.0f;
	public const int EXPERIENCE_FOR_KILLED_UNIT= 60;
	public const int EXPERIENCE_SUBSTRACTED_AT_DEATH=500;

	public const float RELOAD_TIME= 1.0f;

	public const float SMALL_COOLDOWN_TIME= 0.13f;

	public const float PATH_IS_AVAILABLE_AFTER_X_SECONDS = 2;

	public const int EXTRA_POINTS_FOR_PERSONALITIES = 4;
	public const int EXTRA_POINTS_FOR_NPCS = 2;

	public const int EXTRA_POINTS_FOR_PERSONALITIES_IN_PLAYER_TEAM = 2;
	public const int EXTRA_POINTS_FOR_NPCS_PLAYER_TEAM = 1;

	public const int TURRETS_HEALTH_MULTIPLIER = 5;

	public const int END_POINT_HEALTH_MULTIPLIER = 5;

	public const int MAPS_LAST_LEVEL = 10;

	public GameObject currentMapParrent;

	public int MaximumMatchTime { get { return maximumMatchTime; } }
	/// <summary>
	/// Read-only from outside through MaximumMatchTime.
	/// </summary>
	private int maximumMatchTime= 600;

	public GameObject CurrentMapParrent
	{
		get
		{
			// Lazy lookup: the first read with no map assigned picks, cleans up and enables the
			// map for the current mode.
			if (currentMapParrent == null)
			{
				setAndEnableCurrentMap ();
			}
			return currentMapParrent;
		}
		set { currentMapParrent = value; }
	}

	private static Gameplay instance;
	public CanvasGroup loadingPanel;
	public GameObject bigExplosionPrefab;
	public GameObject smallExplosionPrefab;

	public static Gameplay Instance {
		get{ return instance; }
	}
	/// <summary>
	/// Created with the component, so it exists before Awake runs.
	/// </summary>
	public DamageCalculator damageCalculator= new DamageCalculator ();

	public const int MAXMIMUM_SPAWN_DISTANCE_FROM_SPAWN_POINT= 8;
	public const float MINIMUM_MAGNITUDE_DISTANCE_AT_WHITCH_TO_SELECT_A_TARGET=2800f;

	public int numberOfTeams= 2;
	public Gameplay.GameState currentGameState= GameState.None;
	public Color DAMAGE_COLOR_REGULAR = new Color (255f/255, 111f/255, 0, 240f/255);
	public Color DAMAGE_COLOR_CRIT = new Color (251f/255, 35f/255, 35f/255, 240f/255);
	public Color PLUS_LEVEL_TEXT_COLOR = new Color (255f/255, 255f/255, 0f/255, 240f/255);

	public TankUnit player;

	public GameState CurrentGameState {
		get{return currentGameState; }
		set{
			currentGameState = value;
			// Any state other than Playing, including None and GameOver, stops the time-left
			// timer.
			if (currentGameState==GameState.Playing) {
				GeneralUIController.Instance.startTimeleftTimer ();
			} else {
				GeneralUIController.Instance.stopTimeleftTimer ();
			}}}

	/// <summary>
	/// The first Gameplay to wake becomes the instance; later ones leave it unchanged.
	/// </summary>
	private void Awake(){
		if (instance == null) {
			instance = this;
		}
		// The game starts frozen, and time only runs once resumeGame sets the scale back to 1.
		Time.timeScale = 0;
	}

	/// <summary>
	/// Controllers are set up in this order before the player is spawned, because spawnPlayer needs
	/// the player tanks and the player team to exist.
	/// </summary>
	private void Start(){
		TeamsController.Instance.initializeTeams ();
		NpcPersonalitiesController.Instance.initializePersonalities ();

		PlayerTanksController.Instance.setupPlayerTanks ();
		PathsController.Instance.setupPaths ();

		TanksBufferController.Instance.setupTanksBuffer ();
		WavesController.Instance.initializeWaves ();
		EndPointsController.Instance.setupEndPoints ();
		TurretsController.Instance.setupTurrets ();


		spawnPlayer();
		handleFpsText ();

	}

	/// <summary>
	/// The three checks are independent; if none matches, the field stays null and the getter
	/// returns null.
	/// </summary>
	private void setAndEnableCurrentMap(){

		if (MapAndLevelController.Instance.currentMapIsArena()) {
			currentMapParrent= GameObject.Find("/Maps").transform.Find("Arena").gameObject;
			cleanupMaps (currentMapParrent);
			currentMapParrent.SetActive (true);
		}

		if (MapAndLevelController.Instance.currentMapIsCity()) {
			currentMapParrent= GameObject.Find("/Maps").transform.Find("City").gameObject;
			cleanupMaps (currentMapParrent);
			currentMapParrent.SetActive (true);
		}

		if (MapAndLevelController.Instance.currentMapIsPoly()) {
			currentMapParrent= GameObject.Find("/Maps").transform.Find("Poly").gameObject;
			cleanupMaps (currentMapParrent);
			currentMapParrent.SetActive (true);
		}
	}
	/// <summary>
	/// Removes the other maps first, then design-only children of the kept one.
	/// </summary>
	private void cleanupMaps(GameObject currentMapParrent){
		deleteMapsExcept (currentMapParrent);
		deleteUnnecessaryMapChildren (currentMapParrent);
	}
	private void deleteMapsExcept(GameObject currentMapParent){
		// Unity's Destroy takes effect at the end of the frame, so destroying children while
		// looping over them does not disturb the loop.
		foreach (Transform tr in GameObject.Find("/Maps").transform) {
			if (tr.gameObject != currentMapParent) {
				Destroy (tr.gameObject);
			}
		}
	}
	private void deleteUnnecessaryMapChildren(GameObject currentMapParrent){
		// Only a direct child named exactly "for design" is removed.
		Transform t = currentMapParrent.transform.Find ("for design");
		if (t != null) {
			Destroy (t.gameObject);
		}
	}


	/// <summary>
	/// Freezes time, then changes state, which stops the timer, then pauses experience and the
	/// clock display.
	/// </summary>
	public void pauseGame(){
		Time.timeScale = 0;
		CurrentGameState= Gameplay.GameState.Paused;

		ExperienceController.Instance.pauseCountingExperience ();

		GeneralUIController.Instance.stopTime();
	}

	/// <summary>
	/// Mirrors pauseGame in the same order, undoing each step.
	/// </summary>
	public void resumeGame(){
		Time.timeScale = 1;
		CurrentGameState= Gameplay.GameState.Playing;

		ExperienceController.Instance.countExperience ();

		GeneralUIController.Instance.startTime();
	}

	public void SetGameState(GameState newGameState){
		CurrentGameState = newGameState;
	}
	public GameState getGameState(){
		return CurrentGameState;
	}
	public bool isPlaying(){
		return  CurrentGameState == GameState.Playing;
	}
	public bool isEnded(){
		return CurrentGameState == GameState.GameOver;
	}




	/// <summary>
	/// Invoke calls by method name, so renaming spawnPlayer breaks this call without a compile
	/// error.
	/// </summary>
	public void spawnPLayerLater(){
		Invoke ("spawnPlayer", Gameplay.BASE_RESPAWN_TIME);
	}

	/// <summary>
	/// A new random available tank is chosen on each call, including respawns.
	/// </summary>
	public void spawnPlayer(){
		player= PlayerTanksController.Instance.getRandomAvailableTank();
		player.Team= TeamsController.Instance.playerTeam;
		player.positionAndStart ();

	}

	public enum GameState
	{
		Playing,
		Paused,
		GameOver,
		None
	}

	/// <summary>
	/// Always reports a mobile platform.
	/// </summary>
	public static bool isMobile(){
		return true;
	}

	public void stopGame(){
		reloadScene ();
	}

	/// <summary>
	/// Advances the map level unless this was the last level; both branches load the ad scene four
	/// seconds later.
	/// </summary>
	public void onWin(){
		if (MapAndLevelController.Instance.isLastLevel ()) {
			Invoke ("goToAdmobAdsNonStatic", 4f);  
		} else {
			MapAndLevelController.Instance.incrementCurrentMapLevel();
			Invoke ("goToAdmobAdsNonStatic", 4f);  
		}
		GeneralUIController.Instance.showVictoryPanelAfterAFewSeconds ();
	}

	public void onLoss(){
		Invoke ("goToAdmobAdsNonStatic", 4f);  
		GeneralUIController.Instance.showLossPanelAfterAFewSeconds ();
	}

	/// <summary>
	/// Reloads the scene that is currently open, which resets all scene objects.
	/// </summary>
	public void reloadScene(){
		Application.LoadLevel(Application.loadedLevel);	
	}

	public static void goToMenu(){
		Application.LoadLevel("menu");
	}
	public static void goToUnityAds(){
		goToAdmobAds ();
	}
	public void goToUnityAdsNonStatic(){
		goToAdmobAds ();
	}

	public static void goToAdmobAds(){
		Application.LoadLevel ("admob ad");
	}
	/// <summary>
	/// Target of the delayed Invoke calls in onWin and onLoss, which need an instance method.
	/// </summary>
	public void goToAdmobAdsNonStatic(){
		Application.LoadLevel ("admob ad");
	}


	public static void debug(string message){
		DebugConsole.Log (message);
	}

	/// <summary>
	/// The FPS label is only ever switched on here, never off.
	/// </summary>
	private void handleFpsText(){
		if (MapAndLevelController.Instance.ShowFps) {
			GameObject.Find("/UICanvas/IngamePanel").transform.Find("TextFPS").gameObject.SetActive(true);
		}
	}


}
