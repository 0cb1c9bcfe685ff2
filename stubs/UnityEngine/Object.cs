// Stand-in for the Unity engine (not rebuilt): Object, GameObject, Component, Transform, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int instanceId = ++nextId;
		internal bool destroyed;
		string _name = "";
		public virtual string name { get => _name; set => _name = value; }
		public int GetInstanceID() => instanceId;
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
		public override int GetHashCode() => instanceId;

		public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Engine.Clone(original, parent, position, rotation);
		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.DestroyLater(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go.transform.root.gameObject.sceneData = SceneManager.dontDestroy;
		}
		public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().Where(o => !(o is Behaviour b) || b.isActiveAndEnabled).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, isPrefab, awakeDone;
		internal Scene.Data sceneData;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; internal set; }
		public GameObject gameObject => this;
		public Scene scene => new Scene(transform.root.gameObject.sceneData);

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform)) { }
		internal GameObject(string name, Type transformType)
		{
			this.name = name;
			sceneData = Engine.buildingPrefab ? null : Engine.buildingScene ?? SceneManager.activeData;
			isPrefab = Engine.buildingPrefab;
			transform = (Transform)Activator.CreateInstance(transformType);
			transform.gameObject = this;
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy
		{
			get
			{
				if (!active || destroyed || isPrefab) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool before = activeInHierarchy;
			active = value;
			if (!before && activeInHierarchy) Engine.Activate(this);
			else if (before && !activeInHierarchy) Engine.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(transform is RectTransform))
			{
				RectTransform rt = new RectTransform { gameObject = this };
				transform.MoveTo(rt);
				components[0] = rt;
				transform = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type t)
		{
			foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive, true);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool inactive, bool top)
		{
			// the object searched from is always looked at; children switched off only with includeInactive
			if (!inactive && !top && !go.active) return;
			foreach (Component c in go.components) if (!c.destroyed && c is T t) list.Add(t);
			foreach (Transform ch in go.transform.children) Collect(ch.gameObject, list, inactive, false);
		}
		/// <summary>
		/// The walk up the parents never checks whether an object is active, while Unity's
		/// GetComponentInParent without includeInactive returns components on active game objects
		/// only.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) Engine.Call(mb, methodName, value, true);
		}

		public static GameObject Find(string name)
		{
			int slash = name.IndexOf('/', 1);
			string first = slash < 0 ? name.TrimStart('/') : name.Substring(0, slash).TrimStart('/');
			foreach (GameObject root in Engine.roots.ToArray())
			{
				GameObject go = FindDeep(root, first, !name.StartsWith("/"));
				Transform t = go == null ? null : slash < 0 ? go.transform : go.transform.Find(name.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		static GameObject FindDeep(GameObject go, string name, bool deep)
		{
			if (go.destroyed || !go.activeInHierarchy) return null;
			if (go.name == name) return go;
			if (deep) foreach (Transform c in go.transform.children) { GameObject f = FindDeep(c.gameObject, name, true); if (f != null) return f; }
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lpos, lscale = Vector3.one;
		Quaternion lrot = Quaternion.identity;

		internal void MoveTo(Transform t)
		{
			t.parentT = parentT; t.children.AddRange(children); t.lpos = lpos; t.lscale = lscale; t.lrot = lrot;
			foreach (Transform c in children) c.parentT = t;
			if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
		}

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT)) return;
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			bool before = gameObject.activeInHierarchy;
			if (parentT != null) parentT.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parentT = p;
			if (p != null) { p.children.Add(this); gameObject.sceneData = p.root.gameObject.sceneData; gameObject.isPrefab = p.gameObject.isPrefab; }
			else Engine.roots.Add(gameObject);
			if (worldPositionStays)
			{
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				position = wp; rotation = wr;
				lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			bool after = gameObject.activeInHierarchy;
			if (!before && after) Engine.Activate(gameObject);
			else if (before && !after) Engine.Deactivate(gameObject);
		}
		static float Div(float a, float b) => b == 0 ? a : a / b;

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children) if (!c.destroyed && c.gameObject.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Vector3 localPosition { get => lpos; set => lpos = value; }
		public Vector3 localScale { get => lscale; set => lscale = value; }
		public Quaternion localRotation { get => lrot; set => lrot = value; }
		public Vector3 lossyScale => parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale);
		public Quaternion rotation
		{
			get => parentT == null ? lrot : parentT.rotation * lrot;
			set => lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => parentT == null ? lpos : parentT.TransformPoint(lpos);
			set => lpos = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
		}
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) lrot = lrot * q; else rotation = q * rotation;
		}
		public void Rotate(Vector3 axis, float angle) => lrot = lrot * Quaternion.AngleAxis(angle, axis);
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform { }

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken)
				{
					if (value) Engine.Enable(mb); else if (mb.onEnabled) Engine.DisableBehaviour(mb);
				}
			}
		}
		public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				// Unity logs this error and returns null, but this stub returns a Coroutine
				// already marked done, so a caller's null check does not catch the failure.
				return new Coroutine(this, routine) { done = true };
			}
			Coroutine co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}
		public void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.ToArray()) if (co.root == routine) StopCoroutine(co);
		}
		public void StopAllCoroutines() { foreach (Coroutine co in coroutines.ToArray()) StopCoroutine(co); }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		internal float resumeAt;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; root = routine; stack.Push(routine); }

		internal bool Ready(int phase)
		{
			switch (wait)
			{
				case null: return phase == 0;
				case WaitForSeconds _: return phase == 0 && Time.time >= resumeAt;
				case WaitForEndOfFrame _: return phase == 2;
				case WaitForFixedUpdate _: return phase == 1;
				case Coroutine c: return phase == 0 && c.done;
				case AsyncOperation op: return phase == 0 && op.isDone;
				default: return phase == 0;
			}
		}

		internal void Step()
		{
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; break; }
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				wait = y;
				if (y is WaitForSeconds ws) resumeAt = Time.time + ws.seconds;
				return;
			}
			done = true;
			owner.coroutines.Remove(this);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { }
	/// <summary>
	/// Header, Tooltip and Range here drop their arguments, unlike Unity's, which keep them in
	/// readonly fields such as header, tooltip, min and max.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// The type is ignored here, so AddComponent adds nothing extra, while Unity adds the required
	/// component when the component carrying this attribute is added.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
