// Stands in for Unity's Input on a phone: touches, mouse button 0 following finger 0, and keys; the host feeds it through TouchDown/TouchMove/TouchUp/PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Canceled is never produced here, and a touch reaches Ended only through TouchUp; Unity
	/// reports Canceled when the system stops tracking a touch.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		Space = 32,
		A = 97,
		Escape = 27,
		Home = 278,
		Menu = 319,
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		class Finger
		{
			public int id;
			public Vector2 pos;
			public Vector2 last;
			public bool fresh = true;
			public bool up;
			public TouchPhase phase;
		}

		static List<Finger> fingers = new List<Finger>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];
		static Vector3 mouse;

		// Driver side (host and tests). Positions are screen pixels, origin bottom left.
		public static void TouchDown(int fingerId, Vector2 screenPos)
		{
			Finger f = new Finger();
			f.id = fingerId;
			f.pos = screenPos;
			f.last = screenPos;
			fingers.RemoveAll(o => o.id == fingerId);
			fingers.Add(f);
		}

		public static void TouchMove(int fingerId, Vector2 screenPos)
		{
			foreach (Finger f in fingers)
			{
				if (f.id == fingerId) f.pos = screenPos;
			}
		}

		public static void TouchUp(int fingerId)
		{
			foreach (Finger f in fingers)
			{
				if (f.id == fingerId) f.up = true;
			}
		}

		// GetKeyDown and GetKey are true during the next frame only.
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		internal static void Clear()
		{
			fingers.Clear();
			pressed.Clear();
			down.Clear();
			current = new Touch[0];
			mouse = Vector3.zero;
		}

		internal static void BeginFrame()
		{
			fingers.RemoveAll(f => f.phase == TouchPhase.Ended && !f.fresh);
			List<Touch> list = new List<Touch>();
			foreach (Finger f in fingers)
			{
				if (f.fresh) f.phase = TouchPhase.Began;
				else if (f.up) f.phase = TouchPhase.Ended;
				else if (f.pos != f.last) f.phase = TouchPhase.Moved;
				else f.phase = TouchPhase.Stationary;
				Touch t = new Touch();
				t.fingerId = f.id;
				t.position = f.pos;
				t.deltaPosition = f.fresh ? Vector2.zero : f.pos - f.last;
				t.phase = f.phase;
				list.Add(t);
				f.fresh = false;
				f.last = f.pos;
				if (f.id == 0) mouse = new Vector3(f.pos.x, f.pos.y, 0);
			}
			current = list.ToArray();
			down = pressed;
			pressed = new HashSet<KeyCode>();
		}

		internal static void EndFrame() { down.Clear(); }

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }

		public static int touchCount { get { return current.Length; } }


		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetMouseButtonDown(int button) { return MousePhase(button) == TouchPhase.Began; }

		public static bool GetMouseButton(int button)
		{
			TouchPhase? p = MousePhase(button);
			return p != null && p != TouchPhase.Ended;
		}

		public static bool GetMouseButtonUp(int button) { return MousePhase(button) == TouchPhase.Ended; }

		static TouchPhase? MousePhase(int button)
		{
			if (button != 0) return null;
			foreach (Touch t in current)
			{
				if (t.fingerId == 0) return t.phase;
			}
			return null;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		/// <summary>
		/// This reads the same one-frame set as GetKeyDown, so a held key looks like a single
		/// press. In Unity, GetKey stays true for every frame the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
	}
}
