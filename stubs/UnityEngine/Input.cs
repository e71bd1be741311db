/*
 * Input of the engine stand-in. There is no device: the host hands in one frame's input with the
 * own member Input.SetFrameInput before a RunFrame, and RunFrame ends with Input.EndFrame, which
 * clears the one-frame parts (keys, Fire1, touches). The mouse position stays where it was set.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	// Unity's numbers for the keys the scripts and the host use.
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	public enum TouchPhase { Began = 0, Ended = 3 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool fire1;
		static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }

		// Input for the next frame only: keysDown count as pressed that frame and held that frame,
		// fire1Down as GetButtonDown("Fire1") and GetButton("Fire1"). mousePosition persists;
		// touches (may be null) give touchCount and GetTouch that frame.
		public static void SetFrameInput(KeyCode[] keysDown, bool fire1Down, Vector3 mousePosition, Touch[] touches)
		{
			keys.Clear();
			if (keysDown != null) keys.UnionWith(keysDown);
			fire1 = fire1Down;
			Input.mousePosition = mousePosition;
			Input.touches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
		}

		internal static void EndFrame()
		{
			keys.Clear();
			fire1 = false;
			touches = new Touch[0];
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		public static bool GetButton(string buttonName) { return fire1 && buttonName == "Fire1"; }
		public static bool GetButtonDown(string buttonName) { return fire1 && buttonName == "Fire1"; }

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index) { return touches[index]; }
	}
}
