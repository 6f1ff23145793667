// Stand-in for the engine (Unity): the UI components the scripts set and read.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}

	public class Scrollbar : Behaviour
	{
		public float value;
	}
}

namespace UnityEngine.Advertisements
{
	// The game imports this namespace and uses nothing from it; a namespace needs one type to exist.
	public static class Advertisement { }
}
