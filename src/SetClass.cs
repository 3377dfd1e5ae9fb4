/*
 * Grades the finished level from the share of bananas collected and saves the best results in
 * PlayerPrefs. On game over it only shows a grade sprite and saves best banana and meter counts.
 * On clear it also stores a class code and unlocks the next level. Banana and meter totals come
 * from Counter components at fixed UI paths.
 */
using UnityEngine;

public class SetClass : MonoBehaviour {
	public Sprite SClass;
	public Sprite AClass;
	public Sprite BClass;
	public Sprite CClass;
	
	private GameObject bananaCounter;
	private GameObject metreCounter;
	private GameObject classSlot;
	private int maxBanana;
	private GameController gameController;
	// Use this for initialization
	void Awake () {
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		// Counted in Awake, before any banana is collected and destroyed, so this is the level's
		// full total.
		maxBanana = GameObject.FindGameObjectsWithTag("Banana").Length;
		bananaCounter = GameObject.Find("/CameraUI/UI/BananaCounter");
		metreCounter = GameObject.Find("/CameraUI/UI/MetreCounter");
		classSlot = transform.Find("Class").gameObject;
		gameController.OnGameOver += delegate {
			int bananaCount = bananaCounter.GetComponent<Counter>().Count;
			int meterCount = metreCounter.GetComponent<Counter>().Count;
			
			SpriteRenderer classRenderer = classSlot.GetComponent<SpriteRenderer>();
			// On game over the grade tops out at A: a full haul shows A, above 80% shows B, and
			// anything else shows C. No class code is saved here.
			if((float)bananaCount / maxBanana >= 1) {
				classRenderer.sprite = AClass;
			} else if((float)bananaCount / maxBanana > 0.8f) {
				classRenderer.sprite = BClass;
			} else {
				classRenderer.sprite = CClass;
			}
			
			// Banana and meter records are only ever raised, never lowered.
			if(PlayerPrefs.GetInt("Level" + Application.loadedLevel + "/BananaCount") < bananaCount) {
				PlayerPrefs.SetInt("Level" + Application.loadedLevel + "/BananaCount", bananaCount);
			}
			if(PlayerPrefs.GetInt("Level" + Application.loadedLevel + "/MeterCount") < meterCount) {
				PlayerPrefs.SetInt("Level" + Application.loadedLevel + "/MeterCount", meterCount);
			}
			PlayerPrefs.Save();
		};
		gameController.OnGameClear += delegate {
			int bananaCount = bananaCounter.GetComponent<Counter>().Count;
			int meterCount = metreCounter.GetComponent<Counter>().Count;
			
			SpriteRenderer classRenderer = classSlot.GetComponent<SpriteRenderer>();
			// Class codes run 1 = S, 2 = A, 3 = B, 4 = C, with 0 meaning no grade yet, so a lower
			// nonzero code is better. For example, 9 of 10 bananas (0.9) gives A, and 8 of 10
			// (0.8, not above 0.8) gives B.
			if((float)bananaCount / maxBanana == 1) {
				classRenderer.sprite = SClass;
				if(PlayerPrefs.GetInt("Level" + Application.loadedLevel + "/Class") != 1)
					PlayerPrefs.SetInt("Level" + Application.loadedLevel + "/Class", 1);
			} else if((float)bananaCount / maxBanana > 0.8f) {
				classRenderer.sprite = AClass;
				// Writes only if the stored grade is worse than A or missing. A stored 3 becomes
				// 2, but a stored 1 stays.
				if(PlayerPrefs.GetInt("Level" + Application.loadedLevel + "/Class") > 2 || PlayerPrefs.GetInt("Level" + Application.loadedLevel + "/Class") == 0)
					PlayerPrefs.SetInt("Level" + Application.loadedLevel + "/Class", 2);
			} else if((float)bananaCount / maxBanana > 0.5f) {
				classRenderer.sprite = BClass;
				if(PlayerPrefs.GetInt("Level" + Application.loadedLevel + "/Class") > 3 || PlayerPrefs.GetInt("Level" + Application.loadedLevel + "/Class") == 0)
					PlayerPrefs.SetInt("Level" + Application.loadedLevel + "/Class", 3);
			} else {
				classRenderer.sprite = CClass;
				// C is written only over an empty or existing C entry, so it never replaces a
				// better grade.
				if(PlayerPrefs.GetInt("Level" + Application.loadedLevel + "/Class") == 4 || PlayerPrefs.GetInt("Level" + Application.loadedLevel + "/Class") == 0)
					PlayerPrefs.SetInt("Level" + Application.loadedLevel + "/Class", 4);
			}
			
			if(PlayerPrefs.GetInt("Level" + Application.loadedLevel + "/BananaCount") < bananaCount) {
				PlayerPrefs.SetInt("Level" + Application.loadedLevel + "/BananaCount", bananaCount);
			}
			if(PlayerPrefs.GetInt("Level" + Application.loadedLevel + "/MeterCount") < meterCount) {
				PlayerPrefs.SetInt("Level" + Application.loadedLevel + "/MeterCount", meterCount);
			}
			
			// Clearing the highest unlocked level unlocks the next one. Replaying an earlier level
			// leaves it as it is.
			if(Application.loadedLevel >= PlayerPrefs.GetInt("Pass Level")) {
				PlayerPrefs.SetInt("Pass Level", Application.loadedLevel + 1);
			}
			PlayerPrefs.Save();
		};
	}
}
