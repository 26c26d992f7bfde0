/*
 * Skill whose level adds a flat amount to a unit's critical hit chance.
 */
using UnityEngine;

public class CritChanceSkill: Skill
{
	private int skillLevel;
	private float result;
	private int intResult;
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

	public int getAditionalCritChanceFromSkill(){
		// Eight points per level, so the maximum level 10 adds 80.
		return SkillLevel * 8;
	}
}
