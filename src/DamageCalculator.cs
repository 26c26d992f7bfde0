using UnityEngine;

public class DamageCalculator
{
	/// <summary>
	/// The base damage raised by the attacker's damage skill; a crit (CritChance out of 100)
	/// multiplies it by the attacker's CritMultiplier.
	/// </summary>
	public Damage calculateDamage (Unit attackingUnit, Unit defendingUnit, int baseDamage)
	{
		Damage damage = new Damage ();
		damage.attackingUnit = attackingUnit;
		damage.defendingUnit = defendingUnit;
		damage.damage = attackingUnit.Skills.getIncreaseDamageSkill ().increaseDamage (baseDamage);
		if (Random.Range (0, 100) < attackingUnit.CritChance) {
			damage.isCrit = true;
			damage.damage = (int)(damage.damage * attackingUnit.CritMultiplier);
		}
		return damage;
	}
}
