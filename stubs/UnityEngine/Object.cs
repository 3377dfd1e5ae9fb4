/*
 * Stand-in for the Unity engine, written from the game's calls: objects, game objects, components,
 * behaviours and transforms. A destroyed object equals null and tests false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

#pragma warning disable 660, 661
public class Object {
	string _name;
	internal bool destroyed;
	public virtual string name { get { return _name; } set { _name = value; } }

	public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
	public static bool operator ==(Object a, Object b) { return (!a || !b) ? !a && !b : ReferenceEquals(a, b); }
	public static bool operator !=(Object a, Object b) { return !(a == b); }

	public static Object Instantiate(Object original) { return Clone(original, null, Quaternion.identity); }
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
	public static void Destroy(Object obj) { Engine.toDestroy.Add(obj); }
	public static T[] FindObjectsOfType<T>() where T : Object {
		return Engine.Active().SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
	}
	public static void DontDestroyOnLoad(Object target) {
		Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
		while (t.parent != null) t = t.parent;
		t.gameObject.kept = true;
	}

	// Copies the whole hierarchy with its components; references into it point at the copies.
	static Object Clone(Object original, Vector3? position, Quaternion rotation) {
		GameObject source = original is Component c ? c.gameObject : (GameObject)original;
		var map = new Dictionary<Object, Object>();
		GameObject copy = CopyTree(source, null, map);
		foreach (var pair in map)
			if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
		copy.name = source.name + "(Clone)";
		if (position.HasValue) {
			copy.transform.position = position.Value;
			copy.transform.rotation = rotation;
		}
		Engine.Awaken(copy);
		return map[original];
	}

	static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
		var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
		map[source] = copy;
		map[source.transform] = copy.transform;
		if (parent != null) copy.transform.SetParent(parent, false);
		copy.transform.localPosition = source.transform.localPosition;
		copy.transform.localScale = source.transform.localScale;
		copy.transform.eulerAngles = source.transform.eulerAngles;
		foreach (Component component in source.components)
			if (!(component is Transform)) map[component] = copy.Add(component.GetType(), false);
		foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
		return copy;
	}

	// Unity copies what the inspector serializes: a script's public fields and the engine's own state.
	static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
		for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
			bool script = t.Assembly != typeof(Object).Assembly;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				// Private script fields are never copied, even those Unity would copy because they
				// carry SerializeField.
				if (f.IsDefined(typeof(NonSerializedAttribute)) || (script && !f.IsPublic)) continue;
				object value = f.GetValue(from);
				if (value is Object o && map.ContainsKey(o)) value = map[o];
				else if (value is Object[] array) {
					var remapped = (Object[])array.Clone();
					for (int i = 0; i < array.Length; i++)
						if (array[i] != null && map.ContainsKey(array[i])) remapped[i] = map[array[i]];
					value = remapped;
				}
				f.SetValue(to, value);
			}
		}
	}
}

public class GameObject : Object {
	internal List<Component> components = new List<Component>();
	internal bool kept, prefab;
	public string tag = "Untagged";
	public int layer;
	public bool activeSelf { get; internal set; }
	public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
	public Transform transform { get; private set; }
	public Camera camera { get { return GetComponent<Camera>(); } }
	public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

	public GameObject(string name) {
		this.name = name;
		activeSelf = true;
		transform = (Transform)Add(typeof(Transform), false);
		Engine.roots.Add(this);
	}

	public T AddComponent<T>() where T : Component { return (T)Add(typeof(T), true); }

	internal Component Add(Type type, bool require) {
		if (require)
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) Add(r.type, true);
		var component = (Component)Activator.CreateInstance(type, true);
		component.gameObject = this;
		components.Add(component);
		if (require && !Engine.building) Engine.Awaken(this);
		return component;
	}

	public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
	public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

	/// <summary>
	/// This only sets the flag. No OnEnable or OnDisable is sent, and an object first activated
	/// here gets no Awake, where Unity sends each of these as it applies.
	/// </summary>
	public void SetActive(bool value) { activeSelf = value; }
	public void SetActiveRecursively(bool state) {
		activeSelf = state;
		foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
	}

	// A name, or a path from a root object such as "/CameraUI/UI/BananaCounter"; active objects only.
	public static GameObject Find(string name) {
		if (!name.Contains("/")) return Engine.Active().FirstOrDefault(g => g.name == name);
		string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
		foreach (GameObject root in Engine.roots.Where(r => r.name == parts[0] && r.activeSelf)) {
			Transform found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
			if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
		}
		return null;
	}
	public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
	public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Active().Where(g => g.tag == tag).ToArray(); }
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform { get { return gameObject.transform; } }
	public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	/// <summary>
	/// Read-only here; Unity's Component.tag can also be set.
	/// </summary>
	public string tag { get { return gameObject.tag; } }
	public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	public Camera camera { get { return GetComponent<Camera>(); } }
	public GUIText guiText { get { return GetComponent<GUIText>(); } }
	public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
}

public class Behaviour : Component {
	/// <summary>
	/// A plain field: changing it sends no OnEnable or OnDisable, unlike Unity's enabled property.
	/// </summary>
	public bool enabled = true;
}

// The engine calls Awake, Start, Update, FixedUpdate, OnDestroy and the physics messages by name.
public class MonoBehaviour : Behaviour {
	[NonSerialized] internal bool awoken, started;
}

public class Transform : Component {
	Transform _parent;
	internal List<Transform> children = new List<Transform>();
	public Vector3 localPosition;
	public Vector3 localScale = new Vector3(1, 1, 1);
	public Vector3 eulerAngles;

	/// <summary>
	/// Adds the parents' offsets only, ignoring their rotation and scale, which Unity's position
	/// applies.
	/// </summary>
	public Vector3 position {
		get { return _parent == null ? localPosition : _parent.position + localPosition; }
		set { localPosition = _parent == null ? value : value - _parent.position; }
	}
	// Only the angle about z, the one a 2D game turns.
	public Quaternion rotation {
		get { float half = eulerAngles.z * Mathf.Deg2Rad / 2; return new Quaternion(0, 0, (float)Math.Sin(half), (float)Math.Cos(half)); }
		set { eulerAngles = new Vector3(0, 0, 2 * (float)Math.Atan2(value.z, value.w) * Mathf.Rad2Deg); }
	}
	public Transform parent { get { return _parent; } set { SetParent(value, true); } }
	public int childCount { get { return children.Count; } }

	internal void SetParent(Transform value, bool keepWorld) {
		Vector3 world = position;
		if (_parent != null) _parent.children.Remove(this); else Engine.roots.Remove(gameObject);
		_parent = value;
		if (_parent != null) _parent.children.Add(this); else Engine.roots.Add(gameObject);
		if (keepWorld) position = world;
	}

	public Transform Find(string name) {
		Transform t = this;
		foreach (string part in name.Split('/')) {
			t = t.children.FirstOrDefault(c => c.name == part);
			if (t == null) return null;
		}
		return t;
	}
	public Transform FindChild(string name) { return Find(name); }
	public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute {
	public Type type;
	public RequireComponent(Type requiredComponent) { type = requiredComponent; }
}

public class HideInInspector : Attribute {}
}
