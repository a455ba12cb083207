// Stand-in for the Unity engine (not the engine itself): input that the host sets for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		C, Escape, N
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool[] buttons = new bool[3];
		static Touch[] touchList = new Touch[0];
		public static Vector3 mousePosition;

		/// <summary>The key is down during the next frame.</summary>
		public static void PressKey(KeyCode key) { keys.Add(key); }

		/// <summary>The mouse is at this screen point (origin bottom left) and the button goes down during the next frame.</summary>
		public static void Click(Vector3 position, int button)
		{
			mousePosition = position;
			buttons[button] = true;
		}

		public static void SetTouches(params Touch[] touches) { touchList = touches; }

		internal static void EndFrame()
		{
			keys.Clear();
			buttons = new bool[3];
			touchList = new Touch[0];
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return buttons[button]; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return touchList; } }
	}
}
