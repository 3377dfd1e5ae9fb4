/*
 * Sets up saved progress on the first launch: level 1 is unlocked, and each level from 1 to
 * maxLevel gets zeroed banana, meter and class entries.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour {
	public int maxLevel;
	private void Awake () {
		// A missing "First run" key reads as 0, so this branch runs once per device until the
		// prefs are cleared.
		if(PlayerPrefs.GetInt("First run") == 0) {
			PlayerPrefs.SetInt("First run", 1);
			PlayerPrefs.SetInt("Pass Level", 1);
			for(int i=1; i<=maxLevel; i++) {
				// Keys take the form "Level3/BananaCount", with the level number matching the
				// scene index used by SetClass.
				PlayerPrefs.SetInt("Level" + i + "/BananaCount", 0);
				PlayerPrefs.SetInt("Level" + i + "/MeterCount", 0);
				PlayerPrefs.SetInt("Level" + i + "/Class", 0);
			}
			PlayerPrefs.Save();
		}
	}
}
