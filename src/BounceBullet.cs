using UnityEngine;

/// <summary>
/// The tanks' bullet: it bounces off whatever is not an enemy unit.
/// </summary>
public class BounceBullet : BaseBullet
{
	protected override void hitSomethingElse (Collision collision)
	{
		Rigidbody body = GetComponent<Rigidbody> ();
		body.velocity = Vector3.Reflect (body.velocity, collision.contacts [0].normal);
	}
}
