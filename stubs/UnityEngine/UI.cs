// Stand-in for Unity's UI components (not Unity): they hold what the scripts set, and draw nothing.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}
}
