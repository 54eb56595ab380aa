// Stand-in for the Unity engine's object model (not Unity): GameObjects, components and the
// MonoBehaviour messages (Awake, OnEnable, OnDisable, Start, Update) in Unity's order, with
// destroyed objects comparing equal to null. Only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object other ? this == other : o == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			// Unlike Unity, which applies DontDestroyOnLoad only to root objects and warns when it
			// is given a child, this stub walks up to the root and keeps that whole hierarchy
			// across loads.
			go.transform.Root().gameObject.keepOnLoad = true;
		}

		public static void DestroyImmediate(Object target)
		{
			if (target is GameObject go)
			{
				go.Destroy();
			}
			else if (target is Component c && !c.destroyed)
			{
				c.gameObject.RemoveComponent(c);
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					if (c is T found)
					{
						return found;
					}
				}
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		bool live;

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(transform);
			all.Add(this);
			live = activeInHierarchy;
			foreach (Type type in components)
			{
				if (type != typeof(RectTransform))
				{
					AddComponent(type);
				}
			}
		}

		public static GameObject Find(string name)
		{
			return all.Find(go => go.name == name && go.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (live && c is MonoBehaviour mb)
			{
				mb.Activate();
			}
			return c;
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Refresh();
		}

		/// <summary>Sends Awake/OnEnable or OnDisable where the active state in the hierarchy changed.</summary>
		internal void Refresh()
		{
			bool now = activeInHierarchy;
			if (now == live)
			{
				return;
			}
			live = now;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					if (now)
					{
						mb.Activate();
					}
					else
					{
						mb.Send("OnDisable");
					}
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Refresh();
			}
		}

		internal void RemoveComponent(Component c)
		{
			if (live && c is MonoBehaviour mb)
			{
				mb.Send("OnDisable");
			}
			c.destroyed = true;
			components.Remove(c);
		}

		internal void Destroy()
		{
			if (destroyed)
			{
				return;
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Destroy();
			}
			foreach (Component c in components.ToArray())
			{
				RemoveComponent(c);
			}
			destroyed = true;
			live = false;
			transform.SetParent(null);
			all.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public bool active
		{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		/// <summary>
		/// This is a plain field: unlike Unity's Transform.position, it is not worked out from the
		/// parent, so giving an object a parent moves nothing.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public void SetParent(Transform value)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null)
			{
				value.children.Add(this);
			}
			if (!gameObject.destroyed)
			{
				gameObject.Refresh();
			}
		}

		internal Transform Root()
		{
			return parentTransform == null ? this : parentTransform.Root();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Component
	{
		internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		bool awoken;
		internal bool started;

		public MonoBehaviour()
		{
			all.Add(this);
		}

		internal bool IsLive
		{
			get { return !destroyed && gameObject.activeInHierarchy; }
		}

		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if (IsLive)
			{
				Send("OnEnable");
			}
		}

		/// <summary>Calls the message method of that name, if the script has one, as the engine does.</summary>
		internal void Send(string message)
		{
			MethodInfo method;
			if (!messages.TryGetValue((GetType(), message), out method))
			{
				for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[(GetType(), message)] = method;
			}
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			coroutine.Step();
			if (!coroutine.done)
			{
				Coroutine.running.Add(coroutine);
			}
			return coroutine;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>A running coroutine: resumed each frame, or once its WaitForSeconds has passed.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		/// <summary>The frame it was started in: it is resumed from the next one on.</summary>
		internal readonly int startFrame = PlayerLoop.frameCount;
		float wait;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal void Step()
		{
			if (!owner.IsLive)
			{
				done = true;
				return;
			}
			if (wait > 0f)
			{
				wait -= Time.deltaTime;
				if (wait > 0.0001f)
				{
					return;
				}
			}
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			// Anything yielded other than WaitForSeconds, a nested Coroutine included, resumes the
			// routine on the next frame, whereas Unity waits for a yielded Coroutine to finish.
			wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
		}
	}
}
