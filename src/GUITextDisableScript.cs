/*
 * Hides the attached GUIText as soon as GameController raises game over or game clear.
 */
using UnityEngine;

public class GUITextDisableScript : MonoBehaviour {
	private GameController gameController;

	void Start () {
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		gameController.OnGameOver += () => { guiText.enabled = false; };
		gameController.OnGameClear += () => { guiText.enabled = false; };
	}
}
