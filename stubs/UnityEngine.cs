// Stand-in for the Unity engine (UnityEngine): a plain host for running the game outside Unity.
// Only the types and members the game calls. Maths is real; Input, Time, Screen and Application hold
// state that the example host sets; Resources reads TextAsset bytes from files under
// Application.dataPath + "/Resources/"; textures and audio clips are blank placeholders; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized
		{
			get
			{
				Vector2 v = this;
				v.Normalize();
				return v;
			}
		}

		public void Normalize()
		{
			float m = magnitude;
			if (m > 1E-05f)
			{
				x /= m;
				y /= m;
			}
			else
			{
				x = 0f;
				y = 0f;
			}
		}

		public void Set(float new_x, float new_y)
		{
			x = new_x;
			y = new_y;
		}

		public void Scale(Vector2 s)
		{
			x *= s.x;
			y *= s.y;
		}

		public float SqrMagnitude() { return x * x + y * y; }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1E-10f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override bool Equals(object other) { return other is Vector2 && this == (Vector2)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			this.z = 0f;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1E-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1f;
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
		public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
		public static Color operator *(Color a, float d) { return new Color(a.r * d, a.g * d, a.b * d, a.a * d); }
		public static Color operator *(float d, Color a) { return new Color(a.r * d, a.g * d, a.b * d, a.a * d); }
		public static Color operator /(Color a, float d) { return new Color(a.r / d, a.g / d, a.b / d, a.a / d); }
		public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
		public static bool operator !=(Color a, Color b) { return !(a == b); }
		public static implicit operator Color32(Color c)
		{
			// Each channel is cut off rather than rounded, so 0.5 gives 127 here, while Unity
			// rounds after clamping and gives 128.
			return new Color32((byte)(Mathf.Clamp01(c.r) * 255f), (byte)(Mathf.Clamp01(c.g) * 255f), (byte)(Mathf.Clamp01(c.b) * 255f), (byte)(Mathf.Clamp01(c.a) * 255f));
		}

		public override bool Equals(object other) { return other is Color && this == (Color)other; }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
		public override string ToString() { return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")"; }
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// The edges are the smaller and larger of x and x + width, so a rect with a negative width
		/// still contains points; Unity's xMin and xMax return the stored edges, so there such a
		/// rect contains nothing.
		/// </summary>
		public float xMin { get { return Math.Min(x, x + width); } }
		public float xMax { get { return Math.Max(x, x + width); } }
		public float yMin { get { return Math.Min(y, y + height); } }
		public float yMax { get { return Math.Max(y, y + height); } }

		public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
		public bool Contains(Vector3 p) { return Contains(new Vector2(p.x, p.y)); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		/// <summary>
		/// An empty array throws here when v[0] is read, and the same holds for Max; Unity's Min
		/// and Max return 0 when given no values.
		/// </summary>
		public static float Min(params float[] v)
		{
			float m = v[0];
			foreach (float f in v)
			{
				m = f < m ? f : m;
			}
			return m;
		}

		public static float Max(params float[] v)
		{
			float m = v[0];
			foreach (float f in v)
			{
				m = f > m ? f : m;
			}
			return m;
		}

		public static float Clamp01(float f) { return f < 0f ? 0f : (f > 1f ? 1f : f); }
		public static float Clamp(float f, float min, float max) { return f < min ? min : (f > max ? max : f); }
		public static int Clamp(int i, int min, int max) { return i < min ? min : (i > max ? max : i); }
	}

	public static class Random
	{
		/// <summary>
		/// A fixed seed makes every run give the same sequence until InitState is called; Unity
		/// seeds its generator differently at each start.
		/// </summary>
		static System.Random rng = new System.Random(12345);

		// Seeds the generator (the example host and tests use it for repeatable runs).
		public static void InitState(int seed) { rng = new System.Random(seed); }

		// float range: min inclusive, max inclusive
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		// int range: min inclusive, max exclusive
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public enum KeyCode
	{
		/// <summary>
		/// Members count up from 0 in this order rather than taking Unity's values (there Backspace
		/// is 8 and A is 97), so a key stored or cast as a number does not match Unity's.
		/// </summary>
		None, Backspace, Return, Escape, Space, Comma, Period, Slash, LeftBracket, RightBracket, Delete,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, Home, End,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// Input state: the host sets it before each frame and calls EndFrame after it.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static float mouse_scroll_wheel;
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int i) { return touches[i]; }

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetMouseButton(int b) { return held.Contains(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonDown(int b) { return down.Contains(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonUp(int b) { return up.Contains(KeyCode.Mouse0 + b); }
		/// <summary>
		/// Any other axis name gives 0 here; Unity returns the value of a configured axis such as
		/// "Horizontal" and throws for a name that is not set up.
		/// </summary>
		public static float GetAxis(string name) { return name == "Mouse ScrollWheel" ? mouse_scroll_wheel : 0f; }

		public static void SetKey(KeyCode k, bool pressed)
		{
			if (pressed && held.Add(k))
			{
				down.Add(k);
			}
			else if (!pressed && held.Remove(k))
			{
				up.Add(k);
			}
		}

		public static void EndFrame()
		{
			down.Clear();
			up.Clear();
			mouse_scroll_wheel = 0f;
		}

		public static void Reset()
		{
			held.Clear();
			EndFrame();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	public static class Time
	{
		public static float deltaTime = 1f / 60f;
		public static float fixedDeltaTime = 0.02f;
		public static float timeSinceLevelLoad;
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static string dataPath = ".";
		public static string persistentDataPath = ".";
		// false unless a test's own call sets it
		public static bool isEditor;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate = -1;
		public static bool quit_requested;
		public static string last_url;
		public static string last_screenshot;
		public static int loaded_level = -1;

		/// <summary>
		/// These only record the request in the fields above: no page opens, no level loads, no
		/// file is written, and the program keeps running.
		/// </summary>
		public static void OpenURL(string url) { last_url = url; }
		public static void Quit() { quit_requested = true; }
		public static void LoadLevel(int index) { loaded_level = index; }
		public static void CaptureScreenshot(string file_name, int super_size) { last_screenshot = file_name; }
	}

	public class Object
	{
		public string name;
		internal bool destroyed;
		internal float destroy_at = -1f;

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj == null)
			{
				return;
			}
			// With no delay the object counts as null at once, not at the end of the frame as in
			// Unity, and its components are not marked, whereas Unity destroys a GameObject's
			// components along with it.
			obj.destroy_at = Time.timeSinceLevelLoad + t;
			if (t <= 0f)
			{
				obj.destroyed = true;
				GameObject g = obj as GameObject;
				if (g != null)
				{
					GameObject.all.Remove(g);
				}
			}
		}

		// Unity objects compare equal to null once destroyed
		public static bool operator ==(Object a, Object b)
		{
			bool a_null = (object)a == null || a.destroyed;
			bool b_null = (object)b == null || b.destroyed;
			if (a_null || b_null)
			{
				return a_null && b_null;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Destroys the game objects whose delayed Destroy time has come (the host calls it each frame).
		public static void UpdateDestroyed()
		{
			for (int i = GameObject.all.Count - 1; i >= 0; i--)
			{
				GameObject g = GameObject.all[i];
				if (g.destroy_at >= 0f && Time.timeSinceLevelLoad >= g.destroy_at)
				{
					Destroy(g, 0f);
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject() : this("GameObject")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public GameObject gameObject { get { return this; } }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			// The name is copied when the component is added, so renaming the GameObject later
			// leaves its components' names as they were; in Unity a component's name is always its
			// GameObject's.
			c.name = name;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				T t = c as T;
				if (t != null)
				{
					return t;
				}
			}
			return null;
		}

		public static GameObject Find(string name)
		{
			// The name must match exactly, and the earliest created object wins; Unity's Find also
			// accepts a path with slashes, which matches here only if an object's own name
			// contains them.
			foreach (GameObject g in all)
			{
				if (g.name == name)
				{
					return g;
				}
			}
			return null;
		}

		// Forgets every object (a new scene).
		public static void ClearScene() { all.Clear(); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T AddComponent<T>() where T : Component, new() { return gameObject.AddComponent<T>(); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}

		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	// A camera looks down +z from its transform: perspective by fov, or orthographic by orthographicSize.
	public class Camera : Behaviour
	{
		public float fov = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Color backgroundColor = Color.black;

		public float fieldOfView { get { return fov; } set { fov = value; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			float nx = (p.x / Screen.width) * 2f - 1f;
			float ny = (p.y / Screen.height) * 2f - 1f;
			Vector3 pos = transform.position;
			if (orthographic)
			{
				Vector3 o = new Vector3(pos.x + nx * orthographicSize * aspect, pos.y + ny * orthographicSize, pos.z);
				return new Ray(o, Vector3.forward);
			}
			float half = (float)Math.Tan(fov * 0.5f * Math.PI / 180.0);
			Vector3 d = new Vector3(nx * half * aspect, ny * half, 1f);
			return new Ray(pos, d / d.magnitude);
		}
	}

	// A flat collider in the plane z = center.z, facing the cameras (the game's input "box").
	public class Collider : Component
	{
		public Vector3 center;

		/// <summary>
		/// No size is checked, so any point on the plane within max_distance is a hit; Unity's
		/// BoxCollider reports hits only inside the box.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float max_distance)
		{
			hit = new RaycastHit();
			if (Math.Abs(ray.direction.z) < 1E-06f)
			{
				return false;
			}
			float d = (center.z + transform.position.z - ray.origin.z) / ray.direction.z;
			if (d < 0f || d > max_distance)
			{
				return false;
			}
			hit.distance = d;
			hit.point = ray.GetPoint(d);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class Texture : Object
	{
		public int width = 1;
		public int height = 1;
	}

	// A blank placeholder texture.
	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;

		public Material()
		{
		}

		public Material(Material source)
		{
			mainTexture = source.mainTexture;
			color = source.color;
			name = source.name;
		}
	}

	// Holds its arrays; nothing is drawn.
	public class Mesh : Object
	{
		/// <summary>
		/// The fields hand out these arrays themselves, so changing an element edits the mesh
		/// directly, whereas Unity's getters return copies that have to be assigned back.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public Color32[] colors32 = new Color32[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			colors32 = new Color32[0];
			triangles = new int[0];
		}

		/// <summary>
		/// No bounds are computed here; Unity recalculates them from the vertices.
		/// </summary>
		public void RecalculateBounds()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Renderer : Component
	{
		/// <summary>
		/// One Material per renderer, never copied on access; Unity's material property gives the
		/// renderer its own copy on first use.
		/// </summary>
		public Material material = new Material();
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	// A blank placeholder clip.
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	// Keeps its state; nothing is heard.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float dopplerLevel = 1f;
		public int priority = 128;
		public float time;
		bool playing;
		float start_time;

		// a clip that doesn't loop ends after its length (at its pitch)
		public bool isPlaying
		{
			get { return playing && (loop || pitch == 0f || Time.timeSinceLevelLoad - start_time < clip.length / Math.Abs(pitch)); }
		}

		public void Play()
		{
			playing = clip != null;
			start_time = Time.timeSinceLevelLoad;
		}

		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
		public float lowpassResonaceQ = 1f;
	}

	public static class Resources
	{
		// Loads Resources/<path>.<any extension> under Application.dataPath: a TextAsset with its bytes,
		// or for textures and audio clips a blank placeholder; null when there is no such file.
		public static Object Load(string path, Type type)
		{
			string full = Path.Combine(Application.dataPath, "Resources", path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full);
			string file = Path.GetFileName(full);
			if (type == typeof(TextAsset))
			{
				if (!Directory.Exists(dir))
				{
					return null;
				}
				foreach (string f in Directory.GetFiles(dir, file + ".*"))
				{
					if (Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta"))
					{
						TextAsset t = new TextAsset();
						t.name = file;
						t.bytes = File.ReadAllBytes(f);
						return t;
					}
				}
				return null;
			}
			// No file is looked up for a texture or clip, so one is returned for any path; Unity
			// gives null when no asset exists there.
			if (type == typeof(Texture2D))
			{
				Texture2D tex = new Texture2D();
				tex.name = file;
				return tex;
			}
			AudioClip clip = new AudioClip();
			clip.name = file;
			return clip;
		}

		/// <summary>
		/// Without a type the result is always an AudioClip here; Unity returns whatever asset is
		/// found at the path.
		/// </summary>
		public static Object Load(string path) { return Load(path, typeof(AudioClip)); }

		public static void UnloadUnusedAssets()
		{
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// Named by the game's using lines only.
	internal static class Placeholder
	{
	}
}
