using UnityEngine;

public class WavesController : MonoBehaviour
{
	private static WavesController instance;
	private float secondsToNextWave;

	public static WavesController Instance {
		get {
			return instance;
		}
	}

	void Awake ()
	{
		if (instance == null) {
			instance = this;
		}
	}

	public void initializeWaves ()
	{
		InvokeRepeating ("checkForCreateWave", Gameplay.START_WAVES_AFTER_X_SECONDS, Gameplay.CHECK_FOR_CREATE_WAVE_EVERY_X_SECONDS);
	}

	/// <summary>
	/// While playing, a wave every DEFAULT_WAVE_SPAWN_RATE seconds for every team.
	/// </summary>
	private void checkForCreateWave ()
	{
		if (!Gameplay.Instance.isPlaying ()) {
			return;
		}
		secondsToNextWave -= Gameplay.CHECK_FOR_CREATE_WAVE_EVERY_X_SECONDS;
		if (secondsToNextWave > 0) {
			return;
		}
		secondsToNextWave = Gameplay.DEFAULT_WAVE_SPAWN_RATE;
		foreach (Team team in TeamsController.Instance.teams) {
			createWave (team);
		}
	}

	/// <summary>
	/// Up to DEFAULT_WAVE_SIZE tanks from the buffer, none while the team holds
	/// STOP_SPAWNING_AT_X_UNITS_PER_TEAM units.
	/// </summary>
	public void createWave (Team team)
	{
		for (int i = 0; i < Gameplay.DEFAULT_WAVE_SIZE; i++) {
			if (team.units.Count >= Gameplay.STOP_SPAWNING_AT_X_UNITS_PER_TEAM) {
				return;
			}
			TankUnit tank = TanksBufferController.Instance.getAvailableTank ();
			if (tank == null) {
				return;
			}
			tank.positionAndStart (team);
		}
	}
}
