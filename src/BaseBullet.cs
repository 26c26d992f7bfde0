using UnityEngine;

/// <summary>
/// A bullet flies with its shooter's bullet speed and lifetime, damages a unit of another team and
/// is gone; anything else ends it too.
/// </summary>
public abstract class BaseBullet : MonoBehaviour
{
	public int baseDamage = 25;
	protected Unit shooter;

	public void launch (Unit shooter, Vector3 direction)
	{
		this.shooter = shooter;
		GetComponent<Rigidbody> ().velocity = direction * shooter.Skills.getBulletSpeedSkill ().getBulletSpeed (this) * Time.fixedDeltaTime;
		Destroy (gameObject, shooter.Skills.getBUlletLifeTimeSkill ().getLifeTime ());
	}

	void OnCollisionEnter (Collision collision)
	{
		Unit unit = collision.collider.GetComponentInParent<Unit> ();
		if (unit != null && (Gameplay.FRIENDLY_FIRE_DAMAGES_UNITS || !unit.isInSameTeam (shooter))) {
			unit.AddDamage (Gameplay.Instance.damageCalculator.calculateDamage (shooter, unit, baseDamage));
			Destroy (gameObject);
		} else {
			hitSomethingElse (collision);
		}
	}

	protected virtual void hitSomethingElse (Collision collision)
	{
		Destroy (gameObject);
	}
}
