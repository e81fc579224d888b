// Stand-in for Unity's UI module: graphics hold their colour, sprite and text, and draw nothing.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		public void SetNativeSize()
		{
			rectTransform.sizeDelta = sprite.size;
		}
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}
}
