// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour, with Unity's lookups (Find, tags, GetComponent), SendMessage, Instantiate and Destroy.
// The lifecycle and the frames that drive them are in Engine.cs.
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

		/// <summary>
		/// Only a GameObject can be cloned here, and passing a component throws
		/// InvalidCastException. Unity instead copies that component's whole object and returns the
		/// copied component.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = Engine.Clone((GameObject)original, position, rotation);
			return go;
		}
		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			// A component is removed at once and the delay t is ignored. Unity removes it at the
			// end of the frame or after t seconds.
			if (obj is Component)
			{
				((Component)obj).gameObject.components.Remove((Component)obj);
				obj.destroyed = true;
				if (obj is MonoBehaviour) Engine.behaviours.Remove((MonoBehaviour)obj);
				return;
			}
			Engine.destroys.Add(new KeyValuePair<GameObject, double>((GameObject)obj, Engine.time + t));
		}
		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, inScene;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			if (!Engine.prefabMode) Engine.Register(this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			if (inScene) Engine.Enlist(c, true);
			return c;
		}
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in transform.Tree()) t.gameObject.activeSelf = state;
			if (state && inScene) Engine.Wake(transform.Tree().Select(t => t.gameObject));
		}
		public void SetActive(bool state)
		{
			activeSelf = state;
			if (state && inScene) Engine.Wake(transform.Tree().Select(t => t.gameObject));
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, true); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, true); }
		internal void SendMessage(string methodName, object value, bool requireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				{
					MethodInfo m = Engine.Method(b.GetType(), methodName, -1);
					if (m == null) continue;
					received = true;
					object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
					object r = Engine.Call(b, m, args);
					if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
				}
			if (!received && requireReceiver) Engine.Print("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		/// <summary>
		/// Only the whole name is matched, so a path such as "a/b" finds nothing unless an object
		/// has that exact name. Unity follows such a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that no object carries gives null here, and so does a tag that was never defined.
		/// For an undefined tag, Unity throws an exception instead.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.Live().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }
		public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
			}
		}
		internal void SetParentLocal(Transform p) { parentT = p; p.children.Add(this); }
		internal IEnumerable<Transform> Tree() { yield return this; foreach (Transform c in children.ToList()) foreach (Transform t in c.Tree()) yield return t; }
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position);
		}
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
	}
}
