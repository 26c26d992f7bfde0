/*
 * Skill that computes a unit's bullet speed from the bullet's concrete type, this skill's level
 * and whether the unit is a turret.
 */
using UnityEngine;

public class BulletSpeedSkill : Skill {
	private int skillLevel;
	private int maximumSkillLevel= 10;
	private float bulletSpeed;
	private Vector3 bulletVelocity;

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

	public float getBulletSpeed(BaseBullet bullet){
		// The exact type is compared, so a subclass of either bullet type does not match.
		if (bullet.GetType () == typeof(HomingMissile)) {
			bulletSpeed= Gameplay.HOMMING_BULLET_DEFAULT_SPEED	;
		} else if (bullet.GetType () == typeof(BounceBullet)) {
			bulletSpeed= Gameplay.BOUNCE_BULLET_DEFAULT_SPEED	;
		}
		// Each level adds 20% of the base speed: base 1200 at level 5 gives 1200 + 240 * 5 = 2400.
		bulletSpeed= bulletSpeed + ((2 * bulletSpeed / 10)  * SkillLevel);
		if (skills.Unit.isTurret) {
			bulletSpeed *= 2;
		}
		return bulletSpeed;
	}
}
