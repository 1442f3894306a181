// Stand-in for the Unity engine's uGUI (UnityEngine.UI) and event system (UnityEngine.EventSystems):
// the Graphic, Image and Text components and the handler interfaces the game's scripts use.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
	public class Image : Graphic { public Sprite sprite; }
	public class Text : Graphic { public string text = ""; }
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public class PointerEventData { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
}
