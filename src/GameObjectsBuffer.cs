using UnityEngine;
using System.Collections;

/// <summary>
/// A pool made of the children of the object that holds the buffer; each subclass is its own
/// singleton.
/// </summary>
public class GameObjectsBuffer<T> : MonoBehaviour where T : GameObjectsBuffer<T>
{
	private static T instance;

	public static T Instance {
		get {
			return instance;
		}
	}

	void Awake ()
	{
		if (instance == null) {
			instance = (T)this;
		}
	}

	/// <summary>
	/// Shows a free child at the position and hides it again after the seconds; nothing when every
	/// child is in use.
	/// </summary>
	public void positionAndActivateAndReturnToBufferAfterXSeconds (Vector3 position, float seconds)
	{
		foreach (Transform child in transform) {
			if (!child.gameObject.activeSelf) {
				child.position = position;
				child.gameObject.SetActive (true);
				StartCoroutine (returnToBufferAfterXSeconds (child.gameObject, seconds));
				return;
			}
		}
	}

	private IEnumerator returnToBufferAfterXSeconds (GameObject bufferedObject, float seconds)
	{
		yield return new WaitForSeconds (seconds);
		bufferedObject.SetActive (false);
	}
}
