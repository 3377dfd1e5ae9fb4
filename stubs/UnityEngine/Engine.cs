/*
 * Stand-in for the Unity engine, written from the game's calls: the frame loop, scenes, time, input,
 * screen, saved preferences, resources and the log. Engine holds the few calls a host makes: register
 * scenes and prefabs, load the first scene, run a frame; Input takes the mouse and keys it sets.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
	internal static List<GameObject> roots = new List<GameObject>();
	internal static List<Object> toDestroy = new List<Object>();
	internal static bool building = true;
	static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
	internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
	internal static int pendingLoad = -1;
	public static bool quit { get; internal set; }

	// Forgets every scene, prefab and object; saved preferences stay, as on a restart.
	public static void Reset() {
		roots.Clear(); toDestroy.Clear(); scenes.Clear(); resources.Clear();
		building = true; pendingLoad = -1; quit = false;
		Time.timeScale = 1;
		Input.Reset();
	}

	public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

	// A prefab is no part of any scene: nothing finds it or sends it messages, only its clones.
	public static void AddPrefab(string resourceName, GameObject prefab) {
		roots.Remove(prefab);
		prefab.prefab = true;
		if (resourceName != null) resources[resourceName] = prefab;
	}

	internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }
	internal static int sceneCount { get { return scenes.Count; } }
	internal static string SceneName(int index) { return scenes[index].name; }

	// Destroys what is not kept, builds the scene, then wakes every new behaviour.
	public static void Load(int index) {
		foreach (GameObject root in roots.ToList()) if (!root.kept) DestroyNow(root);
		Application.loadedLevel = index;
		Time.timeSinceLevelLoad = 0;
		building = true;
		scenes[index].build();
		building = false;
		Console.WriteLine("Scene loaded: " + scenes[index].name + " (" + index + ")");
		foreach (GameObject root in roots.ToList()) Awaken(root);
	}

	public static void Frame() {
		// Each frame lasts a fixed Physics2D.step times timeScale, whereas Unity measures
		// deltaTime from real frame time.
		Time.deltaTime = Physics2D.step * Time.timeScale;
		Time.timeSinceLevelLoad += Time.deltaTime;
		List<MonoBehaviour> behaviours = Active().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		foreach (MonoBehaviour b in behaviours)
			if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
		if (Time.timeScale > 0) {
			// FixedUpdate and the physics step run exactly once per frame here; Unity runs them
			// zero or more times, as many fixed steps as fit in the frame.
			foreach (MonoBehaviour b in behaviours) if (Runs(b) && b.started) Call(b, "FixedUpdate");
			Physics2D.Step();
		}
		foreach (MonoBehaviour b in behaviours) if (Runs(b) && b.started) Call(b, "Update");
		Input.EndFrame();
		// Only game objects are destroyed here. A component given to Destroy stays in place, where
		// Unity removes it at the end of the frame.
		foreach (GameObject g in toDestroy.OfType<GameObject>().ToList()) DestroyNow(g);
		toDestroy.Clear();
		if (pendingLoad >= 0) { int index = pendingLoad; pendingLoad = -1; Load(index); }
	}

	static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

	// Every active object of the scene, parents before children.
	internal static IEnumerable<GameObject> Active() {
		var stack = new Stack<GameObject>(roots.Where(r => r.activeSelf).Reverse());
		while (stack.Count > 0) {
			GameObject g = stack.Pop();
			yield return g;
			for (int i = g.transform.children.Count - 1; i >= 0; i--)
				if (g.transform.children[i].gameObject.activeSelf) stack.Push(g.transform.children[i].gameObject);
		}
	}

	// Awake for each behaviour of an active object in the scene that has not had it.
	internal static void Awaken(GameObject g) {
		Transform root = g.transform;
		while (root.parent != null) root = root.parent;
		if (root.gameObject.prefab || !g.activeInHierarchy) return;
		foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
		foreach (Transform child in g.transform.children.ToList()) Awaken(child.gameObject);
	}

	static void DestroyNow(GameObject g) {
		if (g.destroyed) return;
		foreach (Component c in g.components) {
			if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
			c.destroyed = true;
		}
		g.destroyed = true;
		foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
		if (g.transform.parent != null && !g.transform.parent.gameObject.destroyed) g.transform.parent.children.Remove(g.transform);
		roots.Remove(g);
	}

	internal static void Send(GameObject g, string message, object argument) {
		foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, message, argument);
	}

	static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

	// As in Unity, an exception in a script is logged and the frame goes on.
	static void Call(MonoBehaviour b, string message, params object[] arguments) {
		if (!methods.TryGetValue((b.GetType(), message), out MethodInfo method))
			methods[(b.GetType(), message)] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		try {
			method?.Invoke(b, arguments);
		} catch (TargetInvocationException e) {
			Console.Error.WriteLine(e.InnerException);
		}
	}
}

public static class Time {
	public static float deltaTime { get; internal set; }
	public static float timeScale { get; set; }
	public static float timeSinceLevelLoad { get; internal set; }
}

/// <summary>
/// Only four key codes exist here, unlike Unity's full KeyCode enum.
/// </summary>
public enum KeyCode { A, C, Space, Mouse0 }

public static class Input {
	static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
	/// <summary>
	/// This is settable so the host can move the mouse; Unity's is read-only.
	/// </summary>
	public static Vector3 mousePosition { get; set; }
	public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
	public static bool GetKey(KeyCode key) { return held.Contains(key); }
	public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
	public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
	internal static void EndFrame() { before = new HashSet<KeyCode>(held); }
	internal static void Reset() { held.Clear(); before.Clear(); mousePosition = Vector3.zero; }
}

public static class Screen {
	/// <summary>
	/// Settable here; in Unity, Screen.width and height are read-only.
	/// </summary>
	public static int width { get; set; }
	public static int height { get; set; }
}

public static class Application {
	public static int loadedLevel { get; internal set; }
	public static string loadedLevelName { get { return Engine.SceneName(loadedLevel); } }
	public static int levelCount { get { return Engine.sceneCount; } }

	// The scene loads at the end of the frame.
	public static void LoadLevel(int index) {
		if (index < 0 || index >= levelCount) Debug.Log("Error: scene " + index + " couldn't be loaded: it is not in the build");
		else Engine.pendingLoad = index;
	}
	public static void LoadLevel(string name) {
		if (Engine.SceneIndex(name) < 0) Debug.Log("Error: scene '" + name + "' couldn't be loaded: it is not in the build");
		else Engine.pendingLoad = Engine.SceneIndex(name);
	}
	public static void Quit() { Engine.quit = true; }

	// Nothing is rendered here, so the shot is a blank (black) PNG of the screen's size.
	public static void CaptureScreenshot(string filename) {
		var pixels = new MemoryStream();
		using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true)) z.Write(new byte[(Screen.width * 3 + 1) * Screen.height]);
		var header = new byte[13];
		BinaryPrimitives.WriteInt32BigEndian(header, Screen.width);
		BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), Screen.height);
		header[8] = 8; header[9] = 2;
		using (var file = File.Create(filename)) {
			file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(file, "IHDR", header);
			Chunk(file, "IDAT", pixels.ToArray());
			Chunk(file, "IEND", new byte[0]);
		}
	}
	static void Chunk(Stream file, string type, byte[] data) {
		byte[] typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
		var number = new byte[4];
		BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
		file.Write(number);
		file.Write(typed);
		BinaryPrimitives.WriteUInt32BigEndian(number, Crc32.HashToUInt32(typed));
		file.Write(number);
	}
}

// Kept in PlayerPrefs.txt in the working folder, a line a key: name, tab, type, tab, value.
public static class PlayerPrefs {
	const string file = "PlayerPrefs.txt";
	static Dictionary<string, object> values;

	static Dictionary<string, object> Values {
		get {
			if (values != null) return values;
			values = new Dictionary<string, object>();
			if (File.Exists(file))
				foreach (string[] line in File.ReadAllLines(file).Select(l => l.Split('\t')))
					values[line[0]] = line[1] == "int" ? int.Parse(line[2], CultureInfo.InvariantCulture) : (object)float.Parse(line[2], CultureInfo.InvariantCulture);
			return values;
		}
	}

	public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
	public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
	public static void SetInt(string key, int value) { Values[key] = value; }
	public static void SetFloat(string key, float value) { Values[key] = value; }
	/// <summary>
	/// Writes only when called; Unity also writes preferences to disk when the application quits.
	/// </summary>
	public static void Save() {
		File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + ((IFormattable)p.Value).ToString(null, CultureInfo.InvariantCulture)));
	}
	public static void DeleteAll() { Values.Clear(); File.Delete(file); }
}

// The prefabs the host registered by name.
public static class Resources {
	/// <summary>
	/// Only names given to AddPrefab with a resource name resolve; Unity loads assets from the
	/// project's Resources folders.
	/// </summary>
	public static Object Load(string path, Type systemTypeInstance) {
		return Engine.resources.TryGetValue(path, out Object o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
	}
}

public static class Debug {
	public static void Log(object message) { Console.WriteLine(message); }
}
}
