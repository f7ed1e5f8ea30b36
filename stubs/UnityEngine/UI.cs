// Stand-in for the Unity engine: the UI components (UnityEngine.UI).
namespace UnityEngine.UI
{
	public class Graphic : Component
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class ScrollRect : Component
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		public MovementType movementType = MovementType.Elastic;
	}
}
