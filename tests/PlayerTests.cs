/*
 * Drives the player's tank with simulated input: movement, automatic targeting, Tab to switch
 * targets, firing, the shield, death with its experience loss and respawn, and pausing. Input axes
 * and keys are set, a frame or some time is run, and positions or flags are checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void PlayerDrivesTargetsFiresShieldsAndRespawnsAfterDeath ()
	{
		Play.Started ();
		TankUnit player = Play.Player;
		player.transform.position = new Vector3 (200, 0, 0);
		Input.SetAxis ("Vertical", 1);
		Play.Run (1);
		Input.SetAxis ("Vertical", 0);
		// Full forward input for 1 s moves the tank 11 to 13 units on z.
		Assert.InRange (player.transform.position.z, 11, 13);

		TankUnit near = Play.Spawn (1, player.transform.position + new Vector3 (0, 0, 20));
		Play.Frame ();
		// An enemy 20 units ahead is selected after one frame without any input.
		Assert.True (near.Selected);
		// Space held with Left Shift pressed in the same frame fires a BounceBullet and shows the
		// shield.
		Input.Hold (KeyCode.Space);
		Input.Press (KeyCode.LeftShift);
		Play.Frame ();
		Input.Release (KeyCode.Space);
		Assert.True (player.transform.Find ("Shield effect").gameObject.activeSelf);
		Assert.Contains (Engine.SceneObjects (), entry => entry.Value.GetComponent<BounceBullet> () != null);

		Play.Hit (player, near, 10000);
		Play.Run (1.1f);
		int experience = player.entityExperience.ExperiencePoints;
		Play.Hit (Play.EndPoint (1), player, 10000);
		// Death takes EXPERIENCE_SUBSTRACTED_AT_DEATH from the player's experience.
		Assert.Equal (experience - Gameplay.EXPERIENCE_SUBSTRACTED_AT_DEATH, player.entityExperience.ExperiencePoints);
		// The tank stays inactive for 6.8 s and is back by 7.1 s, alive with full health of 100.
		Play.Run (6.8f);
		Assert.False (player.gameObject.activeSelf);
		Play.Run (0.3f);
		Assert.True (player.gameObject.activeSelf);
		Assert.True (player.isAlive);
		Assert.Equal (100, player.Health);
		Play.NoScriptErrors ();
	}

	[Fact]
	public void TabSkipsTheCurrentTargetAndPausedTanksDoNotDrive ()
	{
		Play.Started ();
		TankUnit player = Play.Player;
		player.transform.position = new Vector3 (200, 0, 0);
		TankUnit near = Play.Spawn (1, new Vector3 (200, 0, 20));
		TankUnit far = Play.Spawn (1, new Vector3 (200, 0, 30));
		Play.Frame ();
		Assert.True (near.Selected);
		// Tab moves the selection from the nearer tank at 20 to the one at 30.
		Input.Press (KeyCode.Tab);
		Play.Frame ();
		Assert.True (far.Selected);
		Assert.False (near.Selected);

		Input.Press (KeyCode.Escape);
		Play.Frame ();
		Input.SetAxis ("Horizontal", 1);
		Play.Run (1);
		// While paused, horizontal input for 1 s leaves x at 200.
		Assert.Equal (200, player.transform.position.x);
	}
}
