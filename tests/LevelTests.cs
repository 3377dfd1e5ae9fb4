/*
 * Play in the example's level scenes, and the rules it rests on: rank thresholds, best-class
 * keeping, the one extra jump in the air and the Next button. The card's Restart, Exit and Next
 * buttons are at (240, 80), (400, 80) and (560, 80); the level holds six bananas.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so this constructor's Game.Boot wipes saved progress
/// and reloads scene 0 before every test. Tests that need stored values set them afterwards.
/// </summary>
public class LevelTests {
	public LevelTests() { Game.Boot(); }

	static void Clear() {
		Game.Monkey.transform.position = new Vector3(26, 0.3f, 0);
		Game.Do("wait 2");
	}

	/// <summary>
	/// This is a point below the ground at x 7. After the wait, the player object is gone and the
	/// GameOver card is up.
	/// </summary>
	static void Fall() {
		Game.Monkey.transform.position = new Vector3(7, -3.1f, 0);
		Game.Do("wait 2");
	}

	/// <summary>
	/// Writes the Counter's Count directly, so a test gets the banana total it wants without
	/// collecting any.
	/// </summary>
	static void SetBananas(int count) { GameObject.FindWithTag("BananaCounter").GetComponent<Counter>().Count = count; }

	static GUIText Hud(string tag) { return GameObject.FindWithTag(tag).GetComponent<GUIText>(); }

	/// <summary>
	/// Reads only the renderer's enabled flag. A hidden Next is still found by path, and clicking
	/// its place then loads nothing, as the end of the Next test shows.
	/// </summary>
	static bool NextShown { get { return GameObject.Find("/CameraUI/GameCard/Buttons/Trans/Next").GetComponent<SpriteRenderer>().enabled; } }

	/// <summary>
	/// Without a click the monkey stays at its start x of -3 for the whole wait. After the click it
	/// moves right, and the UI controller stays off until the run ends.
	/// </summary>
	[Fact]
	public void LevelWaitsForAClickEndsAndTheCardButtonsWork() {
		Application.LoadLevel(1);
		Game.Do("wait 20");
		Assert.Equal(-3, Game.Monkey.transform.position.x);
		Game.Do("click 10 10", "wait 20");
		Assert.True(Game.Monkey.transform.position.x > -2.5f);
		Assert.False(GameObject.Find("CameraUI").GetComponent<UIController>().enabled);
		Fall();
		Assert.True(GameObject.Find("CameraUI").GetComponent<UIController>().enabled);
		Assert.Equal("GameOver", Game.Sprite("/CameraUI/GameCard"));
		// The controller is looked up before Restart. The old reference then compares equal to
		// null, which shows the reload replaced it while the level number stays 1.
		GameObject controller = GameObject.FindWithTag("GameController");
		Game.Do("click 240 80", "wait 1");
		Assert.True(controller == null);
		Assert.Equal(1, Application.loadedLevel);
		// The restarted level waits for a click again before it can be cleared. Exit at (400, 80)
		// then returns to MainScreen.
		Game.Do("click 10 10");
		Clear();
		Assert.Equal("Clear", Game.Sprite("/CameraUI/GameCard"));
		Game.Do("click 400 80", "wait 1");
		Assert.Equal("MainScreen", Application.loadedLevelName);
	}

	/// <summary>
	/// The menu's Admob object is destroyed first, so the one found in level 1 must have been made
	/// by the level.
	/// </summary>
	[Fact]
	public void LevelMakesTheAdmobObjectFromResourcesWhenNoneCameFromTheMenu() {
		GameObject menuAdmob = GameObject.FindWithTag("Admob");
		Object.Destroy(menuAdmob);
		Application.LoadLevel(1);
		Game.Do("wait 2");
		Assert.True(menuAdmob == null);
		Assert.NotNull(GameObject.FindWithTag("Admob").GetComponent<AdMobPlugin>());
	}

	/// <summary>
	/// While help is up, timeScale is 0. A click hides both sprites and restores 1, and key A
	/// brings the help back. A second load of level 2 starts without it, so the first showing is
	/// remembered.
	/// </summary>
	[Fact]
	public void HelpShowsOnTheFirstPlayOfLevel2UntilAMouseReleaseAndAgainOnA() {
		Application.LoadLevel(2);
		Game.Do("wait 2");
		SpriteRenderer helper = GameObject.FindWithTag("Helper").GetComponent<SpriteRenderer>(), darker = GameObject.Find("Darker").GetComponent<SpriteRenderer>();
		Assert.True(helper.enabled && darker.enabled);
		Assert.Equal(0, Time.timeScale);
		Game.Do("click 10 10");
		Assert.False(helper.enabled || darker.enabled);
		Assert.Equal(1, Time.timeScale);
		Game.Do("key A");
		Assert.True(helper.enabled);
		Game.Do("click 10 10");
		Application.LoadLevel(2);
		Game.Do("wait 2");
		Assert.False(GameObject.FindWithTag("Helper").GetComponent<SpriteRenderer>().enabled);
	}

	/// <summary>
	/// Both files are deleted first, so their presence proves this run wrote them. Two C presses
	/// give 0.png and then 1.png.
	/// </summary>
	[Fact]
	public void SpacePausesAndCSavesNumberedScreenshots() {
		Game.Play(1);
		Game.Do("key Space");
		float x = Game.Monkey.transform.position.x;
		Game.Do("wait 5");
		Assert.Equal(x, Game.Monkey.transform.position.x);
		Game.Do("key Space");
		Assert.Equal(1, Time.timeScale);
		File.Delete("0.png");
		File.Delete("1.png");
		Game.Do("key C", "key C");
		Assert.True(File.Exists("0.png"));
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes("1.png").Take(4));
	}

	/// <summary>
	/// By wait 60 the run speed is 3 and one of the six bananas is taken, leaving five and the HUD
	/// text "1 ". Three clicks follow but only two Jump sounds are printed. The joined output is
	/// counted by splitting: two hits give three pieces.
	/// </summary>
	[Fact]
	public void MonkeyRunsJumpsOnceMoreInTheAirTakesBananasAndFalls() {
		Game.Play(1);
		Game.Do("wait 60");
		Rigidbody2D body = Game.Monkey.rigidbody2D;
		Assert.Equal(3, body.velocity.x, 3);
		Assert.Equal("1 ", Hud("BananaCounter").text);
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("Banana").Length);
		string sounds = Game.Output("click 10 10");
		Assert.InRange(body.velocity.y, 4, 5);
		sounds += Game.Output("wait 10", "click 10 10", "wait 5", "click 10 10");
		Assert.Equal(2, sounds.Split("Sound: Jump").Length - 1);
		Fall();
		Assert.Null(GameObject.FindWithTag("Player"));
	}

	/// <summary>
	/// Camera x is monkey x + 1.2, and Clouds and Trees shift by -0.11 and -0.8 of it. For example,
	/// camera x 10 puts them at -1.1 and -8. The metre text is (int)(x + 3), so the start x of -3
	/// reads "0 m" and x 4.7 reads "7 m".
	/// </summary>
	[Fact]
	public void CameraFollowsForwardWithParallaxZoomsOnAJumpAndCountsMetres() {
		Game.Play(1);
		Game.Do("wait 100");
		Transform camera = GameObject.FindWithTag("MainCamera").transform, monkey = Game.Monkey.transform;
		Assert.Equal(monkey.position.x + 1.2f, camera.position.x, 3);
		Assert.Equal(-0.11f * camera.position.x, GameObject.Find("Clouds").transform.localPosition.x, 3);
		Assert.Equal(-0.8f * camera.position.x, GameObject.Find("Trees").transform.localPosition.x, 3);
		Assert.Equal((int)(monkey.position.x + 3) + " m", Hud("MetreCounter").text);
		Game.Do("click 10 10", "wait 15");
		Assert.True(camera.position.y > 1 && camera.camera.orthographicSize > 3);
		// Moving the monkey back leaves camera x unchanged, so the camera only follows forward.
		// Near x 27.5 the camera passes 28, and at 29.5 it no longer moves, so it has a right-hand
		// limit.
		float x = camera.position.x;
		monkey.position = new Vector3(-2, 3, 0);
		Game.Do("wait 1");
		Assert.Equal(x, camera.position.x);
		monkey.position = new Vector3(27.5f, 0.3f, 0);
		Game.Do("wait 1");
		x = camera.position.x;
		Assert.True(x > 28);
		monkey.position = new Vector3(29.5f, 0.3f, 0);
		Game.Do("wait 1");
		Assert.Equal(x, camera.position.x);
	}

	/// <summary>
	/// The metre counter appends " m" and BananaCounter a single space. A BananaCounter on a new
	/// object updates its text right when BananaCount is assigned, with no wait.
	/// </summary>
	[Fact]
	public void CountersShowTheCountAndTheirFormat() {
		Application.LoadLevel(1);
		Game.Do("wait 2");
		Counter metres = GameObject.FindWithTag("MetreCounter").GetComponent<Counter>();
		metres.Count = 12;
		Assert.Equal("12 m", metres.guiText.text);
		BananaCounter bananas = new GameObject("Bananas").AddComponent<BananaCounter>();
		bananas.BananaCount = 5;
		Assert.Equal("5 ", bananas.guiText.text);
	}

	/// <summary>
	/// Scores are right-aligned in three digit slots. Four bananas leave Slot1 and Slot2 empty with
	/// "4" in Slot3, and the cleared run's 29 metres fill Slot2 and Slot3.
	/// </summary>
	[Fact]
	public void CardShowsTheCountsInDigitsAndHidesTheHudAndLabel() {
		Game.Play(1);
		SetBananas(4);
		Clear();
		Assert.True(GameObject.Find("GameCard").GetComponent<Animator>().GetBool("ShowCard"));
		Assert.Null(Game.Sprite("/CameraUI/GameCard/BananaScore/Slot1"));
		Assert.Null(Game.Sprite("/CameraUI/GameCard/BananaScore/Slot2"));
		Assert.Equal("4", Game.Sprite("/CameraUI/GameCard/BananaScore/Slot3"));
		Assert.Equal("2", Game.Sprite("/CameraUI/GameCard/MetreScore/Slot2"));
		Assert.Equal("9", Game.Sprite("/CameraUI/GameCard/MetreScore/Slot3"));
		Assert.False(Hud("BananaCounter").enabled || Hud("MetreCounter").enabled);
		Assert.Null(GameObject.Find("LevelLable"));
	}

	/// <summary>
	/// Of six bananas, clears with 6, 5, 4 and 3 show S, A, B and C and store class 1 to 4, smaller
	/// being better. A game over shows one rank lower and stores 0, while the banana count is
	/// stored either way.
	/// </summary>
	[Theory]
	[InlineData(6, true, "S", 1)]
	[InlineData(5, true, "A", 2)]
	[InlineData(4, true, "B", 3)]
	[InlineData(3, true, "C", 4)]
	[InlineData(6, false, "A", 0)]
	[InlineData(5, false, "B", 0)]
	[InlineData(4, false, "C", 0)]
	public void RankFollowsTheBananaShareAndGameOverIsOneLower(int bananas, bool clear, string rank, int stored) {
		Game.Play(1);
		SetBananas(bananas);
		if (clear) Clear(); else Fall();
		Assert.Equal(rank, Game.Sprite("/CameraUI/GameCard/Class"));
		Assert.Equal(stored, PlayerPrefs.GetInt("Level1/Class"));
		Assert.Equal(bananas, PlayerPrefs.GetInt("Level1/BananaCount"));
	}

	/// <summary>
	/// The stored class 2 beats this run's class 4, so it is kept, as is the metre record 50 over
	/// this run's 29. Pass Level still moves from 1 to 2 because level 1 was cleared.
	/// </summary>
	[Fact]
	public void ClearKeepsTheBestClassAndRecordsAndAdvancesPassLevel() {
		PlayerPrefs.SetInt("Pass Level", 1);
		PlayerPrefs.SetInt("Level1/Class", 2);
		PlayerPrefs.SetInt("Level1/MeterCount", 50);
		Game.Play(1);
		SetBananas(3);
		Clear();
		Assert.Equal("C", Game.Sprite("/CameraUI/GameCard/Class"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level1/Class"));
		Assert.Equal(50, PlayerPrefs.GetInt("Level1/MeterCount"));
		Assert.Equal(2, PlayerPrefs.GetInt("Pass Level"));
	}

	/// <summary>
	/// Next shows after level 1 is cleared and loads level 2. A game over in level 3 and a clear of
	/// level 20 both hide it, and in level 20 a click on its place leaves that level loaded.
	/// </summary>
	[Fact]
	public void NextLoadsTheFollowingLevelOnlyWhenPassedAndNotTheLast() {
		PlayerPrefs.SetInt("needHelp", 0);
		Game.Play(1);
		Clear();
		Assert.True(NextShown);
		Game.Do("click 560 80", "wait 1");
		Assert.Equal(2, Application.loadedLevel);
		PlayerPrefs.SetInt("Pass Level", 3);
		Game.Play(3);
		Fall();
		Assert.False(NextShown);
		Game.Play(20);
		Clear();
		Assert.False(NextShown);
		Game.Do("click 560 80", "wait 1");
		Assert.Equal(20, Application.loadedLevel);
	}

	/// <summary>
	/// More than two BgWood pieces lie with y in -1.6..-0.8, and the farthest end reaches the
	/// view's right edge. After a move to x 20, exactly one piece ends left of the view, and the
	/// right edge is still covered.
	/// </summary>
	[Fact]
	public void SceneryIsSpawnedAheadInItsBandsAndDroppedBehind() {
		Game.Play(1);
		Camera camera = GameObject.FindWithTag("MainCamera").camera;
		GameObject[] woods = Object.FindObjectsOfType<GameObject>().Where(g => g.name == "BgWood").ToArray();
		Assert.True(woods.Length > 2);
		Assert.All(woods, w => Assert.InRange(w.transform.position.y, -1.6f, -0.8f));
		Assert.True(woods.Max(w => w.transform.Find("end").position.x) >= camera.ViewportToWorldPoint(new Vector3(1, 0)).x);
		Game.Monkey.transform.position = new Vector3(20, 0.3f, 0);
		Game.Do("wait 2");
		float left = camera.ViewportToWorldPoint(new Vector3(0, 0)).x;
		woods = Object.FindObjectsOfType<GameObject>().Where(g => g.name == "BgWood").ToArray();
		Assert.Single(woods, w => w.transform.Find("end").position.x < left);
		Assert.True(woods.Max(w => w.transform.Find("end").position.x) >= camera.ViewportToWorldPoint(new Vector3(1, 0)).x);
	}

	/// <summary>
	/// With the monkey on Wood3, the wood stays kinematic through wait 5 and falls within the next
	/// wait 10, ending below y -0.25. With isWait off, it drops after wait 1. Wood2 keeps turning
	/// within -20..20, and started at 30 it stays in 10..50.
	/// </summary>
	[Fact]
	public void WoodDropsAfterWaitTimeOfPlayerContactOrAtOnceAndTheRotatorSwings() {
		Game.Play(1);
		Rigidbody2D wood = GameObject.Find("Wood3").rigidbody2D;
		Game.Monkey.transform.position = new Vector3(15, 0.3f, 0);
		Game.Do("wait 5");
		Assert.True(wood.isKinematic);
		Game.Do("wait 10");
		Assert.False(wood.isKinematic);
		Assert.True(wood.transform.position.y < -0.25f);
		Game.Play(1);
		GameObject.Find("Wood3").GetComponent<FallingWood>().isWait = false;
		Game.Monkey.transform.position = new Vector3(15, 0.3f, 0);
		Game.Do("wait 1");
		Assert.False(GameObject.Find("Wood3").rigidbody2D.isKinematic);
		Transform rotator = GameObject.Find("Wood2").transform;
		float angle = rotator.eulerAngles.z;
		Game.Do("wait 10");
		Assert.NotEqual(angle, rotator.eulerAngles.z);
		Assert.InRange(rotator.eulerAngles.z, -20, 20);
		Application.LoadLevel(1);
		Game.Do("wait 1");
		GameObject.Find("Wood2").transform.eulerAngles = new Vector3(0, 0, 30);
		Game.Do("wait 10");
		Assert.InRange(GameObject.Find("Wood2").transform.eulerAngles.z, 10, 50);
	}

	/// <summary>
	/// Only the width is set, and at 960 the sky's x scale is 1.2. Its y scale is the camera size
	/// over 3, so a zoom to 3.6 gives 1.2.
	/// </summary>
	[Fact]
	public void SkyFitsTheScreenAspectAndFollowsTheZoom() {
		Screen.width = 960;
		Game.Play(1);
		Transform sky = GameObject.Find("Sky").transform;
		Assert.Equal(1.2f, sky.localScale.x, 3);
		Game.Do("click 10 10", "wait 15");
		Camera camera = GameObject.FindWithTag("MainCamera").camera;
		Assert.True(camera.orthographicSize > 3);
		Assert.Equal(camera.orthographicSize / 3, sky.localScale.y, 3);
	}

	/// <summary>
	/// The Title material gets its three fade values while the level is only loaded, not started;
	/// each is checked to three places.
	/// </summary>
	[Fact]
	public void FadingTextGetsTheMarkersViewportHeights() {
		Application.LoadLevel(1);
		Game.Do("wait 2");
		Material material = GameObject.Find("Title").GetComponent<SpriteRenderer>().material;
		Assert.Equal(0.2667f, material.GetFloat("_FadeStart"), 3);
		Assert.Equal(0.5f, material.GetFloat("_FadeEnd"), 3);
		Assert.Equal(0.3333f, material.GetFloat("_FadeOrigin"), 3);
	}

	/// <summary>
	/// The banana list is read once before the loop, and each banana is reached by moving the
	/// monkey onto it. Perfect must not play before the last one, and afterwards it lies inside the
	/// UI camera's view.
	/// </summary>
	[Fact]
	public void PerfectPlaysInTheUiViewWhenTheLastBananaIsTaken() {
		Game.Play(1);
		Animator perfect = GameObject.Find("Perfect").GetComponent<Animator>();
		foreach (GameObject banana in GameObject.FindGameObjectsWithTag("Banana")) {
			Assert.False(perfect.GetBool("IsPlaying"));
			Game.Monkey.transform.position = banana.transform.position;
			Game.Do("wait 2");
		}
		Assert.True(perfect.GetBool("IsPlaying"));
		Vector3 view = GameObject.FindWithTag("CameraUI").camera.WorldToViewportPoint(perfect.transform.position);
		Assert.InRange(view.x, 0, 1);
		Assert.InRange(view.y, 0, 1);
	}
}
