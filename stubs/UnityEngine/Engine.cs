// Stand-in for the Unity engine (not the engine itself): the scene, the frame loop and level loading,
// driven by the host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's handle on the engine: it builds levels through BuildLevel and runs frames.
	/// </summary>
	public static class Engine
	{
		/// <summary>Set by the host: makes the scene objects of a level.</summary>
		public static Action<int> BuildLevel;
		public static bool IsQuit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool building, loadingAsset;
		internal static int pendingLevel = -1;

		/// <summary>Loads a level now: every object not kept goes, the host builds the level, then Awake runs.</summary>
		public static void LoadLevel(int level)
		{
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.kept)
					DestroyNow(go);
			Application.loadedLevel = level;
			Time.timeSinceLevelLoad = 0;
			building = true;
			try
			{
				if (BuildLevel != null)
					BuildLevel(level);
			}
			finally
			{
				building = false;
			}
			AwakeAll();
		}

		internal static void AwakeAll()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
					mb.DoAwake();
		}

		/// <summary>One frame: Start, Update, LateUpdate, one OnGUI pass, destroys, then a pending level load.</summary>
		public static void Frame()
		{
			foreach (MonoBehaviour mb in Live())
			{
				if (!mb.started && mb.awoken)
				{
					mb.started = true;
					mb.Send("Start");
				}
			}
			Send("Update");
			Send("LateUpdate");
			GUI.BeginPass();
			// OnGUI is sent to each behaviour once per frame here, while Unity calls it several
			// times per frame: a layout pass, a repaint pass and one for each input event.
			Send("OnGUI");
			GUI.EndPass();
			foreach (Object o in destroyQueue.ToArray())
				DestroyNow(o);
			destroyQueue.Clear();
			Time.timeSinceLevelLoad += Time.deltaTime;
			Input.EndFrame();
			if (pendingLevel >= 0)
				LoadLevel(pendingLevel);
		}

		/// <summary>Drops every object, kept ones too, and starts the clock again.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			pendingLevel = -1;
			IsQuit = false;
			Time.timeSinceLevelLoad = 0;
			Input.EndFrame();
			GUI.Drawn.Clear();
			Random.Seed();
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in behaviours)
				if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
					live.Add(mb);
			return live;
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
					mb.Send(message);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null)
				return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				go.transform.parent = null;
				foreach (Component c in go.components.ToArray())
					DestroyNow(c);
				objects.Remove(go);
			}
			// No OnDestroy message is sent to a destroyed behaviour here, unlike Unity, which
			// calls OnDestroy on behaviours that were awoken.
			MonoBehaviour mb = o as MonoBehaviour;
			if (mb != null)
				behaviours.Remove(mb);
			Component comp = o as Component;
			if (comp != null && !(comp is Transform))
				comp.gameObject.components.Remove(comp);
			o.destroyed = true;
		}

		/// <summary>
		/// Copies an object with its children and components. Public and [SerializeField] fields are copied,
		/// references into the copied hierarchy point at the copies, lists are copied.
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			if (!building)
				AwakeAll();
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.isActive = source.activeSelf;
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.parent = parent;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				if (cc is MonoBehaviour)
					behaviours.Add((MonoBehaviour)cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsNotSerialized || f.IsInitOnly)
						continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null && map.ContainsKey(o))
				return map[o];
			IList list = value as IList;
			// Only generic lists are copied; arrays and plain class objects are handed to the copy
			// as the same instance, whereas Unity's Instantiate gives the copy its own arrays and
			// its own copies of serializable class objects.
			if (list != null && !(value is Array) && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}
	}
}
