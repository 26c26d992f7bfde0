/*
 * Skill that raises bullet damage by 10% of the base per level, rounding up and doubling the
 * result for turrets.
 */
using UnityEngine;

public class DamageIncreaseSkill: Skill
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

	// bullet damage
	public int increaseDamage(int baseDamage){
		// Dividing by 10f keeps the fraction; base 25 at level 3 gives 7.5 + 25 = 32.5.
		result = (skillLevel/10f) * baseDamage + baseDamage;
		// Rounding up turns 32.5 into 33, or 66 for a turret.
		intResult= (int) System.Math.Ceiling(result);
		if (skills.Unit.isTurret) {
			intResult *= 2;
		}
		return intResult;
	}
}
