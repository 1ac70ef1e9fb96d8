// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// RectTransform, Behaviour, MonoBehaviour): only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		internal bool keepOnLoad;

		public static implicit operator bool(Object obj)
		{
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aDead = ReferenceEquals(a, null) || a.destroyed;
			bool bDead = ReferenceEquals(b, null) || b.destroyed;
			if (aDead || bDead)
				return aDead && bDead;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Uses the short type name; Unity's ToString gives the full one, as in "Menu
			// (UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		/// <summary>
		/// A registered prefab is built afresh by the factory the host gave for it.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject prefab = original as GameObject;
			if (prefab != null && prefab.factory != null)
				return Engine.Build(prefab.factory);
			// Anything without a registered factory throws here, where Unity would copy it.
			throw new ArgumentException("only registered prefabs can be instantiated");
		}

		public static void Destroy(Object obj)
		{
			if (obj)
				Engine.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			// Sends only OnDestroy, and only to woken behaviours; Unity first sends OnDisable to
			// the enabled ones on active objects.
			if (go != null)
			{
				// Every OnDestroy runs while the whole object, its components and children, still exists.
				foreach (MonoBehaviour mb in Subtree(go).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray())
					if (mb.awoken && !mb.destroyed)
						Engine.Call(mb, "OnDestroy");
				foreach (GameObject o in Subtree(go).ToArray())
				{
					foreach (Component c in o.components)
						c.destroyed = true;
					Engine.behaviours.RemoveAll(b => b.owner == o);
					o.destroyed = true;
					Engine.objects.Remove(o);
				}
				go.transform.SetParent(null);
			}
			else if (obj is Component component)
			{
				if (component is MonoBehaviour mb)
				{
					if (mb.awoken)
						Engine.Call(mb, "OnDestroy");
					Engine.behaviours.Remove(mb);
				}
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
			else
				obj.destroyed = true;
		}

		private static IEnumerable<GameObject> Subtree(GameObject go)
		{
			return new[] { go }.Concat(go.transform.children.SelectMany(c => Subtree(c.gameObject)));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			go.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Func<GameObject> factory;
		private bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name = "GameObject", params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.owner = this;
			components.Add(transform);
			Engine.objects.Add(this);
			foreach (Type t in types.Where(t => t != typeof(RectTransform)))
				AddComponent(t);
		}

		internal GameObject(Func<GameObject> factory, string name)
		{
			this.name = name;
			this.factory = factory;
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			// Deactivating sends nothing; Unity sends OnDisable.
			if (!was && activeInHierarchy)
				Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Engine.behaviours.Add(mb);
				Engine.Awaken(mb);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// Calls the named method, of any visibility, on every component that has it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb)
					Engine.Call(mb, methodName, value);
		}

		public static GameObject Find(string name)
		{
			// Matches the name whole; Unity's Find also walks a path with slashes.
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Unknown tags give null here; Unity throws for an undefined tag.
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }

		public Vector3 position
		{
			// Ignores each parent's rotation and scale, which Unity applies.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			if (worldPositionStays)
				position = world;
			if (!was && gameObject.activeInHierarchy)
				Engine.Wake(gameObject);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string childName)
		{
			// Looks at direct children only, by exact name; Unity's Transform.Find also follows
			// paths like "a/b".
			return children.FirstOrDefault(c => c.name == childName);
		}

		public void Rotate(float x, float y, float z)
		{
			// Adds to the Euler angles; Unity turns the object about its own axes instead.
			localEulerAngles += new Vector3(x, y, z);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Rect rect
		{
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}

		public Vector2 offsetMin
		{
			// Measured from localPosition, with no anchors; Unity measures offsets from the
			// anchors.
			get { return (Vector2)localPosition - Vector2.Scale(sizeDelta, pivot); }
			set
			{
				Vector2 change = value - offsetMin;
				sizeDelta -= change;
				localPosition += (Vector3)Vector2.Scale(change, Vector2.one - pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return (Vector2)localPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set
			{
				Vector2 change = value - offsetMax;
				sizeDelta += change;
				localPosition += (Vector3)Vector2.Scale(change, pivot);
			}
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				// Disabling sends no OnDisable, unlike Unity.
				isEnabled = value;
				if (value && this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
					Engine.Call(mb, "OnEnable");
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal float until;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Starts even on an inactive object, which Unity refuses with an error.
			Coroutine co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			Engine.Step(co);
			return co;
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time));
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForSecondsRealtime
	{
		internal float seconds;

		public WaitForSecondsRealtime(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
