/*
 * Sets the card's sprite to the clear image or the game-over image when GameController raises the
 * matching event. This lets one card object serve both outcomes.
 */
using UnityEngine;

public class CardInfo : MonoBehaviour {
    public Sprite clearSprite;
    public Sprite gameOverSprite;

    private GameController gameController;

	void Start () {
        gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        gameController.OnGameClear += () => 
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = clearSprite;
            };
        gameController.OnGameOver += () => 
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = gameOverSprite;
            };
	}
}
