/*
 * Each time the object is enabled, sets the trail's time to -1 until the frame ends, then restores
 * the value saved in Awake, so earlier trail points are dropped.
 */
using UnityEngine;
using System.Collections;

public class TrailRendererHelper : MonoBehaviour
{
	protected TrailRenderer mTrail;
	protected float mTime;

	void Awake()
	{
		mTrail = gameObject.GetComponent<TrailRenderer>();
		if(null == mTrail) return;
		mTime = mTrail.time;
	}

	void OnEnable()
	{
		if(null == mTrail) return;
		StartCoroutine(ResetTrails());
	}

	private IEnumerator ResetTrails()
	{
		mTrail.time = -1;
		yield return new WaitForEndOfFrame();
		mTrail.time = mTime;
	}
}
