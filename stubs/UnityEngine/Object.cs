// Stand-in for the game engine (UnityEngine): objects, components, the scene hierarchy and the
// script lifecycle, run on the simulated clock of Engine. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Clones the whole hierarchy; references inside it are pointed at the clones.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = source.CloneTree(map);
			foreach (object clone in map.Values) if (clone is Component c) c.RepointFields(map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Enter();
			return (Object)map[original];
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			if (t > 0f) { Engine.After(t, () => Destroy(obj)); return; }
			// Takes effect at once and sends neither OnDisable nor OnDestroy, where Unity destroys
			// at the end of the frame and calls both.
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c && !(c is Transform)) { c.gameObject.components.Remove(c); c.destroyed = true; }
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.Live())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; internal set; } = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public GameObject gameObject { get { return this; } }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && !Engine.building) c.Wake();
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			// Only activation wakes scripts; turning an object off sends no OnDisable, unlike
			// Unity.
			if (!was && activeInHierarchy) Enter();
		}

		/// <summary>Wakes every component of the active part of this hierarchy.</summary>
		internal void Enter()
		{
			if (!activeInHierarchy || Engine.building) return;
			foreach (Component c in components.ToList()) c.Wake();
			foreach (Transform child in transform.children.ToList()) child.gameObject.Enter();
		}

		public static GameObject Find(string name)
		{
			return Engine.Live().FirstOrDefault(go => go.activeInHierarchy && go.name == name);
		}

		/// <summary>Calls the named method, of any access, on every script of this object; no receiver is no error.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToList())
			{
				MethodInfo m = Engine.Method(c.GetType(), methodName);
				if (m == null || c.destroyed) continue;
				ParameterInfo[] p = m.GetParameters();
				// A string value is converted to a non-string parameter with the invariant
				// culture, so "2.5" reaches a float parameter as 2.5f, while Unity passes the
				// value unconverted.
				object[] args = p.Length == 0 ? null : new[] { value is string s && p[0].ParameterType != typeof(string) ? Convert.ChangeType(s, p[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) : value };
				Engine.Guard(() =>
				{
					if (m.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
				});
			}
		}

		public void BroadcastMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			SendMessage(methodName, value);
			foreach (Transform child in transform.children.ToList()) child.gameObject.BroadcastMessage(methodName, value);
		}

		internal GameObject CloneTree(Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(name) { activeSelf = activeSelf };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				Component cc = c.Copy();
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children)
			{
				GameObject childCopy = child.gameObject.CloneTree(map);
				childCopy.transform.SetParentLocal(copy.transform);
			}
			return copy;
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyTree();
			if (transform.parent != null) transform.parent.children.Remove(transform);
			foreach (Component c in components) c.destroyed = true;
			destroyed = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(gameObject, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found)
		{
			if (!go.activeInHierarchy) return;
			found.AddRange(go.components.OfType<T>());
			foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
		}

		internal Component Copy()
		{
			// A shallow copy of every field, private ones included: lists, plain class objects and
			// arrays of non-Object elements are shared with the original, where Unity's
			// Instantiate gives the clone its own copies of serialized data.
			Component c = (Component)MemberwiseClone();
			c.awoken = false;
			if (c is MonoBehaviour mb) mb.started = false;
			return c;
		}

		/// <summary>Fields that point into the cloned hierarchy are pointed at the clones.</summary>
		internal void RepointFields(Dictionary<object, object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(this);
					if (v is Array array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						Array copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) != null && map.TryGetValue(copy.GetValue(i), out object e)) copy.SetValue(e, i);
						f.SetValue(this, copy);
					}
					else if (v != null && map.TryGetValue(v, out object mapped)) f.SetValue(this, mapped);
				}
		}

		internal virtual void Wake() { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: setting it calls neither OnEnable nor OnDisable, where Unity's enabled
		/// property does.
		/// </summary>
		public bool enabled = true;
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			// Adds only the parents' positions, ignoring their rotation and scale, unlike Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Setting the parent keeps the world position, as the engine does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set { Vector3 world = position; SetParentLocal(value); position = world; }
		}

		internal void SetParentLocal(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public void Translate(float x, float y, float z) { localPosition = localPosition + new Vector3(x, y, z); }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override void Wake()
		{
			if (!awoken) { awoken = true; Call("Awake"); }
			if (enabled && gameObject.activeInHierarchy && !destroyed) Call("OnEnable");
		}

		internal void Call(string method)
		{
			MethodInfo m = Engine.Method(GetType(), method);
			if (m != null && m.GetParameters().Length == 0 && !destroyed) Engine.Guard(() => m.Invoke(this, null));
		}

		public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Schedule(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.Method(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float wakeAt;
		internal int steppedFrame;
		internal bool done;

		/// <summary>Runs to the next yield: null waits a frame, WaitForSeconds its time, an IEnumerator runs inside.</summary>
		internal void Step()
		{
			while (stack.Count > 0)
			{
				if (!owner || !owner.gameObject.activeInHierarchy) break;
				IEnumerator top = stack.Peek();
				bool more = false, failed = true;
				Engine.Guard(() => { more = top.MoveNext(); failed = false; });
				if (failed) break;
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator inner) { stack.Push(inner); continue; }
				// Any other yielded value waits one frame, a Coroutine included, which Unity
				// instead waits on until it ends.
				wakeAt = y is WaitForSeconds w ? Engine.time + w.seconds : Engine.time;
				steppedFrame = Engine.frame;
				return;
			}
			done = true;
		}
	}
}
