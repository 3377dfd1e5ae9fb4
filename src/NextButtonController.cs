/*
 * Makes this object a button that loads the next scene by build index. When the game is cleared or
 * over, it hides and disables the button if the next level is not yet unlocked or this is the last
 * scene. SetClass subscribes to OnGameClear in Awake, before this Start, so its handler runs first
 * and may already have raised "Pass Level".
 */
using UnityEngine;

public class NextButtonController : MonoBehaviour {
	private GameController gameController;
	// Use this for initialization
	private void Start () {
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		GetComponent<UIButton>().OnClick += delegate {
			Application.LoadLevel(Application.loadedLevel + 1);
		};
		gameController.OnGameClear += delegate {
			// Hidden when the stored pass level is at or below the current scene index, or when
			// this is the last scene. For example, in scene 3 with "Pass Level" 3 it hides; with
			// "Pass Level" 4 it stays, unless 3 is the final index.
			if(PlayerPrefs.GetInt("Pass Level") <= Application.loadedLevel || Application.loadedLevel >= Application.levelCount - 1) {
				GetComponent<SpriteRenderer>().enabled = false;
				GetComponent<UIButton>().enabled = false;
				GetComponent<Collider2D>().enabled = false;
			} 
		};
		gameController.OnGameOver += delegate {
			if(PlayerPrefs.GetInt("Pass Level") <= Application.loadedLevel || Application.loadedLevel >= Application.levelCount - 1) {
				GetComponent<SpriteRenderer>().enabled = false;
				GetComponent<UIButton>().enabled = false;
				GetComponent<Collider2D>().enabled = false;
			} 
		};
	}
}
