/*
 * Stand-in for the Unity engine, written from the game's calls: cameras, sprites, text, materials,
 * animators and sound. Nothing is drawn or heard: each keeps plain state that the host can read,
 * and PlayOneShot prints the clip it plays.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine {

// An orthographic camera: the view is 2 x orthographicSize high and as wide as the screen's aspect.
public class Camera : Behaviour {
	public float orthographicSize = 5;

	Vector3 Half { get { return new Vector3(orthographicSize * Screen.width / Screen.height, orthographicSize, 1); } }

	public Vector3 ViewportToWorldPoint(Vector3 v) {
		Vector3 p = transform.position;
		return new Vector3(p.x + (v.x * 2 - 1) * Half.x, p.y + (v.y * 2 - 1) * Half.y, p.z + v.z);
	}
	public Vector3 WorldToViewportPoint(Vector3 w) {
		Vector3 p = transform.position;
		return new Vector3(((w.x - p.x) / Half.x + 1) / 2, ((w.y - p.y) / Half.y + 1) / 2, w.z - p.z);
	}
	public Vector3 ScreenToWorldPoint(Vector3 s) {
		return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
	}
}

public class Renderer : Component {
	public bool enabled = true;
	[NonSerialized] Material _material;
	public Material material { get { return _material ?? (_material = new Material()); } }
}

public class SpriteRenderer : Renderer {
	public Sprite sprite;
}

// A named blank placeholder.
public class Sprite : Object {}

public class Material : Object {
	readonly Dictionary<string, float> floats = new Dictionary<string, float>();
	public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
	public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float v) ? v : 0; }
}

// Its transform's position is its place in viewport space (0..1), as in Unity.
public class GUIText : Behaviour {
	public string text = "";
}

public class Animator : Behaviour {
	// Read back by the host's screen.
	public readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();
	public void SetBool(string name, bool value) { parameters[name] = value; }
	public void SetFloat(string name, float value) { parameters[name] = value; }
	public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
}

public class AudioClip : Object {}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public void PlayOneShot(AudioClip clip) { Console.WriteLine("Sound: " + (clip ? clip.name : "none")); }
}
}
