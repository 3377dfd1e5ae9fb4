using UnityEngine;

public class UISound : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GetComponent<UIButton>().OnPressDown += delegate {
			audio.PlayOneShot(audio.clip);
		};
	}
}
