/*
 * On Start, finds the NumSlot child and hooks Hide to both game-over and game-clear, so either
 * ending deactivates the label and its children.
 */
using UnityEngine;

public class LevelLableController : MonoBehaviour {
	private Transform numSlot;

	public LevelLableController ()
	{
	}

	private void Start()
	{
		numSlot = transform.Find ("NumSlot");
		var gameController = GameObject.FindWithTag ("GameController").GetComponent<GameController> ();
		gameController.OnGameOver += Hide;
		gameController.OnGameClear += Hide;
	}

	private void Hide()
	{
		gameObject.SetActiveRecursively (false);
	}
}
