/*
 * Animates a UI element each time it is enabled: it grows toward a fixed scale at once, starts
 * rising three seconds later and deactivates itself after twenty seconds. Both motions use Lerp
 * with a fraction from elapsed time, so they run at a constant rate.
 */
using UnityEngine;

public class MoveGameObjectUp : MonoBehaviour {
	public const float DISAPEAR_AFTER=20;
	public const float START_MOVING_AFTER=3;

	private float speed= 300;
	private float scaleSpeed= 4f;
	private float zoomToScaleOf= 1.7f;

	private Vector3 startMarkerPosition;
	private Vector3 endMarkerPosition;
	private Vector3 startScale;
	private Vector3 endScale;

	private float startTime;
	private float movingStartTime;

	private float journeyLength;
	private float scaleJourneyLength;

	private float distCovered;
	private float scaleDistCovered;

	private float fracJourney;

	private RectTransform rectTransform;


	public void Awake(){
		rectTransform= gameObject.GetComponent<RectTransform> ();
	}

	/// <summary>
	/// The target is 4800 units straight up, so the rise distance is always 4800.
	/// </summary>
	public void ActivatePositionDetails(){
		startMarkerPosition = rectTransform.position;
		endMarkerPosition.x= rectTransform.position.x;
		endMarkerPosition.y= rectTransform.position.y+4800;
		endMarkerPosition.z= rectTransform.position.z;
		journeyLength = Vector3.Distance (startMarkerPosition, endMarkerPosition);

		startScale= rectTransform.localScale;
		// X and y grow to 1.7 while z keeps its current value.
		endScale.x= zoomToScaleOf;
		endScale.y= zoomToScaleOf;
		endScale.z= rectTransform.localScale.z;
		scaleJourneyLength= Vector3.Distance (startScale, endScale);
	}

	public void Activate() {
		ActivatePositionDetails ();
		startTime = Time.time;
		movingStartTime = Time.time + START_MOVING_AFTER;
	}

	void Update(){
		// Movement waits START_MOVING_AFTER seconds, and the element is hidden once DISAPEAR_AFTER
		// seconds have passed.
		if (Time.time > startTime + START_MOVING_AFTER) {
			if (Time.time > startTime + DISAPEAR_AFTER) {
				gameObject.SetActive(false);
			}
			// At 300 units per second, the 4800-unit rise ends 16 seconds after moving begins, or
			// 19 seconds after activation.
			distCovered = (Time.time - movingStartTime) * speed;
			fracJourney = distCovered / journeyLength;
			rectTransform.position = Vector3.Lerp (startMarkerPosition, endMarkerPosition, fracJourney);
		}
		scaleDistCovered = (Time.time - startTime) * scaleSpeed;
		fracJourney = scaleDistCovered / scaleJourneyLength;
		// Lerp clamps the fraction to 1. From a scale of 1 the distance is about 0.99, so at speed
		// 4 the growth ends in about a quarter second.
		rectTransform.localScale = Vector3.Lerp (startScale, endScale, fracJourney);
	}

	/// <summary>
	/// Re-enabling the object restarts both animations from its current position and scale.
	/// </summary>
	void OnEnable(){
		Activate ();
	}
}
