/*
 * Stand-in for the AdMob plug-in: it shows no ads. The Admob object it sits on is kept across scene
 * loads, as the game's comments say of it.
 */
using UnityEngine;

public class AdMobPlugin : MonoBehaviour {
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
}
