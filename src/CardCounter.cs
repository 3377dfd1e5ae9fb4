/*
 * When a level ends, draws the linked counter's value as up to three digit sprites on the score
 * card. The digit sprites come from the SpriteSelector on the GameController object.
 */
using UnityEngine;

public class CardCounter : MonoBehaviour {
    
        
    public GameObject slot1, slot2, slot3;
    public GameObject counter;
    private SpriteSelector spriteSelector;

    private GameController gameController;
    
    
	// Use this for initialization
	void Start () {
        gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        spriteSelector = GameObject.FindWithTag("GameController").GetComponent<SpriteSelector>();
        gameController.OnGameClear += SetNumber;
        gameController.OnGameOver += SetNumber;
	}

    void SetNumber()
    {
        int result = counter.GetComponent<Counter>().Count;
        // Digits are split into hundreds, tens and ones. For example, 47 gives 0, 4, 7, so the
        // hundreds slot is blanked and the card reads 47. A value of 1000 or more shows only its
        // last three digits.
        int num1 = (result / 100) % 10;
        int num2 = (result / 10) % 10;
        int num3 = (result % 10);


        slot1.GetComponent<SpriteRenderer>().sprite = (num1 == 0) ? 
            null : spriteSelector.spriteNumbers[num1];
        slot2.GetComponent<SpriteRenderer>().sprite = (num1 == 0 && num2 == 0) ? 
            null : spriteSelector.spriteNumbers[num2];
        // The ones slot is always filled, so a count of 0 shows a single 0.
        slot3.GetComponent<SpriteRenderer>().sprite = spriteSelector.spriteNumbers[num3];
    }
}
