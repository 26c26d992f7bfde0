using UnityEngine;

/// <summary>
/// Fires rounds of BulletsPerRoundSkill bullets from the "Barrel" child, with a small cooldown
/// between bullets and a reload after each round.
/// </summary>
public class Cannon : MonoBehaviour
{
	public bool isReloading;
	public bool isInSmallCooldown;
	public BaseBullet bulletPrefab;
	private int bulletsFiredThisRound;

	public void fire ()
	{
		if (isReloading || isInSmallCooldown) {
			return;
		}
		Unit unit = GetComponentInParent<Unit> ();
		BaseBullet bullet = (BaseBullet)Instantiate (bulletPrefab, transform.Find ("Barrel").position, transform.rotation);
		bullet.launch (unit, transform.forward);
		unit.updateLastTimeItFired ();
		bulletsFiredThisRound++;
		if (bulletsFiredThisRound >= unit.Skills.getBulletsPerRoundSkill ().getNumberOfBulletsPerRound ()) {
			bulletsFiredThisRound = 0;
			isReloading = true;
			Invoke ("reload", Gameplay.RELOAD_TIME);
		} else {
			isInSmallCooldown = true;
			Invoke ("endSmallCooldown", Gameplay.SMALL_COOLDOWN_TIME);
		}
	}

	void reload ()
	{
		isReloading = false;
	}

	void endSmallCooldown ()
	{
		isInSmallCooldown = false;
	}
}
