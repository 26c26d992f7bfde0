/*
 * Tallies damage per attacker for one unit and, at its death, splits a fixed kill reward by damage
 * share. With a reward of 100 and attackers dealing 30 and 70, they get 30 and 70. Shares truncate
 * to int, and attackers on the dead unit's team get nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitDamagers
{
	public Dictionary<Unit, int> gotDamageFrom = new Dictionary<Unit, int>();	
	public Unit unit;
	
	int totalDamage;
	int experience;
	
	public UnitDamagers ()
	{

	}
	
	public void resetUnitDamagers()
	{
		gotDamageFrom.Clear();
	}
	
	public void addDamage(Damage damage)
	{
		if (!gotDamageFrom.ContainsKey(damage.attackingUnit)) {
			gotDamageFrom.Add (damage.attackingUnit, 0);
		}
		
		gotDamageFrom[damage.attackingUnit]+= damage.damage;
	}
	
	

	public void giveXPToUnitsAndReset()
	{
		totalDamage = getTotalDamage();
		foreach (KeyValuePair<Unit, int> damager in gotDamageFrom) {
			if (unit.Team != damager.Key.Team) {
				experience = (int)((float)Gameplay.EXPERIENCE_FOR_KILLED_UNIT*damager.Value/totalDamage);
				damager.Key.entityExperience.addExperience(experience);
			}
		}
		resetUnitDamagers();
	}

	public int getTotalDamage()
	{
		totalDamage = 0;
		foreach (KeyValuePair<Unit, int> damager in gotDamageFrom) {
			totalDamage += damager.Value;
		}
		return totalDamage;
	}

}
