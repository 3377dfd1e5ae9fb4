/*
 * The example's MainScreen: the menu, the credits card, the level picker and its buttons,
 * first-run progress and the Admob object. The menu camera shows 10 x 6 units at 80 px a unit.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts at a fresh MainScreen with no saved progress. Clicks are in pixels at 80 px a
/// unit, so an 80 px move is one world unit.
/// </summary>
public class MenuTests {
	public MenuTests() { Game.Boot(); }

	static Transform Levels { get { return GameObject.Find("LevelSelector").transform.Find("Scroll/Levels"); } }

	/// <summary>
	/// The picker button plays the click sound and opens LevelSelector. The next two clicks leave
	/// the picker closed and the credits Card open, and (720, 432) closes the Card. The button at
	/// (400, 120) prints Quit and sets Engine.quit.
	/// </summary>
	[Fact]
	public void MenuButtonsOpenThePickerAndCreditsAndQuitWithTheirSound() {
		Assert.Contains("Sound: ButtonClick", Game.Output("click 400 280", "wait 1"));
		Assert.NotNull(GameObject.Find("LevelSelector"));
		Game.Do("click 400 220", "click 400 200", "wait 1");
		Assert.Null(GameObject.Find("LevelSelector"));
		Assert.NotNull(GameObject.Find("Card"));
		Game.Do("click 720 432", "wait 1");
		Assert.Null(GameObject.Find("Card"));
		Assert.Contains("Quit", Game.Output("click 400 120"));
		Assert.True(Engine.quit);
	}

	/// <summary>
	/// A saved scroll of 1 opens the list at y 1. Level 2 is open because Pass Level is 2, and
	/// clicking it keeps 1 as the saved scroll.
	/// </summary>
	[Fact]
	public void PickerOpensAtTheSavedScrollAndALevelClickLoadsItAndSavesTheScroll() {
		PlayerPrefs.SetFloat("LevelsPosition", 1);
		PlayerPrefs.SetInt("Pass Level", 2);
		Game.Do("click 400 280", "wait 1");
		Assert.Equal(1, Levels.position.y);
		Game.Do("click 400 312", "wait 1");
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetFloat("LevelsPosition"));
	}

	/// <summary>
	/// With no saved scroll the list starts at -2.297552. An 80 px drag, one unit, must move it
	/// more than 0.8, and the wait after release carries it further. The drag loads no level.
	/// </summary>
	[Fact]
	public void DragScrollsTheListAndTheReleaseFlingsIt() {
		Game.Do("click 400 280", "wait 1");
		Assert.Equal(-2.297552f, Levels.position.y);
		Game.Do("drag 400 100 400 180");
		float y = Levels.position.y;
		Assert.True(y > -2.297552f + 0.8f);
		Game.Do("wait 1");
		Assert.True(Levels.position.y > y);
		Assert.Equal(0, Application.loadedLevel);
	}

	/// <summary>
	/// Five class-1 records set Get5S and unlock Level20 though Pass Level is 1. The list then
	/// opens at 80.38799, where (400, 327) loads level 20.
	/// </summary>
	[Fact]
	public void FiveSRanksUnlockTheLastLevelAndMoveTheList() {
		for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt("Level" + i + "/Class", 1);
		PlayerPrefs.SetInt("Pass Level", 1);
		Game.Do("click 400 280", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("Get5S"));
		Assert.Equal(80.38799f, Levels.position.y);
		Assert.False(Levels.Find("Level20/Lock").gameObject.activeSelf);
		Game.Do("click 400 327", "wait 1");
		Assert.Equal(20, Application.loadedLevel);
	}

	/// <summary>
	/// Record digits run right to left from the Numerator's x, 0.3 apart. In 42 the "4" is 0.3 left
	/// of the "2", and in 305 the "3" is 0.6 left of the "5". Level 2 is beyond Pass Level 1, so it
	/// shows its lock, hides its records and loads nothing on a click.
	/// </summary>
	[Fact]
	public void UnlockedButtonsSpellTheirRecordsAndLockedOnesHideThemAndStayShut() {
		PlayerPrefs.SetInt("Pass Level", 1);
		PlayerPrefs.SetInt("Level1/BananaCount", 42);
		PlayerPrefs.SetInt("Level1/MeterCount", 305);
		PlayerPrefs.SetInt("Level1/Class", 2);
		Game.Do("click 400 280", "wait 1");
		Transform level1 = Levels.Find("Level1"), bananas = level1.Find("BananaInfo/Numerator"), metres = level1.Find("MetreInfo/Numerator");
		Assert.False(level1.Find("Lock").gameObject.activeSelf);
		Assert.Equal("A", level1.Find("LevelLable/Class").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(bananas.position.x, bananas.Find("2").position.x, 3);
		Assert.Equal(bananas.position.x - 0.3f, bananas.Find("4").position.x, 3);
		Assert.Equal(metres.position.x, metres.Find("5").position.x, 3);
		Assert.Equal(metres.position.x - 0.6f, metres.Find("3").position.x, 3);
		Transform level2 = Levels.Find("Level2");
		Assert.True(level2.Find("Lock").gameObject.activeSelf);
		Assert.False(level2.Find("BananaInfo").gameObject.activeSelf);
		Assert.False(level2.Find("MetreInfo").gameObject.activeSelf);
		Game.Do("click 400 100", "wait 1");
		Assert.Equal(0, Application.loadedLevel);
	}

	/// <summary>
	/// The default of -1 makes the 0 read prove a record was stored on first run. The second
	/// Scenes.Boot keeps the values changed in between, so the first-run setup runs only once.
	/// </summary>
	[Fact]
	public void FirstRunStoresZeroRecordsAndOnlyLevel1OpenOnceAndLaterStartsKeepProgress() {
		Assert.Equal(1, PlayerPrefs.GetInt("First run"));
		Assert.Equal(0, PlayerPrefs.GetInt("Level20/MeterCount", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("Pass Level"));
		PlayerPrefs.SetInt("Level3/BananaCount", 7);
		PlayerPrefs.SetInt("Pass Level", 4);
		Scenes.Boot();
		Assert.Equal(7, PlayerPrefs.GetInt("Level3/BananaCount"));
		Assert.Equal(4, PlayerPrefs.GetInt("Pass Level"));
	}

	/// <summary>
	/// The Admob object from boot is the same one, and the only one, after a trip to level 1 and
	/// back.
	/// </summary>
	[Fact]
	public void OneAdmobObjectWithItsPluginIsKeptAcrossLoads() {
		GameObject admob = GameObject.FindWithTag("Admob");
		Assert.NotNull(admob.GetComponent<AdMobPlugin>());
		Game.Play(1);
		Application.LoadLevel("MainScreen");
		Game.Do("wait 2");
		Assert.Same(admob, Assert.Single(GameObject.FindGameObjectsWithTag("Admob")));
	}
}
