// Stand-in for the ad of the "admob ad" scene, an ad service that is not rebuilt: it shows no ad, says so and
// loads the menu.
using UnityEngine;

public class AdmobAd : MonoBehaviour
{
	void Start ()
	{
		Debug.Log ("Ad stand-in: no ad is shown; back to the menu.");
		Application.LoadLevel ("menu");
	}
}
