/*
 * Covers a match's life cycle: setup of teams, paths, turrets and end points, the clock and pause,
 * waves and tank AI, NPC personalities, and the win, loss and restart flows. Arrivals watches a
 * team frame by frame for units that were not there the frame before. Several cases clear
 * PlayerPrefs so the map level and texts start from defaults, and the end-of-match cases read the
 * saved map level back after the result.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
	/// <summary>Units that join the team while the seconds run.</summary>
	static int Arrivals (Team team, float seconds)
	{
		int arrivals = 0;
		// The snapshot is retaken after every frame, so a unit is counted once in the frame it
		// appears, and again if it leaves and rejoins.
		Unit[] before = team.units.ToArray ();
		// The frame count is seconds divided by the fixed time step; with 0.02 s, 5 seconds give
		// 250 frames.
		for (int frame = 0; frame < seconds / Time.fixedDeltaTime; frame++) {
			Play.Frame ();
			arrivals += team.units.Count (unit => !before.Contains (unit));
			before = team.units.ToArray ();
		}
		return arrivals;
	}

	[Fact]
	public void MatchIsSetUpAndTheClockRunsAfterAClick ()
	{
		PlayerPrefs.DeleteAll ();
		Play.Match ();
		// Two teams, each with three paths, two turrets and a single end point.
		Assert.Equal (2, TeamsController.Instance.teams.Count);
		Assert.Same (TeamsController.Instance.playerTeam, Play.Player.Team);
		foreach (Team team in TeamsController.Instance.teams) {
			Assert.Equal (3, team.paths.Count);
			Assert.Equal (2, team.units.Count (unit => unit.isTurret));
			Assert.Single (team.units, unit => unit.isEndPoint);
		}
		Assert.Equal ("Click anywhere to start", Play.Text ("/UICanvas/IngamePanel/StartText"));
		Assert.Equal ("Map level: 1", Play.Text ("/UICanvas/IngamePanel/Map level"));
		// Before any click, 3 s leave the clock at 600.
		Play.Run (3);
		Assert.Equal ("600", Play.Text ("/UICanvas/IngamePanel/Timeleft"));

		// A click then starts play, and 3 s later the clock reads 597.
		Input.Click ();
		Play.Frame ();
		Play.Run (3);
		Assert.False (Play.Shown ("/UICanvas/IngamePanel/StartText"));
		Assert.True (Gameplay.Instance.isPlaying ());
		Assert.Equal ("597", Play.Text ("/UICanvas/IngamePanel/Timeleft"));

		// A map with more turret groups than teams: the groups past the last team get no turrets.
		Transform extraGroup = new GameObject ("team 2").transform;
		// The extra group goes under map locations/turretsLocations before setupTurrets runs
		// again; each team must still hold exactly two turrets.
		extraGroup.SetParent (Gameplay.Instance.CurrentMapParrent.transform.Find ("map locations/turretsLocations"), false);
		new GameObject ("turret spot").transform.SetParent (extraGroup, false);
		TurretsController.Instance.setupTurrets ();
		foreach (Team team in TeamsController.Instance.teams) {
			Assert.Equal (2, TurretsController.Instance.turrets [team].Count);
		}
		Play.NoScriptErrors ();
	}

	[Fact]
	public void EscapePausesAndResumes ()
	{
		Play.Started ();
		Input.Press (KeyCode.Escape);
		Play.Frame ();
		Assert.True (Play.Shown ("/UICanvas/Pause Panel"));
		// Escape shows the pause panel and sets timeScale to 0, so the clock text stays the same
		// over 3 s.
		Assert.Equal (0, Time.timeScale);
		string timeLeft = Play.Text ("/UICanvas/IngamePanel/Timeleft");
		Play.Run (3);
		Assert.Equal (timeLeft, Play.Text ("/UICanvas/IngamePanel/Timeleft"));

		Input.Press (KeyCode.Escape);
		Play.Frame ();
		Assert.False (Play.Shown ("/UICanvas/Pause Panel"));
		Assert.Equal (1, Time.timeScale);
		Assert.True (Gameplay.Instance.isPlaying ());

		// Entering Playing through the state alone starts the clock too.
		Gameplay.Instance.pauseGame ();
		Gameplay.Instance.SetGameState (Gameplay.GameState.Playing);
		// timeScale is set back to 1 after pauseGame, so only the state change decides whether the
		// clock moves.
		Time.timeScale = 1;
		timeLeft = Play.Text ("/UICanvas/IngamePanel/Timeleft");
		Play.Run (2);
		Assert.NotEqual (timeLeft, Play.Text ("/UICanvas/IngamePanel/Timeleft"));
	}

	[Fact]
	public void WavesBringTanksThatDriveTowardsTheEnemyBase ()
	{
		Play.Started ();
		Play.Run (1.5f);
		foreach (Team team in TeamsController.Instance.teams) {
			// After 1.5 s each team has three tanks driven by TankEnemyAI.
			Assert.Equal (3, team.units.Count (unit => unit.EnemyAI is TankEnemyAI));
		}
		TankUnit tank = (TankUnit)TeamsController.Instance.teams [1].units.First (unit => unit.EnemyAI is TankEnemyAI);
		float start = tank.transform.position.z;
		Play.Run (2);
		// The team 1 tank moves more than 10 units toward lower z within 2 s and still heads for
		// its path's first waypoint after spawn.
		Assert.True (tank.transform.position.z < start - 10);
		Assert.Same (tank.Path.FirstWaypointAfterSpawn, ((TankEnemyAI)tank.EnemyAI).currentWaypoint);
		// From 3.5 s the next 5 s bring no arrivals and the following second brings three, which
		// places the next wave between 8.5 s and 9.5 s after the start.
		Assert.Equal (0, Arrivals (TeamsController.Instance.teams [1], 5));
		Assert.Equal (3, Arrivals (TeamsController.Instance.teams [1], 1));
		Play.NoScriptErrors ();
	}

	[Fact]
	public void NpcTanksStopForACloseVisibleEnemyAndDriveOnOnceItIsGone ()
	{
		Play.Started ();
		TankUnit tank = Play.Spawn (1, new Vector3 (100, 0, 0));
		TankEnemyAI ai = (TankEnemyAI)tank.EnemyAI;
		// The player 10 units from the tank makes it close and visible; moving the player to x =
		// 300 clears the flag within 0.5 s and the tank moves again.
		Play.Player.transform.position = new Vector3 (100, 0, -10);
		Play.Run (0.5f);
		Assert.True (ai.enemyIsCloseAndVisible);
		Play.Player.transform.position = new Vector3 (300, 0, 0);
		Play.Run (0.5f);
		Assert.False (ai.enemyIsCloseAndVisible);
		Assert.NotEqual (Vector3.zero, tank.GetComponent<Rigidbody> ().velocity);
	}

	[Fact]
	public void NoWaveWhileATeamHoldsTheMostUnits ()
	{
		Play.Match ();
		Team team = TeamsController.Instance.teams [1];
		// Fills team 1 to one below STOP_SPAWNING_AT_X_UNITS_PER_TEAM, spacing spawns 10 units
		// apart on z by the current count.
		while (team.units.Count < Gameplay.STOP_SPAWNING_AT_X_UNITS_PER_TEAM - 1) {
			Play.Spawn (1, new Vector3 (0, 0, 200 + team.units.Count * 10));
		}
		// The wave then fills only up to the limit: the team ends exactly at
		// STOP_SPAWNING_AT_X_UNITS_PER_TEAM.
		WavesController.Instance.createWave (team);
		Assert.Equal (Gameplay.STOP_SPAWNING_AT_X_UNITS_PER_TEAM, team.units.Count);
	}

	[Fact]
	public void OpenPathsAreTakenFirstAndSomePathIsAlwaysGiven ()
	{
		Play.Match ();
		Team team = TeamsController.Instance.teams [1];
		Path[] taken = new Path[3];
		for (int i = 0; i < 3; i++) {
			taken [i] = PathsController.Instance.getAnOpenPath (team);
			// Each taken path is marked with wasUsed, so the next call must choose another; three
			// calls give three distinct paths.
			taken [i].wasUsed ();
		}
		Assert.Equal (3, taken.Distinct ().Count ());
		// With all three used, a fourth call still returns one of the team's paths.
		Assert.Contains (PathsController.Instance.getAnOpenPath (team), team.paths);
	}

	[Fact]
	public void NpcsTakeFreePersonalitiesWithTheirPointsAndDeathFreesThem ()
	{
		Play.Started ();
		NpcPersonalitiesController personalities = NpcPersonalitiesController.Instance;
		int free = personalities.availablePersonalities.Count;
		TankUnit tank = Play.Spawn (1, new Vector3 (0, 0, 200));
		NpcPersonality personality = tank.npcPersonality;
		// The spawned tank shows its personality's name, and that personality leaves the free
		// list.
		Assert.Equal (personality.name, tank.NameBar.text);
		Assert.Equal (free - 1, personalities.availablePersonalities.Count);
		// Its skill levels sum to EXTRA_POINTS_FOR_PERSONALITIES, and each skill is at least the
		// level the personality's build names.
		Assert.Equal (Gameplay.EXTRA_POINTS_FOR_PERSONALITIES, tank.Skills.skills.Values.Sum (skill => skill.SkillLevel));
		foreach (var build in personality.skillPoints) {
			Assert.True (tank.Skills.skills [build.Key].SkillLevel >= build.Value);
		}

		Play.Hit (Play.Player, tank, 1000);
		Assert.Null (tank.npcPersonality);
		// Leaving only the freed personality in the list shows death put it back, since the next
		// spawn must take that same one.
		personalities.availablePersonalities.RemoveAll (other => other != personality);
		Assert.Same (personality, Play.Spawn (1, new Vector3 (0, 0, 220)).npcPersonality);
	}

	[Fact]
	public void NpcsWithoutAFreePersonalityAreDronesWithFewerPoints ()
	{
		Play.Match ();
		NpcPersonalitiesController.Instance.availablePersonalities.Clear ();
		TankUnit enemy = Play.Spawn (1, new Vector3 (0, 0, 200));
		TankUnit friend = Play.Spawn (0, new Vector3 (0, 0, 220));
		// With no free personality, an enemy is named "Drone" and gets EXTRA_POINTS_FOR_NPCS,
		// while a team 0 tank gets EXTRA_POINTS_FOR_NPCS_PLAYER_TEAM.
		Assert.Equal ("Drone", enemy.NameBar.text);
		Assert.Equal (Gameplay.EXTRA_POINTS_FOR_NPCS, enemy.Skills.skills.Values.Sum (skill => skill.SkillLevel));
		Assert.Equal (Gameplay.EXTRA_POINTS_FOR_NPCS_PLAYER_TEAM, friend.Skills.skills.Values.Sum (skill => skill.SkillLevel));
	}

	[Fact]
	public void DestroyingTheEnemyEndPointWinsRaisesTheMapLevelAndGoesThroughTheAdToTheMenu ()
	{
		PlayerPrefs.DeleteAll ();
		Play.Started ();
		// Destroying team 1's end point shows the victory panel within 2.1 s and saves city map
		// level 2.
		Play.Hit (Play.Player, Play.EndPoint (1), 10000);
		Play.Run (2.1f);
		Assert.True (Play.Shown ("/UICanvas/Victory panel"));
		Assert.False (Play.Shown ("/UICanvas/Loss panel"));
		Assert.Equal (2, PlayerPrefs.GetInt ("MAP_CITY_level"));
		// Play.Printed captures output while 3 s more run; "no ad" is expected there, and one
		// frame later the menu shows level 2 of 10.
		Assert.Contains ("no ad", Play.Printed (() => Play.Run (3)));
		Play.Frame ();
		Assert.Equal ("Play City Map (2/10)", Play.Text ("/Canvas/menu/Play city map/Text"));
		Play.NoScriptErrors ();
	}

	[Fact]
	public void LosingTheOwnEndPointOrTheTimeLosesAndTheLastLevelStays ()
	{
		PlayerPrefs.DeleteAll ();
		// Level 10 is the top the menu shows, and a win must leave it at 10.
		PlayerPrefs.SetInt ("MAP_CITY_level", 10);
		Play.Started ();
		// Team 1's end point destroys team 0's, which must be a loss.
		Play.Hit (Play.EndPoint (1), Play.EndPoint (0), 10000);
		Play.Run (2.1f);
		Assert.True (Play.Shown ("/UICanvas/Loss panel"));
		Assert.False (Play.Shown ("/UICanvas/Victory panel"));

		Play.Started ();
		Play.Hit (Play.Player, Play.EndPoint (1), 10000);
		Play.Run (2.1f);
		Assert.Equal (10, PlayerPrefs.GetInt ("MAP_CITY_level"));

		Play.Started ();
		// Both end points get 1000000 health so only the clock ends the match: at 600 s it reads
		// "0" without a loss, and one more second shows the loss panel.
		Play.EndPoint (0).Health = Play.EndPoint (1).Health = 1000000;
		Play.Run (600);
		Assert.Equal ("0", Play.Text ("/UICanvas/IngamePanel/Timeleft"));
		Assert.False (Play.Shown ("/UICanvas/Loss panel"));
		Play.Run (1);
		Assert.True (Play.Shown ("/UICanvas/Loss panel"));
	}

	[Fact]
	public void RestartReloadsTheMatchAndBackToMenuLoadsTheMenu ()
	{
		Play.Started ();
		Play.Run (2);
		// Two frames after restart, scene 1 is loaded again with a fresh 600 clock; backToMenu
		// then loads scene 0.
		Play.Press ("/UICanvas", "RestartButtonEvent");
		Play.Frame ();
		Play.Frame ();
		Assert.Equal (1, Application.loadedLevel);
		Assert.Equal ("600", Play.Text ("/UICanvas/IngamePanel/Timeleft"));
		Play.Press ("/UICanvas", "backToMenu");
		Play.Frame ();
		Assert.Equal (0, Application.loadedLevel);
	}
}
