// Stand-in for UnityEngine.TouchScreenKeyboard: Open gives a keyboard holding the text; the Player (or a test) types into it and closes it with Done or Cancel.
namespace UnityEngine
{
	public sealed class TouchScreenKeyboard
	{
		TouchScreenKeyboard(string text, TouchScreenKeyboardType type) { this.text = text ?? string.Empty; this.type = type; active = true; }

		public static TouchScreenKeyboard current { get; private set; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default)
		{
			current = new TouchScreenKeyboard(text, keyboardType);
			return current;
		}

		public string text { get; set; }
		public TouchScreenKeyboardType type { get; private set; }
		public bool active { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }

		public void Done() { done = true; active = false; }
		public void Cancel() { wasCanceled = true; done = true; active = false; }
	}
}
