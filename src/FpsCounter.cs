using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the FPS text: counts the frames and about once a second of unscaled time writes the frame rate,
/// for example "FPS: 50". Unscaled, so a paused match still shows it.
/// </summary>
public class FpsCounter : MonoBehaviour {
	private Text fpsText;
	private int frames;
	private float elapsed;

	private void Awake(){
		fpsText = gameObject.GetComponent<Text> ();
	}

	private void Update(){
		frames++;
		elapsed += Time.unscaledDeltaTime;
		if (elapsed >= 1) {
			fpsText.text = "FPS: " + (int)(frames / elapsed + 0.5f);
			frames = 0;
			elapsed = 0;
		}
	}
}
