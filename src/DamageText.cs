using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pooled floating text; MoveGameObjectUp beside it animates and hides it.
/// </summary>
public class DamageText : MonoBehaviour
{
	private Text text;

	private Text Text {
		get {
			if (text == null) {
				text = gameObject.GetComponent<Text> ();
			}
			return text;
		}
	}

	public void setDamage (string damage)
	{
		Text.text = damage;
	}

	public void setColor (Color color)
	{
		Text.color = color;
	}

	public void setScale (float scale)
	{
		transform.localScale = new Vector3 (scale, scale, 1);
	}

	public void activate ()
	{
		gameObject.SetActive (true);
	}

	public bool isAvailable ()
	{
		return !gameObject.activeSelf;
	}
}
