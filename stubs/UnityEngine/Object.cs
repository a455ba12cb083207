// Stand-in for the Unity engine (not the engine itself): objects, game objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		/// <summary>Destroys at the end of the frame.</summary>
		public static void Destroy(Object o)
		{
			if (o != null)
				Engine.destroyQueue.Add(o);
		}

		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}

		/// <summary>Active objects of the scene (or components on them) of the given type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			while (go.transform.parent != null)
				go = go.transform.parent.gameObject;
			go.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool kept;
		internal bool isActive = true;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when a tag is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			inScene = !Engine.loadingAsset;
			if (inScene)
				Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return isActive; } }
		public bool activeInHierarchy
		{
			get { return isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			isActive = value;
			if (value && inScene && !Engine.building)
				Engine.AwakeAll();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && inScene)
			{
				Engine.behaviours.Add(mb);
				if (!Engine.building && activeInHierarchy)
					mb.DoAwake();
			}
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : Component
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					found.Add((T)c);
			foreach (Transform child in transform.children)
				child.gameObject.Collect(found);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>The first active object of the scene with that name.</summary>
		public static GameObject Find(string name)
		{
			// Only an exact name matches, unlike Unity, where a name with slashes is read as a
			// path through the hierarchy.
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// Scripts. The engine sends Awake, Start, Update, LateUpdate and OnGUI, found by name.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		internal void DoAwake()
		{
			awoken = true;
			Send("Awake");
		}

		internal void Send(string message)
		{
			string key = GetType().FullName + "." + message;
			MethodInfo m;
			if (!messages.TryGetValue(key, out m))
			{
				for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[key] = m;
			}
			if (m != null)
			{
				try
				{
					m.Invoke(this, null);
				}
				catch (TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
	}

	/// <summary>
	/// Position is kept in world space; moving a transform moves its children with it.
	/// </summary>
	public class Transform : Component
	{
		Vector3 worldPosition;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// Rotation and scale belong to this transform alone and do not reach its children, unlike
		/// Unity, where a child turns and scales with its parent; only position changes pass down.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return worldPosition; }
			set
			{
				Vector3 delta = value - worldPosition;
				worldPosition = value;
				foreach (Transform child in children)
					child.position += delta;
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name)
		{
			// Only direct children with that exact name are searched, unlike Unity, which also
			// follows slash-separated paths.
			foreach (Transform child in children)
				if (child.name == name)
					return child;
			return null;
		}

		/// <summary>
		/// Parents' scale and rotation are left out, unlike Unity, whose matrix composes the whole
		/// parent chain.
		/// </summary>
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(worldPosition, rotation, localScale); } }
	}
}
