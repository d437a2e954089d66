// Stands in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and
// SerializeField. Lifecycle calls (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) are made
// by EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		[NonSerialized] internal bool mDestroyed;
		public string name { get; set; }

		/// <summary>
		/// A destroyed object equals null, as in Unity.
		/// </summary>
		static bool IsNull(Object o) { return (object)o == null || o.mDestroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Compares references only, so a destroyed object's Equals(null) is false here. Unity's
		/// Equals, like its == operator, counts a destroyed object as null.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name. Unity adds the type in parentheses, as in "Player
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return EngineHost.Clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return EngineHost.Clone(original, parent); }
		public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineHost.Clone(original, parent); }
		public static void Destroy(Object obj) { EngineHost.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { EngineHost.Destroy(obj, t); }
	}

	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> mComponents = new List<Component>();
		[NonSerialized] internal bool mAsset;
		[NonSerialized] internal bool mActiveSelf = true;
		readonly Transform mTransform;

		/// <summary>
		/// A RectTransform among the component types makes this a UI object, as in Unity.
		/// </summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			mTransform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			EngineHost.sObjects.Add(this);
			foreach (Type t in components)
			{
				if (t != typeof(RectTransform) && t != typeof(Transform))
				{
					AddComponent(t);
				}
			}
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return mActiveSelf && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
		}
		internal bool IsAsset { get { return mAsset || (mTransform.parent != null && mTransform.parent.gameObject.IsAsset); } }

		public void SetActive(bool value)
		{
			if (mActiveSelf != value)
			{
				mActiveSelf = value;
				EngineHost.Refresh(this);
			}
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = this;
			mComponents.Add(c);
			if (c is MonoBehaviour)
			{
				EngineHost.sBehaviours.Add((MonoBehaviour)c);
			}
			EngineHost.Refresh(this);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>()
		{
			foreach (Component c in mComponents)
			{
				if (c is T && !c.mDestroyed) return (T)(object)c;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			foreach (GameObject go in EngineHost.Subtree(this))
			{
				if (includeInactive || go.activeInHierarchy)
				{
					foreach (Component c in go.mComponents)
					{
						if (c is T && !c.mDestroyed) list.Add((T)(object)c);
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// The first active scene object of that name.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.sObjects)
			{
				if (go.name == name && !go.mDestroyed && !go.IsAsset && go.activeInHierarchy) return go;
			}
			return null;
		}

		/// <summary>
		/// Calls the named method, private ones included, on every script of this object.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in mComponents.ToArray())
			{
				if (c is MonoBehaviour && !c.mDestroyed)
				{
					received |= EngineHost.Call(c, methodName, value);
				}
			}
			if (!received)
			{
				Debug.LogError(string.Format("SendMessage {0} has no receiver on {1}", methodName, name));
			}
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject mGameObject;
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled != value)
				{
					mEnabled = value;
					EngineHost.Refresh(mGameObject);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool mAwoken, mEnabledState, mStarted;

		/// <summary>
		/// Calls the named method, private ones included, after that much game time unless the
		/// object is gone by then.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			// When the script has no such method, Call returns false and the timer passes without
			// a word. Unity logs an error that the method couldn't be called.
			EngineHost.AddTimer(this, time, () => EngineHost.Call(this, methodName, null));
		}
	}
}
