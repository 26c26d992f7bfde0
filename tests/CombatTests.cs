/*
 * Checks combat through the Play and Engine helpers: each case sets up a match, places units,
 * advances time and asserts on health, bullets, experience and effects. Fired counts bullet
 * objects around a single fire call, so cooldown and reload show up as 1 or 0. The later cases
 * build on skill levels to check bullet counts, crit damage and shields.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
	/// <summary>
	/// Returns how many scene objects carrying a BaseBullet appeared across one fire call: 1 when a
	/// round left, 0 when cooldown or reload held it back.
	/// </summary>
	static int Fired (Cannon cannon)
	{
		int before = Engine.SceneObjects ().Count (entry => entry.Value.GetComponent<BaseBullet> () != null);
		cannon.fire ();
		return Engine.SceneObjects ().Count (entry => entry.Value.GetComponent<BaseBullet> () != null) - before;
	}

	[Fact]
	public void TurretsShootEnemiesInRange ()
	{
		Play.Started ();
		Unit enemy = Play.EndPoint (1);
		// Puts the enemy end point at (-6, 0, -10), where a turret is expected to damage it within
		// 0.9 seconds.
		enemy.transform.position = new Vector3 (-6, 0, -10);
		int full = enemy.Health;
		Play.Run (0.9f);
		Assert.True (enemy.Health < full);
		Play.NoScriptErrors ();
	}

	[Fact]
	public void EnemiesFireRoundsThatHurtThePlayerAndKillsShareExperience ()
	{
		Play.Started ();
		Play.Player.transform.position = new Vector3 (200, 0, 0);
		// The enemy tank is spawned 15 units ahead of the player on z, both at x = 200.
		TankUnit enemy = Play.Spawn (1, new Vector3 (200, 0, 15));
		Play.Run (2.5f);
		Assert.True (Play.Player.Health < 100);
		Assert.True (Play.Player.LifeBar.localScale.x < 1);
		// A hit must also leave at least one active damage text in its buffer.
		Assert.Contains (GameObject.Find ("/Buffers/DamageTextBuffer").transform.Cast<Transform> (), text => text.gameObject.activeSelf);

		int experience = Play.Player.entityExperience.ExperiencePoints;
		// 10000 damage is far above the tank's health, so the hit kills it; afterwards it is
		// inactive and has no team.
		Play.Hit (Play.Player, enemy, 10000);
		Assert.False (enemy.gameObject.activeSelf);
		Assert.Null (enemy.Team);
		// The player's experience must rise by exactly two times EXPERIENCE_FOR_KILLED_UNIT for
		// this kill.
		Assert.Equal (experience + 2 * Gameplay.EXPERIENCE_FOR_KILLED_UNIT, Play.Player.entityExperience.ExperiencePoints);
		Assert.Contains (GameObject.Find ("/Buffers/BigExplosionsBuffer").transform.Cast<Transform> (), explosion => explosion.gameObject.activeSelf);
		Play.NoScriptErrors ();
	}

	[Fact]
	public void CannonFiresRoundsWithCooldownAndReload ()
	{
		Play.Match ();
		// timeScale is set to 1 before the timed fire calls, as the cooldown and reload checks
		// depend on time passing.
		Time.timeScale = 1;
		Play.Player.Skills.AvailableSkillPoints = 3;
		// Spends all three points on the bullets-per-round skill.
		for (int i = 0; i < 3; i++) {
			Play.Player.Skills.getBulletsPerRoundSkill ().increaseSkillLevel ();
		}
		Cannon cannon = Play.Player.Cannon.GetComponent<Cannon> ();
		// Expected sequence: a round fires and a second call straight after is blocked; after 0.2
		// s another fires and the cannon reloads; 0.6 s later it is still held back, and after 1.2
		// s in all it fires again.
		Assert.Equal (1, Fired (cannon));
		Assert.Equal (0, Fired (cannon));
		Play.Run (0.2f);
		Assert.Equal (1, Fired (cannon));
		Assert.True (cannon.isReloading);
		Play.Run (0.6f);
		Assert.Equal (0, Fired (cannon));
		Play.Run (0.6f);
		Assert.Equal (1, Fired (cannon));
	}

	[Fact]
	public void CritsMultiplyTheRaisedDamage ()
	{
		Play.Match ();
		Unit attacker = Play.Player;
		attacker.Skills.AvailableSkillPoints = 4;
		for (int i = 0; i < 2; i++) {
			attacker.Skills.getIncreaseDamageSkill ().increaseSkillLevel ();
			attacker.Skills.getCritPowerSkill ().increaseSkillLevel ();
		}
		// 200 calculations with base damage 25 are enough to expect both crits and regular hits.
		Damage[] hits = Enumerable.Range (0, 200).Select (i => Gameplay.Instance.damageCalculator.calculateDamage (attacker, Play.EndPoint (1), 25)).ToArray ();
		// Two damage levels raise 25 to 30, and two crit-power levels make a crit 90, three times
		// the raised damage rather than the base.
		Assert.All (hits, hit => Assert.Equal (hit.isCrit ? 90 : 30, hit.damage));
		Assert.Contains (hits, hit => hit.isCrit);
		Assert.Contains (hits, hit => !hit.isCrit);
		Assert.All (hits, hit => Assert.True (hit.HitIsFromPlayer));
	}

	[Fact]
	public void OwnTeamsBulletsBounceAndShieldsBlockHits ()
	{
		Play.Started ();
		Play.Player.transform.position = new Vector3 (200, 0, 0);
		// The team 0 tank sits 8 units ahead, so the player's round reaches it within 0.7 s and
		// must leave its health full.
		TankUnit friend = Play.Spawn (0, new Vector3 (200, 0, 8));
		int full = friend.Health;
		Play.Player.Cannon.GetComponent<Cannon> ().fire ();
		Play.Run (0.7f);
		Assert.Equal (full, friend.Health);

		TankUnit enemy = Play.Spawn (1, new Vector3 (300, 0, 0));
		// With the shield on, a 50 hit leaves health unchanged and shows the "Shield effect"
		// child.
		enemy.activateShield ();
		int health = enemy.Health;
		Play.Hit (Play.Player, enemy, 50);
		Assert.Equal (health, enemy.Health);
		Assert.True (enemy.transform.Find ("Shield effect").gameObject.activeSelf);
		// Waits the shield skill's own duration plus 0.1 s, so the next hit lands after the shield
		// has ended.
		Play.Run (enemy.Skills.getShieldDurationSkill ().getDuration () + 0.1f);
		Play.Hit (Play.Player, enemy, 50);
		Assert.True (enemy.Health < health);
	}

	[Fact]
	public void TanksRefillHealthOutOfCombat ()
	{
		Play.Started ();
		Play.Player.transform.position = new Vector3 (200, 0, 0);
		// The enemy end point deals 30 damage to start the refill wait.
		Play.Hit (Play.EndPoint (1), Play.Player, 30);
		Assert.True (Play.Player.Health < 100);
		// After 3 s health is still below 100; after 7.5 s in all it must be back at exactly 100.
		Engine.Run (3, true);
		Assert.True (Play.Player.Health < 100);
		Engine.Run (4.5f, true);
		Assert.Equal (100, Play.Player.Health);
	}
}
