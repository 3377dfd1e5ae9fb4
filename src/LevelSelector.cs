/*
 * Sets up the level-picker panel. It restores the scroll position, closes on a background click,
 * unlocks the last level once five levels have class 1, and attaches load handlers only to
 * unlocked level buttons.
 */
using UnityEngine;

public class LevelSelector : MonoBehaviour {
	void Start () {
		
		GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
		PlayerData playerData = gameController.GetComponent<PlayerData>();
		GameObject blackBG = transform.Find("BlackBG").gameObject;
		
		Transform Levels = transform.Find("Scroll/Levels");
		// The scroll y comes from PlayerPrefs, with a fixed default when none is saved. Each level
		// load saves the current y so the picker reopens there.
		Levels.position = new Vector3(Levels.position.x, PlayerPrefs.GetFloat("LevelsPosition", -2.297552f), Levels.position.z);
		blackBG.GetComponent<UIButton> ().OnClick += () => {
			Destroy(gameObject);
		};

		// get 5 star if there are five class 1 levels
		int classCounter = 0; 
		// The scan runs only until Get5S is stored. Finding the fifth class-1 level also moves the
		// scroll to a fixed stored y.
		if(PlayerPrefs.GetInt("Get5S", 0) == 0) {
			for(int i = 1; i <= gameController.GetComponent<PlayerData>().maxLevel; i++) {
				if(PlayerPrefs.GetInt("Level" + i + "/Class", 0) == 1) {
					classCounter++;
					if(classCounter == 5) {
						PlayerPrefs.SetInt("Get5S", 1);
						PlayerPrefs.SetFloat("LevelsPosition", 80.38799f);
						Levels.position = new Vector3(Levels.position.x, 80.38799f, Levels.position.z);
						break;
					}
				}
			}
		}
		
		for(int i = 0; i < gameController.GetComponent<PlayerData>().maxLevel; i++){
			string path = string.Format("Scroll/Levels/Level{0}", i + 1);
			GameObject button = transform.Find(path).gameObject;
			// newLevel is copied on each pass so every lambda captures its own index. Button
			// Level(i+1) loads scene index i+1 and is live when Pass Level is at least i+1, or
			// when it is the last level and Get5S is set.
			int newLevel = i;
			if (PlayerPrefs.GetInt("Pass Level") >= newLevel + 1
				|| (PlayerPrefs.GetInt("Get5S",0)==1 && i== gameController.GetComponent<PlayerData>().maxLevel - 1)) {
				button.GetComponent<UIButton> ().OnClick += () => {
					Application.LoadLevel(newLevel+1);
					PlayerPrefs.SetFloat("LevelsPosition", Levels.position.y);	
				};
			}
		}
	}
}
