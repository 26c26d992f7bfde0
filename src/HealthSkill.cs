/*
 * Skill that computes a unit's full health from its level, scaled up for turrets and end points.
 */
using UnityEngine;

public class HealthSkill: Skill
{
	private int fullHealthValue;
	private int skillLevel;
	private int maximumSkillLevel= 10;

	public override int SkillLevel {
		get {return skillLevel;}
		set { skillLevel = value;
			if (skills.Unit.isPlayer) {
				PlayerSkillsUIController.Instance.refreshDisplays();
			}
		}
	}
	public override int MaximumSkillLevel {
		get {return maximumSkillLevel;}
		set { maximumSkillLevel = value; }
	}

	public int getFullHealthValue(){
		// Ten health per level on the base 100: level 3 gives 130, or 650 for a turret or an end
		// point.
		fullHealthValue = Gameplay.BASE_UNIT_HEALTH + (10 * SkillLevel);
		if (skills.Unit.isTurret) {
			fullHealthValue = fullHealthValue * Gameplay.TURRETS_HEALTH_MULTIPLIER;
		} else if (skills.Unit.isEndPoint) {
			fullHealthValue = fullHealthValue * Gameplay.END_POINT_HEALTH_MULTIPLIER;
		}
		return fullHealthValue;
	}
}
