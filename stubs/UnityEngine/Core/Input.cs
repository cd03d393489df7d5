// Stand-in for UnityEngine.Input with Touch, TouchPhase, KeyCode, DeviceOrientation: the Player sets StandIn.InputState,
// and each frame's start takes a snapshot of it, so Down/Up hold for exactly the frame the state changed in.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly bool[] s_Mouse = new bool[3], s_MousePrev = new bool[3];
		static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysPrev = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];

		internal static void NewFrame()
		{
			for (int i = 0; i < 3; i++) { s_MousePrev[i] = s_Mouse[i]; s_Mouse[i] = InputState.MouseButtons[i]; }
			s_KeysPrev = s_Keys;
			s_Keys = new HashSet<KeyCode>(InputState.Keys);
			s_Touches = InputState.Touches.ToArray();
		}

		internal static void Reset()
		{
			for (int i = 0; i < 3; i++) s_Mouse[i] = s_MousePrev[i] = InputState.MouseButtons[i] = false;
			s_Keys.Clear(); s_KeysPrev.Clear(); InputState.Keys.Clear(); InputState.Touches.Clear();
			s_Touches = new Touch[0];
		}

		public static Vector3 mousePosition { get { return InputState.MousePosition; } }
		public static bool GetMouseButton(int button) { return s_Mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return s_Mouse[button] && !s_MousePrev[button]; }
		public static bool GetMouseButtonUp(int button) { return !s_Mouse[button] && s_MousePrev[button]; }

		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_KeysPrev.Contains(key); }

		/// <summary>The one virtual button the code names, "Fire1": left mouse button or left control.</summary>
		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && (s_Mouse[0] || GetKey(KeyCode.LeftControl)); }
		/// <summary>
		/// As with GetButton, any name but "Fire1" gives false in this stub; Unity throws an
		/// ArgumentException for a button not set up in the Input Manager.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && (GetMouseButtonDown(0) || GetKeyDown(KeyCode.LeftControl)); }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		public static DeviceOrientation deviceOrientation { get { return InputState.DeviceOrientation; } }
	}
}

namespace UnityEngine.StandIn
{
	/// <summary>What the Player's devices hold now; Input reads a snapshot of it at each frame's start.</summary>
	public static class InputState
	{
		public static Vector3 MousePosition;
		public static readonly bool[] MouseButtons = new bool[3];
		public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		public static readonly List<Touch> Touches = new List<Touch>();
		public static DeviceOrientation DeviceOrientation = DeviceOrientation.LandscapeLeft;
	}
}
