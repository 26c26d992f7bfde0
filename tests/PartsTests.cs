/*
 * Checks small components on their own: floating damage texts from a buffer, bullet trails and the
 * LifeBar images.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
	[Fact]
	public void FloatingTextsRiseThenHide ()
	{
		Play.Started ();
		// Shows 42 at the player; the first child of the damage text buffer is expected to carry
		// it.
		DamageTextController.Instance.showDamage (Play.Player.transform, 42, Gameplay.Instance.DAMAGE_COLOR_REGULAR, 1);
		Transform text = GameObject.Find ("/Buffers/DamageTextBuffer").transform.GetChild (0);
		Assert.True (text.gameObject.activeSelf);
		Assert.Equal ("42", text.GetComponent<Text> ().text);
		float y = text.position.y;
		// The text rises more than 100 units in 4 s and is hidden by 20.1 s.
		Play.Run (4);
		Assert.True (text.position.y > y + 100);
		Play.Run (16.1f);
		Assert.False (text.gameObject.activeSelf);
	}

	[Fact]
	public void TrailsResetWhenEnabled ()
	{
		Play.Match ();
		Play.Player.Cannon.GetComponent<Cannon> ().fire ();
		TrailRenderer trail = null;
		foreach (var entry in Engine.SceneObjects ()) {
			// Keeps the last TrailRenderer found in the scene after firing.
			trail = entry.Value.GetComponent<TrailRenderer> () ?? trail;
		}
		// Trail time is -1 right after the shot and 1 one frame later.
		Assert.Equal (-1, trail.time);
		Play.Frame ();
		Assert.Equal (1, trail.time);
	}

	[Fact]
	public void HideLifeHidesTheSpareLifeImages ()
	{
		Play.Menu ();
		LifeBar bar = new GameObject ("Lives").AddComponent<LifeBar> ();
		bar.lifeImages = new Image[5];
		for (int i = 0; i < 5; i++) {
			bar.lifeImages [i] = new GameObject ("Life " + i).AddComponent<Image> ();
		}
		// HideLife(2) turns off the images from index 2 on and leaves the lower ones on.
		bar.HideLife (2);
		Assert.True (bar.lifeImages [1].enabled);
		Assert.False (bar.lifeImages [2].enabled);
		Assert.False (bar.lifeImages [4].enabled);
	}
}
