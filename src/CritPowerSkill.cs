/*
 * Skill that turns its level into the critical hit damage multiplier.
 */
using UnityEngine;

public class CritPowerSkill: Skill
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

	public float getCritPowerFromSkill(){
		// Half a point per level on top of the base 2.0: level 4 gives 2.0 + 2.0 = 4.0.
		return Gameplay.BASE_CRIT_MULTIPLYER + (SkillLevel * 0.5f);
	}
}
