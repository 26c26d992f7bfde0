using UnityEngine;
using System.Collections.Generic;

public class NpcPersonalitiesController : MonoBehaviour
{
	private static NpcPersonalitiesController instance;
	private string[] personalityNames = { "Viper", "Hammer", "Ghost", "Blaze", "Rook", "Nova" };
	private string[] skillNames = {
		Skills.DAMAGE_INCREASE_SKILL, Skills.CRIT_CHANCE_SKILL, Skills.CRIT_POWER_SKILL, Skills.SPEED_SKILL,
		Skills.HEALTH_SKILL, Skills.BULLET_LIFE_TIME_SKILL, Skills.BULLET_SPEED_SKILL,
		Skills.BULLETS_PER_ROUND_SKILL, Skills.SHIELD_DURATION_SKILL, Skills.SHIELD_COOLDOWN_SKILL
	};
	public List<NpcPersonality> availablePersonalities = new List<NpcPersonality> ();

	public static NpcPersonalitiesController Instance {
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

	/// <summary>
	/// One personality per name; its build is EXTRA_POINTS_FOR_PERSONALITIES points on random skills.
	/// </summary>
	public void initializePersonalities ()
	{
		foreach (string personalityName in personalityNames) {
			NpcPersonality personality = new NpcPersonality ();
			personality.name = personalityName;
			for (int i = 0; i < Gameplay.EXTRA_POINTS_FOR_PERSONALITIES; i++) {
				string skillName = skillNames [Random.Range (0, skillNames.Length)];
				int points;
				personality.skillPoints.TryGetValue (skillName, out points);
				personality.skillPoints [skillName] = points + 1;
			}
			availablePersonalities.Add (personality);
		}
	}

	/// <summary>
	/// Gives the tank a free personality, or the name "Drone" when none is free, and spends its
	/// extra points: a personality's build first, the rest on random skills that are not maxed out.
	/// Tanks of the player's team get fewer points.
	/// </summary>
	public void addPersonality (TankUnit tank)
	{
		tank.Skills.clearSkillsState ();
		bool isInPlayerTeam = tank.Team.isPlayerTeam;
		if (availablePersonalities.Count > 0) {
			tank.npcPersonality = availablePersonalities [Random.Range (0, availablePersonalities.Count)];
			availablePersonalities.Remove (tank.npcPersonality);
			tank.setName (tank.npcPersonality.name);
			tank.Skills.AvailableSkillPoints = isInPlayerTeam ? Gameplay.EXTRA_POINTS_FOR_PERSONALITIES_IN_PLAYER_TEAM : Gameplay.EXTRA_POINTS_FOR_PERSONALITIES;
			foreach (KeyValuePair<string, int> entry in tank.npcPersonality.skillPoints) {
				for (int i = 0; i < entry.Value; i++) {
					tank.Skills.skills [entry.Key].increaseSkillLevel ();
				}
			}
		} else {
			tank.setName ();
			tank.Skills.AvailableSkillPoints = isInPlayerTeam ? Gameplay.EXTRA_POINTS_FOR_NPCS_PLAYER_TEAM : Gameplay.EXTRA_POINTS_FOR_NPCS;
		}
		List<Skill> notMaxedOutSkills = tank.Skills.getNotMaxedOutSkills ();
		while (tank.Skills.AvailableSkillPoints > 0 && notMaxedOutSkills.Count > 0) {
			notMaxedOutSkills [Random.Range (0, notMaxedOutSkills.Count)].increaseSkillLevel ();
			notMaxedOutSkills = tank.Skills.getNotMaxedOutSkills ();
		}
	}

	public void makePersonalityAvailable (NpcPersonality personality)
	{
		availablePersonalities.Add (personality);
	}
}
