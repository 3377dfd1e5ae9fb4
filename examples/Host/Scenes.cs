/*
 * The scenes, built in code as the engine would load them: just the objects, names, tags, layers,
 * children and inspector values that the game's scripts look up. Sprites and sounds are blank named
 * placeholders. Scene 0 is MainScreen, scenes 1..20 are Level1..Level20.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Each scene is a builder that the engine runs on every load of it, so a level starts fresh each
/// time; the prefabs made once in Boot are shared by every load.
/// </summary>
public static class Scenes {
	/// <summary>
	/// These are layer indexes, not masks: the masks below shift them, so 1 &lt;&lt; UI is 32 and 1
	/// &lt;&lt; Ground is 256.
	/// </summary>
	const int UI = 5, Ground = 8, BananaLayer = 9, GuideLayer = 10;

	// Registers the prefabs and scenes, then loads scene 0.
	public static void Boot() {
		// Reset comes first so that calling Boot again starts from empty lists. Otherwise AddScene
		// would append after the old scenes, and scene 0 would no longer be the MainScreen built
		// here.
		Engine.Reset();
		// The size is set before any scene loads, so everything that runs from Load onward sees
		// 800 x 480.
		Screen.width = 800;
		Screen.height = 480;
		// Ten objects named "0" to "9", each with a sprite of the same name. They are registered
		// without a resource name, so they leave the scene and can be reached only through this
		// array, which the level buttons get as numSprite.
		GameObject[] digits = Enumerable.Range(0, 10).Select(i => Prefab(null, Make(i.ToString(), null, 0, 0, 0, i.ToString()))).ToArray();
		GameObject admob = Make("Admob", null, 0, 0);
		admob.tag = "Admob";
		admob.AddComponent<AdmobController>();
		// Registered under "Admob", so Resources.Load("Admob", ...) finds it. The same object also
		// reaches the menu as its Admob field.
		Prefab("Admob", admob);
		// Both are built and made prefabs before any scene exists; MainScreen only hands out
		// references to them.
		GameObject card = CreditsCard(), picker = LevelPicker(digits);
		// These are templates for SpawnController. As prefabs they never show in a level; only
		// their clones do.
		GameObject[] scenery = { Piece("BgWood", null, 0, 0), Piece("Ivy", null, 0, 0), Piece("Hill", null, 0, 0), Piece("Cloud", null, 0, 0) };
		foreach (GameObject piece in scenery) Prefab(null, piece);
		// The lambda keeps the prefab references and rebuilds the menu's own objects on each load
		// of scene 0.
		Engine.AddScene("MainScreen", () => MainScreen(card, picker, admob));
		for (int n = 1; n <= 20; n++) {
			// A fresh copy per pass, because the lambda runs later at load. Capturing n itself
			// would give every level the value 21 that ends the loop.
			int level = n;
			Engine.AddScene("Level" + n, () => Level(level, scenery));
		}
		// Builds MainScreen, then wakes its behaviours.
		Engine.Load(0);
	}

	/// <summary>
	/// Removing the object from the roots hides it from Find and frame messages. A null name means
	/// only code holding the reference can clone it.
	/// </summary>
	static GameObject Prefab(string resourceName, GameObject prefab) {
		Engine.AddPrefab(resourceName, prefab);
		return prefab;
	}

	// An object at a local position, with a sprite of the given name where one is given.
	static GameObject Make(string name, Transform parent, float x, float y, float z = 0, string sprite = null) {
		// The new object starts as a root at the origin. Setting the parent keeps that world
		// point, so localPosition must be set after it for x, y and z to be local to the parent.
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		// The sprite is a bare name; nothing is drawn.
		if (sprite != null) g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
		return g;
	}

	/// <summary>
	/// The sprite carries the button's own name. The UI layer puts the button under the whatIsUI
	/// masks of the UIControllers, and width and height are the collider's size in world units.
	/// </summary>
	static GameObject Button(string name, Transform parent, float x, float y, float z, float width, float height) {
		GameObject g = Make(name, parent, x, y, z, name);
		g.layer = UI;
		g.AddComponent<UIButton>();
		g.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
		return g;
	}

	/// <summary>
	/// At z -10 the camera lies in front of the scene's objects. In Unity an orthographic size is
	/// half the view's height, so this camera sees 6 units up and, at 800 x 480, 10 across.
	/// </summary>
	static GameObject Camera(string name, string tag, float x, float y) {
		GameObject g = Make(name, null, x, y, -10);
		g.tag = tag;
		g.AddComponent<Camera>().orthographicSize = 3;
		return g;
	}

	static void Sky(Transform parent) {
		// At z 30 the sky lies behind every other object built here.
		Make("Sky", parent, 0, 0, 30, "Sky").AddComponent<SkyController>();
	}

	static void MainScreen(GameObject card, GameObject picker, GameObject admob) {
		Camera("Main Camera", "MainCamera", 0, 0).AddComponent<UIController>().whatIsUI = 1 << UI;
		GameObject data = Make("GameController", null, 0, 0);
		data.tag = "GameController";
		// This is tagged GameController, like each level's controller object, but this one holds
		// the player's data, with 20 levels to match the 20 level scenes.
		data.AddComponent<PlayerData>().maxLevel = 20;
		Sky(null);
		var menu = Make("MainScreen", null, 0, 0).AddComponent<MainScreenController>();
		// The three buttons are one unit apart. Each is 0.8 high, leaving a 0.2 gap.
		menu.playButton = MenuButton("Play", 0.5f);
		menu.creditButton = MenuButton("Credits", -0.5f);
		menu.exitButton = MenuButton("Exit", -1.5f);
		menu.card = card;
		menu.levelSelector = picker;
		menu.Admob = admob;
	}

	static GameObject MenuButton(string name, float y) {
		GameObject button = Button(name, null, 0, y, 0, 2, 0.8f);
		// The click sound sits on each button's own AudioSource.
		button.AddComponent<AudioSource>().clip = new AudioClip { name = "ButtonClick" };
		button.AddComponent<UISound>();
		return button;
	}

	static GameObject CreditsCard() {
		// At z -1 the card lies in front of the menu at z 0.
		GameObject card = Make("Credits", null, 0, 0, -1, "Credits");
		card.AddComponent<CreditController>();
		// The card's world z is -2. The 0.8 square spans x 3.6 to 4.4 and y 2.0 to 2.8, near the
		// top right of the 10 x 6 view.
		Button("Mark", card.transform, 4, 2.4f, -1, 0.8f, 0.8f);
		return Prefab(null, card);
	}

	// BlackBG covers the screen behind the level buttons, which scroll on Scroll/Levels.
	static GameObject LevelPicker(GameObject[] digits) {
		GameObject picker = Make("LevelSelector", null, 0, 0, -1);
		picker.AddComponent<LevelSelector>();
		// The 10 x 6 box matches the camera's whole view, so it takes clicks anywhere behind the
		// level buttons.
		Button("BlackBG", picker.transform, 0, 0, 0, 10, 6);
		GameObject scroll = Make("Scroll", picker.transform, 0, 0, -1);
		scroll.AddComponent<UIScrollable>().targetName = "Levels";
		Make("Upper", scroll.transform, 0, 80.38799f);
		Make("Lower", scroll.transform, 0, -2.297552f);
		GameObject levels = Make("Levels", scroll.transform, 0, 0);
		// With no gravity, Levels moves only when something moves its body.
		levels.AddComponent<Rigidbody2D>().gravityScale = 0;
		Sprite[] classes = new[] { "NoClass", "S", "A", "B", "C" }.Select(s => new Sprite { name = s }).ToArray();
		for (int n = 1; n <= 20; n++) {
			// Rows step 4.4 down from 4.3: Level1 at 4.3, Level2 at -0.1, Level20 at 4.3 - 19 *
			// 4.4 = -79.3. Each button is 3 high, leaving 1.4 between rows.
			GameObject button = Button("Level" + n, levels.transform, 0, 4.3f - (n - 1) * 4.4f, 0, 6, 3);
			UIButton ui = button.GetComponent<UIButton>();
			ui.isScrollable = true;
			ui.scrollableParent = scroll;
			LevelSelectorText text = button.AddComponent<LevelSelectorText>();
			text.currentLevel = n;
			text.numSprite = digits;
			text.classSprite = classes;
			text.characterOffset = new Vector3(0.3f, 0, 0);
			Make("Lock", button.transform, 2.5f, 0.8f, -0.1f, "Lock");
			// Class sits under LevelLable and has a renderer with no sprite yet.
			Make("Class", Make("LevelLable", button.transform, -2.5f, 0.8f, -0.1f).transform, 0.8f, 0).AddComponent<SpriteRenderer>();
			// Both children are named Numerator; their parents' names tell them apart in a path
			// such as BananaInfo/Numerator.
			Make("Numerator", Make("BananaInfo", button.transform, -2, -0.6f, -0.1f, "BananaIcon").transform, 1.2f, 0);
			Make("Numerator", Make("MetreInfo", button.transform, 1, -0.6f, -0.1f, "MetreIcon").transform, 1.2f, 0);
		}
		return Prefab(null, picker);
	}

	// A piece of scenery with the points SpawnController places the next one by.
	static GameObject Piece(string name, Transform parent, float x, float y) {
		// The markers are children, so they move with the piece. A piece at x -5 has its start at
		// -6, its end at -4 and spawnPointFar at -2.
		GameObject piece = Make(name, parent, x, y, 0, name);
		Make("start", piece.transform, -1, 0);
		Make("end", piece.transform, 1, 0);
		Make("spawnPointFar", piece.transform, 3, 0.5f);
		Make("spawnPointNear", piece.transform, 2.2f, 0);
		Make("spawnPointHigh", piece.transform, 2.6f, 1);
		Make("spawnPointLow", piece.transform, 2.6f, -1);
		return piece;
	}

	// Woods with their top at y 0 from x -6 to 32, a gap from 6 to 8; bananas along the way, the
	// guide at 26 and the camera's destination beyond it at 28.
	static void Level(int n, GameObject[] scenery) {
		GameObject control = Make("GameController", null, 0, 0);
		control.tag = "GameController";
		control.AddComponent<GameController>();
		control.AddComponent<SpriteSelector>().spriteNumbers = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();

		// The monkey's 0.6 box, centred on it at y 0.3, has its bottom at 0, the top of Wood1.
		GameObject monkey = Make("Monkey", null, -3, 0.3f, 0, "Monkey");
		monkey.tag = "Player";
		monkey.AddComponent<Rigidbody2D>();
		monkey.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
		monkey.AddComponent<Animator>();
		MonkeyController monkeyController = monkey.AddComponent<MonkeyController>();
		// The check lies at world y 0.3 - 0.35 = -0.05, just inside Wood1, which spans y -0.5 to
		// 0.
		monkeyController.groundCheck = Make("GroundCheck", monkey.transform, 0, -0.35f).transform;
		monkeyController.whatIsGround = 1 << Ground;
		monkeyController.jumpSound = new AudioClip { name = "Jump" };
		monkeyController.maxSpeedx = 3;
		monkeyController.gameOverHeight = -3;

		// Wood1 has its centre at x 0 and is 12 wide; the gap from 6 to 8 follows it. Wood2 spans
		// 8 to 14 with its centre at 11.
		Wood("Wood1", -6, 6);
		Wood("Wood2", 8, 14).AddComponent<WoodRotator>();
		Wood("Wood3", 14, 16).AddComponent<FallingWood>().isWait = true;
		Wood("Wood4", 16, 32);

		GameObject bananas = Make("Bananas", null, 0, 0);
		bananas.layer = BananaLayer;
		bananas.AddComponent<PerfectController>();
		// Bananas at 0, 2 and 4 lie over Wood1, 10 and 12 over Wood2, and 20 over Wood4, each 0.4
		// above the wood's top.
		foreach (float x in new[] { 0f, 2, 4, 10, 12, 20 }) {
			GameObject banana = Make("Banana", bananas.transform, x, 0.4f, 0, "Banana");
			banana.tag = "Banana";
			banana.layer = BananaLayer;
			Trigger(banana, 0.4f, 0.4f);
		}
		Make("Perfect", bananas.transform, 24, 2, 0, "Perfect").AddComponent<Animator>();
		// The whole Bananas object is given here, not a layer mask.
		monkeyController.whatIsBanana = bananas;
		GameObject guide = Make("Guide", null, 26, 0.5f, 0, "Guide");
		guide.layer = GuideLayer;
		// The guide's 0.5 x 2 trigger spans y -0.5 to 1.5, so the monkey meets it at x 26 whether
		// on the wood or jumping.
		Trigger(guide, 0.5f, 2);
		monkeyController.whatIsGuide = guide;
		Make("DestinationChecker", Make("Destination", null, 28, 0).transform, 0, 0);

		// Set at y 1, the camera sees y -2 to 4 and x from 5 left to 5 right of it.
		GameObject camera = Camera("Main Camera", "MainCamera", 0, 1);
		camera.AddComponent<CameraController>();
		// As children of the camera these backdrops move with it. At z 15 and 20 they lie behind
		// the level at z 0 to 1.
		Make("Clouds", camera.transform, 0, 2, 20, "Clouds");
		Make("Hills", camera.transform, 0, -1, 20, "Hills");
		Make("Trees", camera.transform, 0, -1.5f, 15, "Trees");
		Make("Darker", camera.transform, 0, 0, 1, "Darker").GetComponent<SpriteRenderer>().enabled = false;
		Sky(camera.transform);

		// The card and buttons lie far right, where only CameraUI looks.
		GameObject cameraUI = Camera("CameraUI", "CameraUI", 100, 0);
		UIController uiController = cameraUI.AddComponent<UIController>();
		uiController.whatIsUI = 1 << UI;
		// The controller stays off at load.
		uiController.enabled = false;
		// A GUIText's position is its viewport point, so the HUD sits at the world's origin.
		Transform hud = Make("UI", cameraUI.transform, -100, 0, 10).transform;
		// Each counter's text starts as "0 " plus its format: "0 " for bananas and "0 m" for
		// metres.
		GameObject bananaCounter = Counter("BananaCounter", hud, 0.05f, 0.95f, "");
		GameObject metreCounter = Counter("MetreCounter", hud, 0.8f, 0.95f, "m");
		GameObject card = Make("GameCard", cameraUI.transform, 0, 0, 10);
		card.AddComponent<Animator>();
		card.AddComponent<CardController>();
		card.AddComponent<SpriteRenderer>();
		CardInfo info = card.AddComponent<CardInfo>();
		info.clearSprite = new Sprite { name = "Clear" };
		info.gameOverSprite = new Sprite { name = "GameOver" };
		SetClass setClass = card.AddComponent<SetClass>();
		setClass.SClass = new Sprite { name = "S" };
		setClass.AClass = new Sprite { name = "A" };
		setClass.BClass = new Sprite { name = "B" };
		setClass.CClass = new Sprite { name = "C" };
		Make("Class", card.transform, 2.5f, 1, -0.1f).AddComponent<SpriteRenderer>();
		// Each score reads the counter it is given, one row above the other on the card.
		Score("BananaScore", card.transform, 0.6f, bananaCounter);
		Score("MetreScore", card.transform, -0.4f, metreCounter);
		Transform trans = Make("Trans", Make("Buttons", card.transform, 0, 0).transform, 0, 0).transform;
		// The three 1.5-wide buttons, centred 2 apart, leave 0.5 between each pair.
		Button("Restart", trans, -2, -2, -0.1f, 1.5f, 0.8f);
		Button("Exit", trans, 0, -2, -0.1f, 1.5f, 0.8f);
		Button("Next", trans, 2, -2, -0.1f, 1.5f, 0.8f).AddComponent<NextButtonController>();
		GameObject lable = Make("LevelLable", cameraUI.transform, -3.5f, 2.5f, 10, "Level");
		lable.AddComponent<LevelLableController>();
		// The digit's sprite is the level number as text, for example "12".
		Make("NumSlot", lable.transform, 0.8f, 0, 0, n.ToString());
		// Local z 9 gives world z -1, in front of the card at z 0; the renderer starts hidden.
		GameObject helper = Make("Helper", cameraUI.transform, 0, 0, 9, "Helper");
		helper.tag = "Helper";
		helper.GetComponent<SpriteRenderer>().enabled = false;
		helper.AddComponent<Animator>();
		helper.AddComponent<HelperController>();

		SpawnController spawner = Make("Spawner", null, 0, 0).AddComponent<SpawnController>();
		// At z 5 the scenery lies behind the level but in front of the backdrops.
		Transform back = Make("Scenery", null, 0, 0, 5).transform;
		// Each last piece starts at x -5, left of the monkey, at a height inside its range below.
		spawner.lastWood = Piece("BgWood", back, -5, -1.2f);
		spawner.lastIvy = Piece("Ivy", back, -5, 3.2f);
		spawner.lastHill = Piece("Hill", back, -5, -0.8f);
		spawner.lastClound = Piece("Cloud", back, -5, 2.8f);
		// Each list holds one template, the prefab made in Boot, so every spawned piece is a clone
		// of it.
		spawner.Woods = new[] { scenery[0] };
		spawner.Ivys = new[] { scenery[1] };
		spawner.Hills = new[] { scenery[2] };
		spawner.Clouds = new[] { scenery[3] };
		spawner.minWoodHight = -1.6f; spawner.maxWoodHight = -0.8f;
		spawner.minIvyHight = 3; spawner.maxIvyHight = 3.5f;
		spawner.minHillHight = -1; spawner.maxHillHight = -0.5f;
		spawner.minCloudHight = 2.3f; spawner.maxCloudHight = 3.3f;

		Make("Title", null, 0, 2.5f, 0, "Level " + n).AddComponent<FadeOutText>();
		Make("FadeEnd", null, 0, 3.5f);
		Make("FadeStart", null, 0, 2.8f);
		Make("FadeOrigin", null, 0, 2);
	}

	// A solid wood from x left to right with its top at y 0, kinematic until something drops it.
	static GameObject Wood(string name, float left, float right) {
		// With its centre at y -0.25 and a height of 0.5, the wood's top is at 0 and its bottom at
		// -0.5. At z 1 it lies behind the monkey.
		GameObject wood = Make(name, null, (left + right) / 2, -0.25f, 1, "Wood");
		wood.layer = Ground;
		wood.AddComponent<BoxCollider2D>().size = new Vector2(right - left, 0.5f);
		wood.AddComponent<Rigidbody2D>().isKinematic = true;
		return wood;
	}

	static void Trigger(GameObject g, float width, float height) {
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = true;
	}

	static GameObject Counter(string name, Transform hud, float x, float y, string format) {
		GameObject g = Make(name, hud, x, y);
		// The tag equals the name, so a counter can be found by tag as well.
		g.tag = name;
		g.AddComponent<GUIText>().text = "0 " + format;
		g.AddComponent<Counter>().formatString = format;
		g.AddComponent<GUITextDisableScript>();
		return g;
	}

	// Three digit slots on the card for the count of one counter.
	static void Score(string name, Transform card, float y, GameObject counter) {
		// Three slots sit 0.6 apart: left, centre and right.
		CardCounter score = Make(name, card, 0, y, -0.1f).AddComponent<CardCounter>();
		score.counter = counter;
		score.slot1 = Make("Slot1", score.transform, -0.6f, 0);
		score.slot2 = Make("Slot2", score.transform, 0, 0);
		score.slot3 = Make("Slot3", score.transform, 0.6f, 0);
		foreach (GameObject slot in new[] { score.slot1, score.slot2, score.slot3 }) slot.AddComponent<SpriteRenderer>();
	}
}
