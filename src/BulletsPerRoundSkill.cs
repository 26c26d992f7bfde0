/*
 * Skill that turns its level into the number of bullets a unit fires each round.
 */
using System;
using UnityEngine;

public class BulletsPerRoundSkill: Skill
{
	private const float BASE_MOVE_SPEED = 180;
	private int skillLevel;
	private int maximumSkillLevel= 9;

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

	public int getNumberOfBulletsPerRound(){
		// One extra bullet per three levels: levels 0-2 give 1, levels 3-5 give 2, and the maximum
		// level 9 gives 4.
		return 1 + (int) Math.Floor ( SkillLevel / 3f);
	}
}
