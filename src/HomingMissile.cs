using UnityEngine;

/// <summary>
/// The turrets' bullet: each physics step it heads for its shooter's closest enemy.
/// </summary>
public class HomingMissile : BaseBullet
{
	void FixedUpdate ()
	{
		Unit target = shooter.getClosestEnemy ();
		if (target == null) {
			return;
		}
		Rigidbody body = GetComponent<Rigidbody> ();
		body.velocity = (target.transform.position - transform.position).normalized * body.velocity.magnitude;
	}
}
