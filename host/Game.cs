// The host's command interpreter: registers the scenes, loads Title and runs a player's commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Commands share the held-finger list across calls: touch replaces it, drag moves its entries
	/// in place and release lifts and empties it, so a drag only has fingers to move after a touch.
	/// </summary>
	public class Game
	{
		/// <summary>
		/// Returned, with a newline, for any unknown command and for any known command given the
		/// wrong number of arguments.
		/// </summary>
		public const string Usage = "commands: wait S | press OBJECT METHOD [ARG] | touch X Y [X2 Y2] | drag DX DY [DX2 DY2] S | release | key NAME | dialog yes|no | look | quit";

		/// <summary>
		/// Set only by the quit command; Program's read loop checks it before reading each next
		/// line.
		/// </summary>
		public bool Quitted;
		/// <summary>
		/// The index in this list is the finger id passed to Input.TouchDown, TouchMove and
		/// TouchUp.
		/// </summary>
		private readonly List<Vector2> fingers = new List<Vector2>();

		/// <summary>
		/// Every builder is registered before LoadLevel, since the load names "Title" and the other
		/// scenes are reached later by name.
		/// </summary>
		public void Start(string dataDir)
		{
			Engine.Reset(dataDir);
			Engine.RegisterScene("Title", TitleBuilder.Build);
			Engine.RegisterScene("StageSelect", StageSelectBuilder.Build);
			Engine.RegisterScene("Main", MainBuilder.Build);
			Engine.RegisterScene("Endless", EndlessBuilder.Build);
			Application.LoadLevel("Title");
		}

		public void End()
		{
			Engine.Quit();
		}

		// Runs one command line; prints and returns what the command itself prints.
		public string Run(string line)
		{
			string text;
			// Any exception becomes an "error:" reply instead of escaping, so one bad command does
			// not end Program's read loop.
			try
			{
				text = Do(line.Trim());
			}
			catch (Exception e)
			{
				// Exceptions raised inside a method called through reflection arrive wrapped, so
				// the inner one is reported.
				if (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
				text = "error: " + e + "\n";
			}
			Console.Write(text);
			return text;
		}

		private string Do(string line)
		{
			// Blank lines and lines starting with "#" are skipped without stepping a frame, so a
			// command file can hold comments.
			if (line.Length == 0 || line.StartsWith("#")) return "";
			// Run has trimmed the line and it is not empty here, so at least one word exists;
			// removing empty entries lets runs of spaces or tabs separate words.
			string[] a = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			switch (a[0])
			{
			case "wait":
				// Each bad argument count breaks out of the switch to the Usage reply.
				if (a.Length != 2) break;
				Engine.Run(Num(a[1]));
				return "";
			case "press":
				if (a.Length < 3) break;
				// Every word after the method is joined back with single spaces, so "press Obj Say
				// hello world" sends "hello world".
				return Press(a[1], a[2], a.Length > 3 ? string.Join(" ", a, 3, a.Length - 3) : null);
			case "touch":
				// One or two points: "touch 100 200 300 400" has five words, giving finger 0 at
				// (100,200) and finger 1 at (300,400).
				if (a.Length != 3 && a.Length != 5) break;
				fingers.Clear();
				for (int i = 1; i < a.Length; i += 2)
				{
					Vector2 p = new Vector2(Num(a[i]), Num(a[i + 1]));
					Input.TouchDown(fingers.Count, p);
					fingers.Add(p);
				}
				// One frame is stepped so scripts see the new touches.
				Engine.Step();
				return "";
			case "drag":
				if (a.Length != 4 && a.Length != 6) break;
				Drag(a);
				return "";
			case "release":
				// Every held finger is lifted, then up to 10 frames run, stopping early once Input
				// counts no touches, so the command always returns.
				for (int i = 0; i < fingers.Count; i++) Input.TouchUp(i);
				fingers.Clear();
				for (int n = 0; n < 10; n++)
				{
					Engine.Step();
					if (Input.touchCount == 0) break;
				}
				return "";
			case "key":
				if (a.Length != 2) break;
				KeyCode key;
				// Matching ignores case, so "key escape" finds KeyCode.Escape; an unknown name
				// gets an error reply and no frame.
				if (!Enum.TryParse(a[1], true, out key)) return "error: no key " + a[1] + "\n";
				Input.PressKey(key);
				Engine.Step();
				return "";
			case "dialog":
				if (a.Length != 2 || (a[1] != "yes" && a[1] != "no")) break;
				DialogManager.Answer(a[1] == "yes");
				return "";
			case "look":
				return Look();
			case "quit":
				Quitted = true;
				return "";
			}
			return Usage + "\n";
		}

		private static float Num(string s)
		{
			// The invariant culture makes "1.5" parse the same under any machine locale; text that
			// is not a number throws, and Run reports it.
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		private string Press(string name, string method, string arg)
		{
			// Only active objects can be found, so a message to a hidden panel's button gets the
			// error reply.
			GameObject go = FindActive(name);
			if (go == null) return "error: no active object " + name + "\n";
			int i;
			float f;
			// The argument is tried as int, then float, then string: "3" goes as int 3, "0.5" as
			// float, "abc" as text.
			if (arg == null) go.SendMessage(method);
			else if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) go.SendMessage(method, i);
			else if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) go.SendMessage(method, f);
			else go.SendMessage(method, arg);
			// One frame runs so the receiver's reaction takes effect before the next command.
			Engine.Step();
			return "";
		}

		// Moves the held fingers by the deltas, evenly, one move a frame over S seconds.
		private void Drag(string[] a)
		{
			// With six words the second finger uses the second delta; otherwise every finger uses
			// the first; with no held fingers the loop below only steps frames.
			Vector2[] delta = new Vector2[fingers.Count];
			for (int i = 0; i < delta.Length; i++)
			{
				int k = (a.Length == 6 && i == 1) ? 3 : 1;
				delta[i] = new Vector2(Num(a[k]), Num(a[k + 1]));
			}
			// Seconds times 60, rounded, at least 1: "drag 100 0 0.5" gives 30 frames of 100/30
			// each, and since n/frames reaches 1 the last frame lands exactly on start plus delta.
			int frames = Math.Max(1, (int)Math.Round(Num(a[a.Length - 1]) * 60f));
			// Positions are interpolated from this copy each frame rather than accumulated, so no
			// drift builds up.
			Vector2[] start = fingers.ToArray();
			for (int n = 1; n <= frames; n++)
			{
				for (int i = 0; i < fingers.Count; i++)
				{
					fingers[i] = start[i] + delta[i] * ((float)n / frames);
					Input.TouchMove(i, fingers[i]);
				}
				Engine.Step();
			}
		}

		// The active object of that name (or path) anywhere in the live hierarchy, first in creation order.
		public static GameObject FindActive(string name)
		{
			foreach (GameObject root in Engine.Roots)
			{
				GameObject go = Find(root.transform, name, "");
				if (go != null) return go;
			}
			return null;
		}

		private static GameObject Find(Transform t, string name, string parentPath)
		{
			// An inactive object prunes its whole subtree, so an active child under an inactive
			// parent is never found.
			if (!t.gameObject.activeInHierarchy) return null;
			string path = parentPath + t.name;
			// Matches either the bare name or the slash-joined path from the root, such as
			// "Parent/Child".
			if (t.name == name || path == name) return t.gameObject;
			foreach (Transform child in t)
			{
				GameObject go = Find(child, name, path + "/");
				if (go != null) return go;
			}
			return null;
		}

		// The screen stand-in: the scene and, for each active object that shows something, its path and what it shows.
		// World sprites and texts outside the view of every camera are left out.
		public string Look()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("scene: ").Append(Application.loadedLevelName).Append('\n');
			foreach (GameObject root in Engine.Roots) Look(root.transform, "", sb);
			return sb.ToString();
		}

		private static void Look(Transform t, string parentPath, StringBuilder sb)
		{
			// Inactive subtrees are skipped entirely, as in Find.
			if (!t.gameObject.activeInHierarchy) return;
			string path = parentPath + t.name;
			List<string> parts = new List<string>();
			NumberSpriteManager number = t.GetComponent<NumberSpriteManager>();
			if (number != null && OnScreen(t)) parts.Add("number " + number.mNumber);
			tk2dSprite sprite = t.GetComponent<tk2dSprite>();
			if (sprite != null && number == null && OnScreen(t)) parts.Add("sprite " + (sprite.spriteName ?? "-") + Alpha(sprite.color));
			TextMesh mesh = t.GetComponent<TextMesh>();
			// World texts are filtered by OnScreen, while UI Text, Image and RawImage are always
			// listed.
			if (mesh != null && OnScreen(t)) parts.Add("text \"" + Flat(mesh.text) + "\"" + Alpha(mesh.color));
			Text text = t.GetComponent<Text>();
			if (text != null) parts.Add("text \"" + Flat(text.text) + "\"" + Alpha(text.color));
			Image image = t.GetComponent<Image>();
			if (image != null)
			{
				string s = "image" + (image.sprite != null ? " " + image.sprite.name : "");
				// Fill is shown only when partial, as " fill 0.25".
				if (image.fillAmount < 1f) s += " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
				parts.Add(s + Alpha(image.color));
			}
			RawImage raw = t.GetComponent<RawImage>();
			if (raw != null) parts.Add("texture " + (raw.texture != null ? raw.texture.name : "-"));
			// An object showing nothing gets no line, but its children are still walked.
			if (parts.Count > 0) sb.Append(path).Append(": ").Append(string.Join("; ", parts)).Append('\n');
			if (number != null) return;
			foreach (Transform child in t) Look(child, path + "/", sb);
		}

		private static bool OnScreen(Transform t)
		{
			// Only the object's position point is tested, with one pixel of margin, against each
			// camera; with no cameras everything counts as on screen.
			Camera[] cams = Camera.allCameras;
			foreach (Camera cam in cams)
			{
				Vector3 s = cam.WorldToScreenPoint(t.position);
				if (s.x >= -1 && s.x <= Screen.width + 1 && s.y >= -1 && s.y <= Screen.height + 1) return true;
			}
			return cams.Length == 0;
		}

		private static string Alpha(Color c)
		{
			// Appended only below full opacity, as " alpha 0.50".
			return c.a < 1f ? " alpha " + c.a.ToString("0.00", CultureInfo.InvariantCulture) : "";
		}

		private static string Flat(string s)
		{
			// Newlines are escaped so each object stays on one output line; null text prints
			// empty.
			return s == null ? "" : s.Replace("\r", "").Replace("\n", "\\n");
		}
	}
}
