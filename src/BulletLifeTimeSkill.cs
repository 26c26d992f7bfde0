/*
 * Skill whose level lengthens a unit's bullet lifetime, while the same unit's bullet speed skill
 * level shortens it.
 */
using UnityEngine;

public class BulletLifeTimeSkill: Skill
{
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

	public float getLifeTime(){
		// Example: lifetime level 5 and speed level 10 give 0.9 + 0.5 - 0.77 ≈ 0.63.
		return Gameplay.DEFAULT_BULLET_LIFETIME +( SkillLevel/10f)- skills.getBulletSpeedSkill().SkillLevel/13f;
	}
}
