// Stand-in for the Unity engine: the UI components the game's scripts touch.
namespace UnityEngine.UI
{
	public class Button : MonoBehaviour {}

	public class Image : MonoBehaviour
	{
		public Color color { get; set; }
	}
}
