using UnityEngine;

/// <summary>
/// Base of the NPC tanks' and the turrets' AI: targets the closest visible enemy in range, turns the
/// cannon to it and fires.
/// </summary>
public class EnemyAI : MonoBehaviour
{
	public Unit Unit;
	public bool canFire = true;
	public Unit closestVisibleEnemy;
	public bool enemyIsVisible;
	public Vector3 dirToEnemy;
	public Vector3 bodyDirection;
	public float BodyRotationSpeed = 180f;
	public float cannonRotationSpeed = 360f;

	private Cannon cannon;

	public Transform Body {
		get {
			return Unit.Body;
		}
	}

	protected virtual void Start ()
	{
		cannon = Unit.Cannon.GetComponent<Cannon> ();
	}

	protected virtual void Update ()
	{
		if (!Gameplay.Instance.isPlaying () || !Unit.isAlive) {
			return;
		}
		closestVisibleEnemy = findClosestVisibleEnemy ();
		enemyIsVisible = closestVisibleEnemy != null;
		if (enemyIsVisible) {
			dirToEnemy = (closestVisibleEnemy.transform.position - Unit.Cannon.position).normalized;
			RotateToDirection (Unit.Cannon, dirToEnemy, cannonRotationSpeed);
			if (canFire) {
				cannon.fire ();
			}
		}
	}

	/// <summary>
	/// The closest enemy in range, when a ray from the cannon reaches it before any other collider.
	/// </summary>
	private Unit findClosestVisibleEnemy ()
	{
		Unit enemy = Unit.getClosestEnemyWithExceptionAtLeastThisClose (null, Gameplay.MINIMUM_MAGNITUDE_DISTANCE_AT_WHITCH_TO_SELECT_A_TARGET);
		if (enemy == null) {
			return null;
		}
		RaycastHit hit;
		Vector3 toEnemy = enemy.transform.position - Unit.Cannon.position;
		if (Physics.Raycast (Unit.Cannon.position, toEnemy, out hit, toEnemy.magnitude + 10) && hit.collider.GetComponentInParent<Unit> () == enemy) {
			return enemy;
		}
		return null;
	}

	/// <summary>
	/// The plain sum; the directions built from it stay unnormalised.
	/// </summary>
	protected Vector3 getSum (Vector3 first, Vector3 second)
	{
		return first + second;
	}

	/// <summary>
	/// Turns the transform about the vertical axis towards the direction, by at most
	/// degreesPerSecond this frame.
	/// </summary>
	public static void RotateToDirection (Transform transform, Vector3 direction, float degreesPerSecond)
	{
		direction.y = 0;
		if (direction == Vector3.zero) {
			return;
		}
		transform.rotation = Quaternion.RotateTowards (transform.rotation, Quaternion.LookRotation (direction), degreesPerSecond * Time.deltaTime);
	}
}
