// Stand-in for the Unity engine (UnityEngine): animation with events, audio timing, colliders and triggers, renderers,
// cameras, blank textures with real PNG encoding, WWW downloads, and the application, screen, time, input and debug APIs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	/// <summary>Clips declared in the prefab (name, length, events); events are sent to the GameObject while the clip plays.</summary>
	public class Animation : Behaviour
	{
		class Clip { public string name; public float length; public List<string[]> events = new List<string[]>(); }
		readonly List<Clip> _clips = new List<Clip>();
		Clip _current;
		float _t;
		int _next;
		public bool playAutomatically;

		internal void AddClip(string spec)
		{
			string[] parts = spec.Split(new[] { ':' }, 3);
			Clip clip = new Clip { name = parts[0], length = float.Parse(parts[1], CultureInfo.InvariantCulture) };
			if (parts.Length > 2)
				foreach (string e in parts[2].Split(',')) clip.events.Add(e.Split(new[] { ':' }, 2));
			_clips.Add(clip);
		}

		internal void OnActivated() { if (playAutomatically) Play(); }

		public bool isPlaying { get { return _current != null; } }
		public bool IsPlaying(string name) { return _current != null && _current.name == name; }
		public bool Play() { return _clips.Count > 0 && Start(_clips[0]); }
		public bool Play(string name)
		{
			Clip c = _clips.FirstOrDefault(x => x.name == name);
			return c != null && Start(c);
		}
		bool Start(Clip c) { _current = c; _t = 0; _next = 0; return true; }
		public void Stop() { _current = null; }

		internal void Tick(float dt)
		{
			Clip c = _current;
			if (c == null) return;
			_t += dt;
			// A clip's events fire at even shares of its length, in the order declared, whatever
			// their own times are. For example, with length 1 and two events they fire at 0.5 and
			// 1. Unity fires each event at its own time.
			while (_current == c && _next < c.events.Count && c.length * (_next + 1) / c.events.Count <= _t + 1e-4f)
			{
				string[] e = c.events[_next++];
				gameObject.SendMessage(e[0], e.Length > 1 ? e[1] : null);
			}
			if (_current == c && _t >= c.length - 1e-4f) _current = null;
		}
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip lasts 0.5 s unless this field is set; in Unity the length comes from the
		/// audio data.
		/// </summary>
		public float length = 0.5f;
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>isPlaying stays true for the clip's length (or until Stop for a loop).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1, pitch = 1;
		float _end = -1;
		public bool isPlaying { get { return _end >= 0 && (loop || Engine.Time < _end); } }
		/// <summary>
		/// The end time ignores pitch; in Unity a higher pitch plays the clip faster, so it ends
		/// sooner.
		/// </summary>
		public void Play() { _end = Engine.Time + (clip == null ? 0 : clip.length); }
		public void Stop() { _end = -1; }
	}

	/// <summary>A box of the given size around the object's position; a trigger sends OnTriggerEnter when it starts to overlap another.</summary>
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public bool enabled = true;
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	internal static class Physics
	{
		static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
		internal static void Clear() { _touching.Clear(); }
		internal static void Step(List<GameObject> objects)
		{
			List<Collider> all = objects.Where(g => g.activeInHierarchy).SelectMany(g => g._components.OfType<Collider>()).Where(c => c.enabled && !c._destroyed).ToList();
			foreach (Collider trigger in all.Where(c => c.isTrigger))
				foreach (Collider other in all)
				{
					if (other == trigger) continue;
					bool now = Overlap(trigger.bounds, other.bounds);
					if (now && _touching.Add((trigger, other)))
					{
						// Only OnTriggerEnter is sent, and no Rigidbody is needed; Unity also
						// sends OnTriggerStay and OnTriggerExit, and needs a Rigidbody on one
						// side.
						trigger.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
						other.gameObject.SendMessage("OnTriggerEnter", trigger, SendMessageOptions.DontRequireReceiver);
					}
					else if (!now) _touching.Remove((trigger, other));
				}
		}
		/// <summary>
		/// Boxes overlap on x and y alone, and touching edges count; Unity tests the overlap in 3D.
		/// </summary>
		static bool Overlap(Bounds a, Bounds b) { return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y; }
	}

	public class Material
	{
		public Color color = Color.white;
		public Texture2D mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		/// <summary>
		/// A zero-size box at the object's position; in Unity the bounds enclose the rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	/// <summary>Orthographic, looking along +z from its position: orthographicSize is half the screen's height in world units.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 1;
		public static Camera main
		{
			// Also matches by name here; Unity's Camera.main looks only for the MainCamera tag.
			get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera" || c.name == "Main Camera"); }
		}
		public static Camera[] allCameras
		{
			get { return Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).ToArray(); }
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = (p - transform.position) / (2 * orthographicSize / Screen.height);
			return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, p.z - transform.position.z);
		}
	}

	public enum TextureFormat { RGB24, ARGB32, RGBA32 }

	/// <summary>A blank texture: ReadPixels leaves it blank, EncodeToPNG gives a real PNG of its pixels.</summary>
	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Leaves the texture unchanged; Unity copies pixels from the screen into it.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }

		public bool LoadImage(byte[] data)
		{
			// Only the PNG header is read, for width and height at bytes 16 and 20; Unity decodes
			// the pixels, and accepts JPG too.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = ReadInt(data, 16);
			height = ReadInt(data, 20);
			return true;
		}
		static int ReadInt(byte[] d, int o) { return d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]; }

		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteInt(ihdr, 0, width); WriteInt(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] d, int o, int v) { d[o] = (byte)(v >> 24); d[o + 1] = (byte)(v >> 16); d[o + 2] = (byte)(v >> 8); d[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteInt(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in head.Skip(4).Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] c = new byte[4];
			WriteInt(c, 0, (int)~crc);
			s.Write(c, 0, 4);
		}
	}

	/// <summary>Downloads file:// and loopback http:// addresses and hands Facebook's picture addresses to the Facebook stand-in (any
	/// other answers an error, nothing is sent); the result shows on a later frame.</summary>
	public class WWW
	{
		static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		bool _done;
		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return _done; } }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get { Texture2D t = new Texture2D(8, 8); if (bytes != null) t.LoadImage(bytes); return t; }
		}

		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://")) bytes = File.ReadAllBytes(url.Substring(7));
				else if (url.StartsWith("http://graph.facebook.com/")) bytes = FB.Picture(new Uri(url));
				else if (!Uri.IsWellFormedUriString(url, UriKind.Absolute) || !IsLoopback(new Uri(url).Host)) error = "No network to reach " + url;
				else
				{
					// The download blocks inside the constructor, and isDone turns true on the
					// next frame; Unity's WWW downloads in the background.
					HttpResponseMessage r = Http.GetAsync(url).GetAwaiter().GetResult();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
					else bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				}
			}
			catch (Exception e) { error = e.Message; bytes = null; }
			Engine.Later(() => _done = true);
		}
		/// <summary>
		/// The form is ignored and the address is fetched with GET; Unity's WWW posts the form's
		/// fields.
		/// </summary>
		public WWW(string url, WWWForm form) : this(url) { }

		/// <summary>This machine has no network but its own: only loopback addresses are fetched.</summary>
		static bool IsLoopback(string host)
		{
			System.Net.IPAddress ip;
			return host == "localhost" || (System.Net.IPAddress.TryParse(host.Trim('[', ']'), out ip) && System.Net.IPAddress.IsLoopback(ip));
		}
	}

	/// <summary>Keeps its fields in the order added: a text field's value, a binary field's bytes.</summary>
	public class WWWForm
	{
		internal readonly Dictionary<string, object> _fields = new Dictionary<string, object>();
		public void AddField(string field, string value) { _fields[field] = value; }
		public void AddBinaryData(string field, byte[] contents, string fileName, string mimeType = null) { _fields[field] = contents; }
	}

	public static class Application
	{
		static string _persistent = Path.Combine(Path.GetTempPath(), "game-save");
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(_persistent); return _persistent; }
			// Settable here; in Unity persistentDataPath is read-only.
			set { _persistent = value; }
		}
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
		/// <summary>
		/// Only logs the address; Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// Plain fields the host can set; in Unity Screen.width and Screen.height are read-only and
		/// report the real resolution.
		/// </summary>
		public static int width = 640;
		public static int height = 960;
	}

	public static class Time
	{
		/// <summary>
		/// Always one fixed step of 1/30 s; Unity's deltaTime is the real time of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.Step; } }
		public static float time { get { return Engine.Time; } }
	}


	public enum KeyCode { None, Escape }

	public static class Input
	{
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>(), _next = new HashSet<KeyCode>();
		/// <summary>Presses a key for the next frame (the host's back command).</summary>
		public static void Press(KeyCode key) { _next.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		internal static void EndFrame() { _down.Clear(); _down.UnionWith(_next); _next.Clear(); }
		internal static void Clear() { _down.Clear(); _next.Clear(); }
	}

	/// <summary>The on-screen keyboard: the host's type command fills the open one and closes it.</summary>
	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard _open;
		public string text;
		public bool active = true, done, wasCanceled;
		public static TouchScreenKeyboard Open(string text) { return _open = new TouchScreenKeyboard { text = text }; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { return Open(text); }
		public static bool visible { get { return _open != null && _open.active; } }
		public static bool Type(string text)
		{
			if (!visible) return false;
			TouchScreenKeyboard k = _open;
			k.text = text;
			// The text shows for a frame while the keyboard is open, then it closes.
			Engine.Later(() => Engine.Later(() => { k.done = true; k.active = false; }));
			return true;
		}
	}
	public enum TouchScreenKeyboardType { Default }

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
		public static void LogException(Exception e) { Engine.Report(e); }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
