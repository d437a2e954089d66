// Stands in for the Unity engine's UI, events and input interfaces (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems) and the SceneManagement namespace the scripts
// import. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>
	/// Persistent listeners (wired on a prefab, as in the editor) are copied by Instantiate and
	/// point at the copied target; runtime listeners added with AddListener are not.
	/// </summary>
	public class UnityEvent
	{
		readonly List<KeyValuePair<Object, MethodInfo>> mPersistent = new List<KeyValuePair<Object, MethodInfo>>();
		UnityAction mRuntime;

		public void AddListener(UnityAction call) { mRuntime += call; }

		public void AddPersistentListener(UnityAction call)
		{
			mPersistent.Add(new KeyValuePair<Object, MethodInfo>((Object)call.Target, call.Method));
		}

		public void Invoke()
		{
			foreach (var p in mPersistent.ToArray())
			{
				if (p.Key) p.Value.Invoke(p.Key, null);
			}
			if (mRuntime != null) mRuntime();
		}

		internal UnityEvent CopyPersistent(Func<Object, Object> remap)
		{
			var e = new UnityEvent();
			foreach (var p in mPersistent) e.mPersistent.Add(new KeyValuePair<Object, MethodInfo>(remap(p.Key), p.Value));
			return e;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class GridLayoutGroup : Behaviour
	{
		public Vector2 cellSize;
	}
}
