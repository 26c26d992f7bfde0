/*
 * Holds a static reference to the first MenuController to wake, exposed through Instance.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

	static MenuController instance;

	public static MenuController Instance {
		get {return instance;}
	}

	void Awake () {
		if (Instance == null) {
			instance = this;
		}
	}


}
