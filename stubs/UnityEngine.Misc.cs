// Stands in for the rest of Unity's engine API that the game touches: Application, PlayerPrefs, Resources, Time, Screen, Debug, textures, materials, renderers, Camera, physics bodies and colliders, the Unity 4 cloth, audio, effects, GUI and the inspector attributes. Values are kept, not simulated.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using StbImageWriteSharp;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is always 640 by 1136 pixels, while Unity reports the real size of the display
		/// or window.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// All three levels print the same way, without the warning or error marking Unity gives
		/// them in its console.
		/// </summary>
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
		public static void LogException(Exception exception) { Console.WriteLine(exception); }
	}

	public enum SystemLanguage { English = 10, Japanese = 22 }

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }
		public static string dataPath { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// These are fixed answers: never the editor, always Android, always reachable over a local
		/// network. Unity reports the actual device and connection.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		// From LC_ALL, else LANG: "ja..." is Japanese, anything else English.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG");
				return lang != null && lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		/// <summary>
		/// This only prints the address; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }

		/// <summary>
		/// This only prints, and the process keeps running; Unity's Quit closes the player.
		/// </summary>
		public static void Quit() { Console.WriteLine("[Quit]"); }
	}

	// Kept in persistentDataPath/PlayerPrefs.txt: read at Engine.Reset, written on Save and Engine.Quit.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]);
				string v = Unescape(p[2]);
				if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else values[key] = v;
			}
		}

		public static void Save()
		{
			if (string.IsNullOrEmpty(Application.persistentDataPath)) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// The file under dataPath/Resources whose path without extension is path, as a TextAsset.
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Any type that is not TextAsset or a base of it gives null, and the file is always
			// read as text. Unity can also load textures, prefabs and other assets.
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			string full = Path.Combine(Application.dataPath, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(full)) continue;
				TextAsset t = new TextAsset();
				t.name = Path.GetFileName(full);
				t.text = File.ReadAllText(file);
				return t;
			}
			return null;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	// Keeps its pixels (bottom row first); ReadPixels leaves them blank; encodes real PNG/JPEG bytes.
	public class Texture2D : Texture
	{
		Color[] pixels;
		TextureFormat format;
		static Texture2D white;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color[width * height];
		}

		public static Texture2D whiteTexture
		{
			get
			{
				if (white == null)
				{
					white = new Texture2D(4, 4);
					for (int i = 0; i < white.pixels.Length; i++) white.pixels[i] = Color.white;
				}
				return white;
			}
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}



		public void ReadPixels(Rect source, int destX, int destY) { }

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			int n = format == TextureFormat.RGB24 ? 3 : 4;
			MemoryStream ms = new MemoryStream();
			new ImageWriter().WritePng(Bytes(n), width, height, n == 3 ? ColorComponents.RedGreenBlue : ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}

		public byte[] EncodeToJPG() { return EncodeToJPG(75); }

		public byte[] EncodeToJPG(int quality)
		{
			MemoryStream ms = new MemoryStream();
			new ImageWriter().WriteJpg(Bytes(3), width, height, ColorComponents.RedGreenBlue, ms, quality);
			return ms.ToArray();
		}

		// Image rows go top first.
		byte[] Bytes(int n)
		{
			byte[] b = new byte[width * height * n];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * n;
					b[i] = Byte(c.r);
					b[i + 1] = Byte(c.g);
					b[i + 2] = Byte(c.b);
					if (n == 4) b[i + 3] = Byte(c.a);
				}
			}
			return b;
		}

		static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>
		/// The pivot argument is dropped and the sprite has no pivot, unlike Unity's Sprite, which
		/// keeps it.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			return s;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		// A blank material (Unity's takes a shader, which the stand-in has none of).
		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool owned;

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; owned = false; }
		}

		// As in Unity, reading material gives this renderer its own copy of a shared material.
		public Material material
		{
			get
			{
				if (!owned && shared != null)
				{
					Material m = new Material(shared);
					m.name = shared.name + " (Instance)";
					shared = m;
					owned = true;
				}
				return shared;
			}
			set { shared = value; owned = false; }
		}
	}

	public class MeshRenderer : Renderer { }

	// One fixed projection: an orthographic camera maps 1 world unit to 1 pixel, a perspective one 0.01 unit to 1 pixel, around the camera's position.
	public class Camera : Behaviour
	{
		public bool orthographic;

		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.comps)
				{
					Camera cam = c as Camera;
					if (cam != null && !cam.destroyed && cam.en && cam.go.tag == "MainCamera" && cam.go.activeInHierarchy) return cam;
				}
				return null;
			}
		}

		// The enabled cameras on active objects.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Component c in Engine.comps)
				{
					Camera cam = c as Camera;
					if (cam != null && !cam.destroyed && cam.en && cam.go.activeInHierarchy) list.Add(cam);
				}
				return list.ToArray();
			}
		}

		float Unit { get { return orthographic ? 1f : 0.01f; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float z = orthographic ? p.z : c.z + p.z;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float z = orthographic ? p.z : p.z - c.z;
			return new Vector3((p.x - c.x) / Unit + Screen.width / 2f, (p.y - c.y) / Unit + Screen.height / 2f, z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p)
		{
			return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		}
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	// Keeps its values; forces move nothing.
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints;
		public bool isKinematic;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { }
		public void WakeUp() { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	// Never raised by the stand-in; a test may fill one and call a handler.
	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;
	}

	public static class Physics2D
	{
		// An active collider whose box, centred on its transform's position (plus offset, scaled), holds the point.
		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (Component c in Engine.comps)
			{
				BoxCollider2D b = c as BoxCollider2D;
				if (b == null || b.destroyed || !b.en || !b.go.activeInHierarchy) continue;
				Vector3 s = b.transform.lossyScale;
				Vector3 p = b.transform.position;
				float cx = p.x + b.offset.x * s.x;
				float cy = p.y + b.offset.y * s.y;
				// Rotation is ignored and the box stays aligned with the axes, whereas Unity turns
				// a BoxCollider2D with its transform.
				if (Math.Abs(point.x - cx) <= Math.Abs(b.size.x * s.x) / 2 && Math.Abs(point.y - cy) <= Math.Abs(b.size.y * s.y) / 2) return b;
			}
			return null;
		}
	}

	// Unity 4's cloth. vertices are its grid in world space; each frame they move by the mean move of the attached colliders.
	public class InteractiveCloth : Behaviour
	{
		public Vector3[] vertices = new Vector3[0];
		List<Collider> attached = new List<Collider>();
		List<Vector3> last = new List<Vector3>();

		/// <summary>
		/// pinned and twoWayInteraction are ignored, so attached vertices are neither pinned nor
		/// push back on the collider, as Unity's options would make them.
		/// </summary>
		public void AttachToCollider(Collider collider, bool pinned = false, bool twoWayInteraction = false)
		{
			attached.Add(collider);
			last.Add(collider.transform.position);
		}

		void LateUpdate()
		{
			Vector3 sum = Vector3.zero;
			int n = 0;
			for (int i = 0; i < attached.Count; i++)
			{
				if (attached[i] == null) continue;
				Vector3 p = attached[i].transform.position;
				sum += p - last[i];
				last[i] = p;
				n++;
			}
			if (n == 0) return;
			Vector3 move = sum / n;
			for (int i = 0; i < vertices.Length; i++) vertices[i] += move;
		}

		internal override void Cloned(Component original)
		{
			Vector3 offset = transform.position - original.transform.position;
			for (int i = 0; i < vertices.Length; i++) vertices[i] += offset;
		}
	}

	public class ClothRenderer : Renderer { }

	public class AudioClip : Object
	{
		public float length { get; private set; }

		// A silent clip.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.length = frequency > 0 ? (float)lengthSamples / frequency : 0;
			return c;
		}
	}

	// Plays nothing; keeps its clip, volume and whether it is playing.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		Dictionary<string, bool> triggers = new Dictionary<string, bool>();

		/// <summary>
		/// A set trigger stays true until ResetTrigger, whereas Unity clears it once a transition
		/// uses it.
		/// </summary>
		public void SetTrigger(string name) { triggers[name] = true; }
		public void ResetTrigger(string name) { triggers[name] = false; }

		// A trigger reads back as a bool, as in Unity.
		public bool GetBool(string name)
		{
			bool v;
			return triggers.TryGetValue(name, out v) && v;
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUILayout
	{
		public static void BeginVertical(string style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(string style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void Space(float pixels) { }
		/// <summary>
		/// This always returns false, so no click reaches game code; Unity returns true in the
		/// frame the button is clicked.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public sealed class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}

	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	public sealed class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class SelectionBase : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
