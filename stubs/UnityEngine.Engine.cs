// Stand-in for what the Unity player does for a game: the frame loop (Awake, Start, Update,
// coroutines, invokes, time) and scene loading (a loaded scene fills each component's references).
// Not Unity's code: a plain stand-in that lets the project run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		class Invocation { public MonoBehaviour owner; public string method; public float due; }

		static List<GameObject> s_objects = new List<GameObject>();
		static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<Invocation> s_invokes = new List<Invocation>();
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		internal static List<MonoBehaviour> s_pendingAwake;

		internal static IEnumerable<GameObject> RootObjects
		{
			get { return s_objects.FindAll(go => go.transform.parent == null); }
		}

		/// <summary>Destroys every object and starts the clock again, as a new scene does.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) Object.Destroy(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			Time.time = 0.0f;
			Input.EndFrame();
		}

		/// <summary>Runs one frame of deltaTime seconds.</summary>
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			// Every new behaviour starts before any behaviour updates in this frame.
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (IsRunning(mb) && !mb.m_started)
				{
					mb.m_started = true;
					Call(mb, "Start", null);
				}
			}
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (IsRunning(mb) && mb.m_started) Call(mb, "Update", null);
			}

			foreach (Invocation invocation in s_invokes.ToArray())
			{
				if (invocation.due <= Time.time && s_invokes.Remove(invocation) && invocation.owner)
				{
					Call(invocation.owner, invocation.method, null);
				}
			}

			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done || !c.m_owner) { s_coroutines.Remove(c); continue; }
				// A coroutine whose owner's game object is inactive is only paused here and
				// resumes when the object is active again, unlike Unity, where deactivating the
				// game object stops its coroutines for good.
				if (!c.m_owner.gameObject.activeInHierarchy) continue;
				if (c.m_waitFor != null && !c.m_waitFor.m_done) continue;
				if (Time.time < c.m_resumeAt) continue;
				c.m_waitFor = null;
				Advance(c);
			}

			Input.EndFrame();
		}

		/// <summary>Runs frames of deltaTime seconds until the given time has passed.</summary>
		public static void Run(float seconds, float deltaTime = 1.0f / 30.0f)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / deltaTime - 1e-4));
			for (int i = 0; i < frames; i++) Step(deltaTime);
		}

		static bool IsRunning(MonoBehaviour mb)
		{
			return mb && mb.enabled && !mb.gameObject.m_isAsset && mb.gameObject.activeInHierarchy;
		}

		internal static void Register(Component c)
		{
			if (!s_objects.Contains(c.gameObject) && c.gameObject.transform.parent == null) s_objects.Add(c.gameObject);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.m_isAsset) return;
			// Awake runs as soon as the component is added, or at Scene.EndLoad during a load,
			// even when its game object is inactive, unlike Unity, which waits to call Awake until
			// the object first becomes active.
			s_behaviours.Add(mb);
			if (s_pendingAwake != null) s_pendingAwake.Add(mb);
			else Call(mb, "Awake", null);
		}

		internal static void DestroyTree(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components)
			{
				c.m_destroyed = true;
				if (c is MonoBehaviour) s_behaviours.Remove((MonoBehaviour)c);
			}
			foreach (Transform child in go.transform.m_children.ToArray()) DestroyTree(child.gameObject);
			s_objects.Remove(go);
		}

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
				}
			}
			return s_methods[key] = found;
		}

		internal static void Call(Component target, string name, object value)
		{
			MethodInfo m = value != null ? FindMethod(target.GetType(), name, 1) : null;
			if (m != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
			{
				m.Invoke(target, new object[] { value });
				return;
			}
			m = FindMethod(target.GetType(), name, 0);
			if (m != null) m.Invoke(target, null);
		}

		// Coroutines and invokes

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_owner = owner, m_routine = routine };
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (!c.m_routine.MoveNext())
			{
				c.m_done = true;
				return;
			}
			object current = c.m_routine.Current;
			if (current is WaitForSeconds) c.m_resumeAt = Time.time + ((WaitForSeconds)current).m_seconds;
			else if (current is Coroutine) c.m_waitFor = (Coroutine)current;
			else if (current is IEnumerator) c.m_waitFor = StartCoroutine(c.m_owner, (IEnumerator)current);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_coroutines) if (c.m_owner == owner) c.m_done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			s_invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + delay });
		}

		internal static void CancelInvokes(MonoBehaviour owner) { s_invokes.RemoveAll(i => i.owner == owner); }

		// Instantiate: the clone gets the serialized (public) fields, with references inside the
		// cloned tree pointed at the clones.

		internal static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject clone = new GameObject(source.name);
			clone.SetActive(source.activeSelf);
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.localPosition = source.transform.localPosition;
			foreach (Component c in source.m_components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = clone;
				clone.m_components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in source.transform.m_children)
			{
				CloneTree(child.gameObject, map, pairs).transform.parent = clone.transform;
			}
			return clone;
		}

		internal static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Fields of a non-component object, such as a [Serializable] class, are all
					// copied here, private ones included, unlike Unity, which copies only public
					// or [SerializeField] fields of those classes too. Readonly fields are also
					// written through reflection, which Unity's serializer skips.
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || !(source is Component);
					if (serialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(target, CloneValue(f.GetValue(source), map));
				}
			}
		}

		static object CloneValue(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CloneValue(source.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) copy.Add(CloneValue(item, map));
				return copy;
			}
			if (value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}

	/// <summary>
	/// Scene loading. Components added between BeginLoad and EndLoad get Awake at EndLoad, once the
	/// scene's references are in place. Fill stands in for the scene's data: each null reference to
	/// a component gets a new child game object named by its field path.
	/// </summary>
	public static class Scene
	{
		public static void BeginLoad() { Engine.s_pendingAwake = new List<MonoBehaviour>(); }

		public static void EndLoad()
		{
			List<MonoBehaviour> pending = Engine.s_pendingAwake;
			Engine.s_pendingAwake = null;
			foreach (MonoBehaviour mb in pending) if (mb) Engine.Call(mb, "Awake", null);
		}

		/// <summary>A new root game object with the component, its references filled.</summary>
		public static T Create<T>(string name) where T : Component
		{
			T c = new GameObject(name).AddComponent<T>();
			Fill(c);
			return c;
		}

		/// <summary>A prefab: an asset that is not awake or updated, only instantiated.</summary>
		public static T CreatePrefab<T>(string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.m_isAsset = true;
			T c = go.AddComponent<T>();
			Fill(c);
			return c;
		}

		public static void Fill(Component c) { Fill(c, c.transform, string.Empty, new List<Type> { c.GetType() }); }

		static void Fill(object obj, Transform parent, string path, List<Type> typesOnPath)
		{
			foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly) continue;
				string fieldPath = path.Length > 0 ? path + "." + f.Name : f.Name;
				Type type = f.FieldType;
				if (f.GetValue(obj) != null) continue;
				if (type.IsArray && IsFillable(type.GetElementType(), typesOnPath))
				{
					Array array = Array.CreateInstance(type.GetElementType(), 1);
					array.SetValue(Make(type.GetElementType(), parent, fieldPath + "[0]", typesOnPath), 0);
					f.SetValue(obj, array);
				}
				else if (!type.IsArray && IsFillable(type, typesOnPath))
				{
					f.SetValue(obj, Make(type, parent, fieldPath, typesOnPath));
				}
			}
		}

		static bool IsFillable(Type type, List<Type> typesOnPath)
		{
			if (type == typeof(Transform)) return true;
			if (typeof(Component).IsAssignableFrom(type)) return !type.IsAbstract && !typesOnPath.Contains(type);
			return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type) && !type.IsArray && !type.IsGenericType;
		}

		static object Make(Type type, Transform parent, string path, List<Type> typesOnPath)
		{
			if (!typeof(Component).IsAssignableFrom(type))
			{
				object value = Activator.CreateInstance(type);
				Fill(value, parent, path, typesOnPath);
				return value;
			}
			GameObject go = new GameObject(path);
			go.m_isAsset = parent.gameObject.m_isAsset;
			go.transform.parent = parent;
			if (type == typeof(Transform)) return go.transform;
			Component c = go.AddComponent(type);
			Fill(c, go.transform, string.Empty, new List<Type>(typesOnPath) { type });
			return c;
		}

		/// <summary>Finds a live game object by name, the loaded scene's roots and their children.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject root in Roots)
			{
				GameObject found = Find(root.transform, name);
				if (found) return found;
			}
			return null;
		}

		static GameObject Find(Transform t, string name)
		{
			if (t.gameObject.name == name) return t.gameObject;
			foreach (Transform child in t.m_children)
			{
				GameObject found = Find(child, name);
				if (found) return found;
			}
			return null;
		}

		public static IEnumerable<GameObject> Roots
		{
			get
			{
				foreach (GameObject go in Engine.RootObjects) if (go && !go.m_isAsset) yield return go;
			}
		}
	}
}
