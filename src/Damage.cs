using UnityEngine;

/// <summary>
/// One hit, as DamageCalculator makes it and Unit.AddDamage takes it.
/// </summary>
public class Damage
{
	public int damage;
	public bool isCrit;
	public Unit attackingUnit;
	public Unit defendingUnit;

	public bool HitIsFromPlayer {
		get { return attackingUnit.isPlayer; }
	}
}
