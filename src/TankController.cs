/*
 * Drives the player's tank only while Gameplay is playing and the unit is alive. Update reads the
 * axes, turns the body and cannon, keeps a target, fires and raises the shield. FixedUpdate turns
 * the direction Update stored into a velocity. Start caches the Cannon component that Update's
 * fire call needs.
 */
using UnityEngine;

/// <summary>
/// The player's tank: the axes drive it, it targets the closest enemy in range (Tab: the next one),
/// Space fires and LeftShift raises the shield.
/// </summary>
public class TankController : MonoBehaviour
{
	public Unit unit;
	public float bodyRotationSpeed = 360f;
	public float cannonRotationSpeed = 360f;
	private Unit target;
	private Vector3 driveDirection;
	private Cannon cannon;

	void Start ()
	{
		cannon = unit.Cannon.GetComponent<Cannon> ();
	}

	void Update ()
	{
		if (!Gameplay.Instance.isPlaying () || !unit.isAlive) {
			return;
		}
		driveDirection = new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical"));
		EnemyAI.RotateToDirection (unit.Body, driveDirection, bodyRotationSpeed);

		if (Input.GetKeyDown (KeyCode.Tab)) {
			// Tab moves to the closest enemy in range other than the current target.
			selectTarget (unit.getClosestEnemyWithExceptionAtLeastThisClose (target, Gameplay.MINIMUM_MAGNITUDE_DISTANCE_AT_WHITCH_TO_SELECT_A_TARGET));
		} else if (target == null || !target.isAlive || (target.transform.position - transform.position).sqrMagnitude >= Gameplay.MINIMUM_MAGNITUDE_DISTANCE_AT_WHITCH_TO_SELECT_A_TARGET) {
			selectTarget (unit.getClosestEnemyWithExceptionAtLeastThisClose (null, Gameplay.MINIMUM_MAGNITUDE_DISTANCE_AT_WHITCH_TO_SELECT_A_TARGET));
		}
		if (target != null) {
			EnemyAI.RotateToDirection (unit.Cannon, target.transform.position - unit.Cannon.position, cannonRotationSpeed);
		}
		if (Input.GetKey (KeyCode.Space)) {
			cannon.fire ();
		}
		if (Input.GetKeyDown (KeyCode.LeftShift)) {
			unit.activateShield ();
		}
	}

	void FixedUpdate ()
	{
		if (!Gameplay.Instance.isPlaying () || !unit.isAlive) {
			// Zeroing the velocity stops the tank at once when play stops or the unit dies,
			// instead of letting it coast.
			GetComponent<Rigidbody> ().velocity = Vector3.zero;
			return;
		}
		// The speed is scaled by Time.deltaTime, so a speed of 500 at a 0.02 s step sets a
		// velocity of 10 along an axis.
		GetComponent<Rigidbody> ().velocity = driveDirection * unit.Skills.getSpeedSkill ().getSpeed () * Time.deltaTime;
	}

	private void selectTarget (Unit newTarget)
	{
		// Clears the old target's Selected flag first, so at most one unit shows as selected.
		if (target != null) {
			target.Selected = false;
		}
		target = newTarget;
		if (target != null) {
			target.Selected = true;
		}
	}
}
