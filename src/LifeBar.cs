/*
 * Hides life icons from the last one down to index restLifes; a negative count hides none.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeBar : MonoBehaviour
{
	public Image[] lifeImages;
	
	public void HideLife (int restLifes)
	{
		if (restLifes < 0) {
			return;
		}
		for (int i = lifeImages.Length-1; i >= restLifes; i--) {
			if (lifeImages[i] != null) {
				lifeImages[i].enabled = false;
			}
		}
	}
}
