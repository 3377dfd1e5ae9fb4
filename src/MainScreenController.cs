/*
 * Wires the main menu: Play spawns the level picker, Credits spawns the credits card, and Exit
 * quits the application. Awake first makes sure an object tagged Admob exists.
 */
using UnityEngine;

public class MainScreenController : MonoBehaviour {

    public GameObject playButton;
    public GameObject creditButton;
    public GameObject exitButton;
    public Object card;
    public Object levelSelector;
	public GameObject Admob;

	void Awake() {
		// Checking the tag first means reopening the menu does not add a second Admob object when
		// one already exists.
		GameObject admob = GameObject.FindWithTag ("Admob");
		if (admob == null) {
			Instantiate(Admob);
		}
	}


    void Start()
    {
        playButton.GetComponent<UIButton>().OnClick += () => 
        {
            // Each click creates a new instance; the picker and the credits card destroy
            // themselves when closed.
            Instantiate(levelSelector).name = "LevelSelector";
        };
        creditButton.GetComponent<UIButton>().OnClick += () => 
        {
            Instantiate(card).name = "Card";
        };
        exitButton.GetComponent<UIButton>().OnClick += () =>
        {
            Debug.Log("Quit");
            Application.Quit();
        };
    }

    void Update()
    {
    }
}
