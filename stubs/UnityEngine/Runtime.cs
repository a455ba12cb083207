// Stand-in for the Unity engine (not the engine itself): application, time, screen, assets loaded from
// Assets/Resources, and components that keep what is set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static bool isEditor { get; set; }
		/// <summary>The Assets folder above the program, found by walking up from its folder.</summary>
		public static string dataPath { get; set; } = FindAssets();
		public static string persistentDataPath { get; set; } =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HexWargame");

		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel(int level) { Engine.pendingLevel = level; }
		public static void Quit() { Engine.IsQuit = true; }

		static string FindAssets()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources")))
					return Path.Combine(d.FullName, "Assets");
			return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		}
	}

	public static class Time
	{
		/// <summary>
		/// The frame time is fixed at 0.02 seconds, unlike Unity, where it is measured each frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is a fixed, settable 1024 by 768, unlike Unity, where these are
		/// read-only values of the real window.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Debug
	{
		/// <summary>
		/// Messages are dropped, unlike Unity, which writes them to the console and the log.
		/// </summary>
		public static void Log(object message) { }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Nothing is drawn, unlike Unity's editor, which draws the line in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture { }

	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text;
	}

	/// <summary>
	/// Loads Assets/Resources/&lt;path&gt;.&lt;ext&gt;: png Texture2D, wav AudioClip, xml or txt TextAsset,
	/// guiskin GUISkin (a custom style a line), prefab GameObject (a component type name a line).
	/// </summary>
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset))
				return asset;
			string file = Path.Combine(Application.dataPath, "Resources", path);
			if (File.Exists(file + ".png"))
			{
				byte[] png = File.ReadAllBytes(file + ".png");
				Texture2D t = new Texture2D();
				t.width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
				t.height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
				asset = t;
			}
			else if (File.Exists(file + ".wav"))
				asset = new AudioClip();
			else if (File.Exists(file + ".xml") || File.Exists(file + ".txt"))
			{
				TextAsset t = new TextAsset();
				t.text = File.ReadAllText(File.Exists(file + ".xml") ? file + ".xml" : file + ".txt");
				asset = t;
			}
			else if (File.Exists(file + ".guiskin"))
			{
				GUISkin skin = new GUISkin();
				List<GUIStyle> styles = new List<GUIStyle>();
				foreach (string line in File.ReadAllLines(file + ".guiskin"))
					if (line.Trim().Length > 0)
						styles.Add(new GUIStyle(line.Trim()));
				skin.customStyles = styles.ToArray();
				asset = skin;
			}
			else if (File.Exists(file + ".prefab"))
				asset = LoadPrefab(file + ".prefab");
			else
				return null;
			asset.name = Path.GetFileName(path);
			loaded[path] = asset;
			return asset;
		}

		static GameObject LoadPrefab(string file)
		{
			Engine.loadingAsset = true;
			try
			{
				GameObject go = new GameObject(Path.GetFileNameWithoutExtension(file));
				foreach (string line in File.ReadAllLines(file))
					if (line.Trim().Length > 0)
						go.AddComponent(FindType(line.Trim()));
				return go;
			}
			finally
			{
				Engine.loadingAsset = false;
			}
		}

		static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t))
					return t;
			}
			throw new InvalidOperationException("No component type " + name);
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public bool loop;
		public float panLevel = 1;
		public AudioRolloffMode rolloffMode;
		/// <summary>
		/// No sound is played, unlike Unity; the calls only exist so that scripts run.
		/// </summary>
		public void Play() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material instance;
		public Material material { get { return instance ?? (instance = new Material()); } set { instance = value; } }
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];

		/// <summary>The vertices of every instance, moved by its matrix.</summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> all = new List<Vector3>();
			foreach (CombineInstance c in combine)
				if (c.mesh != null)
					foreach (Vector3 v in c.mesh.vertices)
						all.Add(c.transform.MultiplyPoint(v));
			vertices = all.ToArray();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	/// <summary>An axis-aligned box around the transform: size scaled by localScale, moved by center.</summary>
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool enabled = true;
	}

	public struct Ray
	{
		Vector3 rayDirection;
		public Vector3 origin;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; rayDirection = direction.normalized; }
		public Vector3 direction { get { return rayDirection; } set { rayDirection = value.normalized; } }
		public Vector3 GetPoint(float distance) { return origin + rayDirection * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.MaxValue); }

		/// <summary>The nearest collider along the ray, skipping objects on layer 2 (Ignore Raycast).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			hit.distance = distance;
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				if (!c.enabled || c.gameObject.layer == 2)
					continue;
				Vector3 half = Vector3.Scale(c.size, c.transform.localScale) / 2;
				half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
				Vector3 mid = c.transform.position + c.center;
				float t;
				if (Enter(ray, mid - half, mid + half, out t) && t < hit.distance)
				{
					hit.distance = t;
					hit.point = ray.GetPoint(t);
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}

		static bool Enter(Ray ray, Vector3 min, Vector3 max, out float t)
		{
			// Because near starts at 0, a ray whose origin lies inside a box hits it at distance
			// 0, unlike Unity, which does not report colliders that contain the ray origin.
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
					return false;
			}
			t = near;
			return true;
		}
	}

	/// <summary>
	/// A camera that looks straight down: the screen centre is below it, and orthographicSize is half the
	/// screen height in world units. Screen points have their origin at the bottom left.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 23;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null)
						return go.GetComponent<Camera>();
				return null;
			}
		}

		float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 point)
		{
			Vector3 p = transform.position;
			Vector3 origin = new Vector3(p.x + (point.x - Screen.width / 2f) * UnitsPerPixel, p.y, p.z + (point.y - Screen.height / 2f) * UnitsPerPixel);
			return new Ray(origin, Vector3.down);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 p = transform.position;
			return new Vector3((point.x - p.x) / UnitsPerPixel + Screen.width / 2f, (point.z - p.z) / UnitsPerPixel + Screen.height / 2f, p.y - point.y);
		}
	}
}
