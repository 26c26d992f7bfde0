/*
 * Checks experience, levels and skill points: passive experience ticks, level texts and the bar,
 * multi-level gains, the skills menu and the points a match starts with. ShowsText looks for an
 * active child of a named buffer under /Buffers whose UI Text matches exactly. PlayerPrefs are
 * cleared first where the starting points or map level matter.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ExperienceTests
{
	/// <summary>
	/// Only active children count, so a text that was shown and hidden again does not match; every
	/// child is expected to carry a Text component.
	/// </summary>
	static bool ShowsText (string buffer, string text)
	{
		return GameObject.Find ("/Buffers/" + buffer).transform.Cast<Transform> ().Any (t => t.gameObject.activeSelf && t.GetComponent<UnityEngine.UI.Text> ().text == text);
	}

	[Fact]
	public void ExperienceTicksRaiseLevelsWithTheirTexts ()
	{
		Play.Started ();
		TankUnit player = Play.Player;
		player.transform.position = new Vector3 (200, 0, 0);
		Play.Run (20);
		// After 20 s both the player and team 1 hold 80 points, and "+80XP" is shown.
		Assert.Equal (80, player.entityExperience.ExperiencePoints);
		Assert.Equal (80, TeamsController.Instance.teams [1].teamExperience.ExperiencePoints);
		Assert.True (ShowsText ("XPTextBuffer", "+80XP"));
		Play.Run (40);
		// After 60 s in all the player is level 2, and the bar's scale of 20/240, about 0.083, is
		// checked to three decimals.
		Assert.Equal (2, player.entityExperience.Level);
		Assert.Equal ("Level: 2", Play.Text ("/UICanvas/IngamePanel/Level"));
		Assert.True (ShowsText ("GeneralTextBuffer", "+1 Level"));
		Assert.Equal (20f / 240, GameObject.Find ("/UICanvas/IngamePanel/ExperienceBar/Image").transform.localScale.x, 3);
		Play.NoScriptErrors ();
	}

	[Fact]
	public void OneLargeGainRaisesSeveralLevelsButTheExactRequirementDoesNot ()
	{
		Play.Match ();
		EntityExperience experience = Play.Player.entityExperience;
		// 1000 points at once climb to level 4 with 280 left over; 280 equals the next requirement
		// yet does not level up, so only going past it does.
		experience.addExperience (1000);
		Assert.Equal (4, experience.Level);
		Assert.Equal (280, experience.ExperiencePoints);
		Assert.Equal (280, experience.getExperienceRequiredForNextLevel ());
		Assert.Equal ("Level: 4", Play.Text ("/UICanvas/IngamePanel/Level"));
	}

	[Fact]
	public void SkillPointsRaiseSkillsFromTheSkillsMenu ()
	{
		PlayerPrefs.DeleteAll ();
		Play.Started ();
		Assert.False (Play.Shown ("/UICanvas/Skills/Skills menu"));
		Play.Press ("/UICanvas", "openSkillsMenu");
		Play.Frame ();
		string block = "/UICanvas/Skills/Skills menu/" + Skills.SPEED_SKILL;
		// Freshly cleared prefs give 23 points, and the speed skill tops out at level 10.
		Assert.Equal ("23", Play.Text ("/UICanvas/Skills/Skills menu/Lower Pannel/Skill points value"));
		Assert.Equal ("10", Play.Text (block + "/levelDisplay/Maximum Level"));
		Assert.Equal (40, ((RectTransform)GameObject.Find ("/UICanvas/Skills/bullets").transform).sizeDelta.x);

		Play.Press (block, "IncreaseSkillLevel");
		Assert.Equal ("1", Play.Text (block + "/levelDisplay/Level"));
		Assert.Equal ("22", Play.Text ("/UICanvas/Skills/Skills menu/Lower Pannel/Skill points value"));
		// One speed level brings speed to 635 and leaves 22 points.
		Assert.Equal (635, Play.Player.Skills.getSpeedSkill ().getSpeed ());

		// The add button stays while one point is left and goes with the last point spent.
		Play.Player.Skills.AvailableSkillPoints = 1;
		// The displays are refreshed by hand after the direct assignment, before the button's
		// visibility is read.
		PlayerSkillsUIController.Instance.refreshDisplays ();
		Assert.True (Play.Shown (block + "/IncreaseSkill"));
		Play.Press (block, "IncreaseSkillLevel");
		Assert.False (Play.Shown (block + "/IncreaseSkill"));
		// With no points left, other skills lose their add button too.
		Assert.False (Play.Shown ("/UICanvas/Skills/Skills menu/" + Skills.HEALTH_SKILL + "/IncreaseSkill"));
		Play.Press ("/UICanvas", "closeSkillsMenu");
		Assert.False (Play.Shown ("/UICanvas/Skills/Skills menu"));
		Play.NoScriptErrors ();
	}

	[Fact]
	public void PlayerPointsAreThreeALevelPlusTwentyOverTheMapLevel ()
	{
		PlayerPrefs.DeleteAll ();
		// A saved city map level of 3 gives 9 points at the start of the match.
		PlayerPrefs.SetInt ("MAP_CITY_level", 3);
		Play.Match ();
		Assert.Equal (3 + 6, Play.Player.Skills.AvailableSkillPoints);
	}

	[Fact]
	public void CombatSkillsReachTheBulletsAndTheDamage ()
	{
		Play.Match ();
		// timeScale 1 keeps the bullet lifetime timing below in real seconds of play.
		Time.timeScale = 1;
		Skills skills = Play.Player.Skills;
		skills.AvailableSkillPoints = 3;
		skills.getBulletSpeedSkill ().increaseSkillLevel ();
		// One level each of bullet speed, bullet lifetime and damage.
		skills.getBUlletLifeTimeSkill ().increaseSkillLevel ();
		skills.getIncreaseDamageSkill ().increaseSkillLevel ();
		Play.Player.Cannon.GetComponent<Cannon> ().fire ();
		BounceBullet bullet = Engine.SceneObjects ().Select (entry => entry.Value.GetComponent<BounceBullet> ()).Single (b => b != null);
		// Expected velocity magnitude is (1200 + 240) * 0.02 = 28.8, compared to three decimals.
		Assert.Equal ((1200 + 240) * 0.02f, bullet.GetComponent<Rigidbody> ().velocity.magnitude, 3);
		Play.Run (0.9f);
		// The bullet still exists after 0.9 s and is gone by 1.1 s; Unity's bool conversion of a
		// destroyed object gives false.
		Assert.True (bullet);
		Play.Run (0.2f);
		Assert.False (bullet);
		Damage damage = Gameplay.Instance.damageCalculator.calculateDamage (Play.Player, Play.EndPoint (1), 25);
		// One damage level turns base 25 into 28, and a crit doubles it to 56.
		Assert.Equal (damage.isCrit ? 56 : 28, damage.damage);
	}
}
