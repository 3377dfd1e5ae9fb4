/*
 * Plays the score-card entrance by setting the Animator's ShowCard flag when GameController raises
 * game over or game clear. Both subscriptions are removed in OnDestroy.
 */
using UnityEngine;

public class CardController : MonoBehaviour {
    private GameController gameController;
    private Animator animator;

    void Start(){
        gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        animator = gameObject.GetComponent<Animator>();
        gameController.OnGameOver += ShowCard;
        gameController.OnGameClear += ShowCard;
    }

    void OnDestroy()
    {
        gameController.OnGameOver -= ShowCard;        
        gameController.OnGameClear -= ShowCard;
    }

    void ShowCard()
    {
        animator.SetBool("ShowCard", true);
    }
}
