/*
 * Marks itself as a turret named Turret and destroys its object on explosion.
 */
using UnityEngine;

public class TurretUnit : Unit {

	protected override void Awake () {
		base.Awake();
		isTurret = true;
		setName("Turret");
	}
	
	protected override void Explode () {
		base.Explode();
		Destroy(gameObject);
	}
}
