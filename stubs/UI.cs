// Stand-in for Unity's UI components (UnityEngine.UI): they hold their values and do nothing more.
namespace UnityEngine.UI
{
	public sealed class RawImage : Behaviour
	{
		public Texture texture;
	}

	public sealed class Image : Behaviour
	{
		public Sprite sprite;
	}

	public sealed class Toggle : Behaviour
	{
		public bool isOn;
	}

	public sealed class Button : Behaviour
	{
		public bool interactable = true;
	}
}
