// Stands in for the Unity engine's player loop. The host program (example/) marks prefab assets,
// runs the frames and hands in input; this class makes the lifecycle calls, runs Invoke timers,
// delivers queued messages, destroys at the end of the frame and copies objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<float, Action>> sTimers = new List<KeyValuePair<float, Action>>();
		static readonly List<Object> sDestroyQueue = new List<Object>();
		static readonly Queue<string[]> sMessages = new Queue<string[]>();
		const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// A prefab asset: it and its children never get lifecycle calls; Instantiate makes scene
		/// copies of it.
		/// </summary>
		public static GameObject NewPrefab(string name, params Type[] components)
		{
			bool ui = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			var go = new GameObject(name, ui ? new Type[] { typeof(RectTransform) } : new Type[0]);
			go.mAsset = true;
			foreach (Type t in components)
			{
				if (t != typeof(RectTransform)) go.AddComponent(t);
			}
			return go;
		}

		/// <summary>
		/// Queues a message for the named object; it is sent on the next frame, as Unity does with
		/// messages from native code.
		/// </summary>
		public static void QueueMessage(string objectName, string methodName, string message)
		{
			sMessages.Enqueue(new string[] { objectName, methodName, message });
		}

		/// <summary>
		/// One frame: queued messages, Start for scripts not yet started, the input, Update, due
		/// timers, then the objects destroyed during the frame.
		/// </summary>
		public static void RunFrame(Action input = null)
		{
			Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time.time += Time.deltaTime;
			while (sMessages.Count > 0)
			{
				string[] m = sMessages.Dequeue();
				GameObject go = GameObject.Find(m[0]);
				if (go != null) go.SendMessage(m[1], m[2]);
			}
			for (int i = 0; i < sBehaviours.Count; i++)
			{
				MonoBehaviour b = sBehaviours[i];
				if (!b.mStarted && b.mEnabledState)
				{
					b.mStarted = true;
					Call(b, "Start", null);
				}
			}
			if (input != null) input();
			int count = sBehaviours.Count;
			for (int i = 0; i < count && i < sBehaviours.Count; i++)
			{
				MonoBehaviour b = sBehaviours[i];
				if (b.mStarted && b.mEnabledState) Call(b, "Update", null);
			}
			foreach (var timer in sTimers.ToArray())
			{
				if (timer.Key <= Time.time + 0.0001f)
				{
					sTimers.Remove(timer);
					timer.Value();
				}
			}
			FlushDestroyed();
		}

		internal static void AddTimer(MonoBehaviour owner, float delay, Action action)
		{
			sTimers.Add(new KeyValuePair<float, Action>(Time.time + delay, () => { if (owner) action(); }));
		}

		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj == null) return;
			if (delay > 0f) sTimers.Add(new KeyValuePair<float, Action>(Time.time + delay, () => sDestroyQueue.Add(obj)));
			else sDestroyQueue.Add(obj);
		}

		static void FlushDestroyed()
		{
			while (sDestroyQueue.Count > 0)
			{
				Object obj = sDestroyQueue[0];
				sDestroyQueue.RemoveAt(0);
				if (obj.mDestroyed) continue;
				if (obj is GameObject)
				{
					var go = (GameObject)obj;
					List<GameObject> all = Subtree(go);
					foreach (GameObject g in all)
					{
						foreach (Component c in g.mComponents.ToArray()) DestroyComponent(c);
						g.mDestroyed = true;
						sObjects.Remove(g);
					}
					if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
				}
				else if (!(obj is Transform))
				{
					DestroyComponent((Component)obj);
					((Component)obj).gameObject.mComponents.Remove((Component)obj);
				}
			}
		}

		static void DestroyComponent(Component c)
		{
			var b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.mEnabledState)
				{
					b.mEnabledState = false;
					Call(b, "OnDisable", null);
				}
				if (b.mAwoken) Call(b, "OnDestroy", null);
				sBehaviours.Remove(b);
			}
			c.mDestroyed = true;
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			var list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
			{
				foreach (Transform t in list[i].transform.mChildren) list.Add(t.gameObject);
			}
			return list;
		}

		/// <summary>
		/// Brings every script under root in line with its object's state: Awake on the first
		/// activation, OnEnable and OnDisable when the state really changes.
		/// </summary>
		internal static void Refresh(GameObject root)
		{
			foreach (GameObject go in Subtree(root))
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					var b = c as MonoBehaviour;
					if (b == null || b.mDestroyed) continue;
					if (Live(go) && !b.mAwoken)
					{
						b.mAwoken = true;
						Call(b, "Awake", null);
					}
					bool should = Live(go) && b.enabled && b.mAwoken && !b.mDestroyed;
					if (should && !b.mEnabledState)
					{
						b.mEnabledState = true;
						Call(b, "OnEnable", null);
					}
					else if (!should && b.mEnabledState)
					{
						b.mEnabledState = false;
						Call(b, "OnDisable", null);
					}
				}
			}
		}

		static bool Live(GameObject go) { return !go.mDestroyed && !go.IsAsset && go.activeInHierarchy; }

		/// <summary>
		/// Calls a method by name, private ones included, with no argument or one. False when the
		/// script has no such method.
		/// </summary>
		internal static bool Call(object target, string methodName, object arg)
		{
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(ANY))
				{
					if (m.Name != methodName) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) m.Invoke(target, null);
					else if (ps.Length == 1) m.Invoke(target, new object[] { Convert(arg, ps[0].ParameterType) });
					else continue;
					return true;
				}
			}
			return false;
		}

		static object Convert(object arg, Type type)
		{
			if (arg == null || type.IsInstanceOfType(arg)) return arg;
			return System.Convert.ChangeType(arg, type);
		}

		//------------------------------------------------------------------ Instantiate
		internal static Object Clone(Object original, Transform parent)
		{
			GameObject src = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			copy.mAsset = true;
			foreach (var pair in map)
			{
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			}
			if (parent != null) copy.transform.SetParent(parent, false);
			copy.mAsset = false;
			Refresh(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform.GetType());
			go.mAsset = true;
			go.mActiveSelf = src.mActiveSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.mGameObject = go;
				go.mComponents.Add(nc);
				if (nc is MonoBehaviour) sBehaviours.Add((MonoBehaviour)nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.mChildren)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.mAsset = false;
				cc.transform.SetParent(go.transform, false);
			}
			return go;
		}

		/// <summary>
		/// Engine components copy all their state; the game's scripts copy their public and
		/// [SerializeField] fields. References into the copied hierarchy point at the copies.
		/// </summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(EngineHost).Assembly;
				foreach (FieldInfo f in t.GetFields(ANY))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = f.GetValue(from);
					if (Serializable(f.FieldType)) f.SetValue(to, Remap(v, map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| typeof(Events.UnityEvent).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			if (v is Array)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList)
			{
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in (IList)v) l.Add(Remap(o, map));
				return l;
			}
			if (v is Events.UnityEvent)
			{
				return ((Events.UnityEvent)v).CopyPersistent(o => (Object)Remap(o, map));
			}
			return v;
		}
	}
}
