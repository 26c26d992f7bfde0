// Stand-in for the engine's UI (UnityEngine.UI.Text, Image, InputField, Toggle): the renderer is not rebuilt;
// each holds the values that the scripts read and write, and the example prints them.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = new Color (1, 1, 1, 1);
	}

	public class Image : MonoBehaviour
	{
		public Color color = new Color (1, 1, 1, 1);
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}
}
