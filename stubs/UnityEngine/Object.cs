// A stand-in for the Unity engine: objects, game objects and their components, with only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>True once destroyed: such an object then equals null, as in Unity.</summary>
		internal virtual bool isGone { get { return destroyed; } }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Unity clones any Object, components included; this stub casts to GameObject, so
			// passing anything else throws InvalidCastException.
			return Engine.Instantiate((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.Destroy(obj, t);
		}

		/// <summary>
		/// Unity also accepts a component and keeps its whole GameObject; this stub casts to
		/// GameObject, so a component throws InvalidCastException.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).keepOnLoad = true;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.isGone;
			bool bNull = ReferenceEquals(b, null) || b.isGone;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && isGone;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isActive = true;
		internal bool isLive;
		internal bool keepOnLoad;
		public string tag = "Untagged";

		/// <summary>A new object is live in the loaded scene.</summary>
		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool live)
		{
			this.name = name;
			AddComponent<Transform>();
			if (live)
			{
				Engine.MakeLive(this);
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.Find(name);
		}

		public Transform transform { get { return GetComponent<Transform>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		/// <summary>Setting true wakes an inactive object, and its scripts then get Awake and Start.</summary>
		public bool active
		{
			get { return isActive; }
			set
			{
				isActive = value;
				Engine.Wake(this);
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T found)
				{
					return found;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			T c = Activator.CreateInstance<T>();
			c.gameObject = this;
			components.Add(c);
			Engine.Wake(this);
			return c;
		}
	}

	public class Component : Object
	{
		internal bool awake;

		public GameObject gameObject { get; internal set; }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal override bool isGone { get { return destroyed || gameObject.destroyed; } }

		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>The copy that Instantiate gives a clone: field values copied, references kept.</summary>
		internal virtual Component Copy()
		{
			Component copy = (Component)MemberwiseClone();
			copy.awake = false;
			return copy;
		}

		/// <summary>Called once when the component's object is live and active.</summary>
		internal virtual void Awoken()
		{
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}

		/// <summary>As in Unity, OnApplicationPause(false) follows Awake: the app is running, not paused.</summary>
		internal override void Awoken()
		{
			Engine.Send(this, "Awake");
			Engine.Send(this, "OnApplicationPause", false);
		}

		/// <summary>
		/// Unity returns a Coroutine handle that can be stopped later; this stub returns nothing
		/// and ignores which behaviour started the routine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(routine);
		}
	}

	public sealed class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 localEulerAngles
		{
			set { rotation = Quaternion.Euler(value); }
		}

		public void Rotate(Vector3 eulerAngles)
		{
			rotation = rotation * Quaternion.Euler(eulerAngles);
		}
	}
}
