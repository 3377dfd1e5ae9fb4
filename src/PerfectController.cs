/*
 * Shows the "Perfect" child once its parent has only one child left. It moves that child from
 * main-camera space into UI-camera space and starts its animation.
 */
using UnityEngine;

public class PerfectController : MonoBehaviour {
	private bool played = false;
	private GameObject perfect;
	private GameObject UICamera;
	private GameObject MainCamera;
	// Use this for initialization
	void Start () {
		perfect = transform.Find("Perfect").gameObject;
		UICamera = GameObject.FindWithTag("CameraUI");
		MainCamera = GameObject.FindWithTag("MainCamera");
	}
	
	// Update is called once per frame
	void Update () {
		// played makes this run only once, even though the child count stays at one.
		if(transform.childCount == 1 && !played) {
			Vector3 screenPoint = MainCamera.camera.WorldToViewportPoint(perfect.transform.position);
			// Scales the viewport point by the ratio of the two orthographic sizes before mapping
			// it into the UI camera's world. With equal sizes the point passes through unchanged.
			perfect.transform.position = UICamera.camera.ViewportToWorldPoint(screenPoint / MainCamera.camera.orthographicSize * UICamera.camera.orthographicSize);
			perfect.GetComponent<Animator>().SetBool("IsPlaying", true);
			played = true;
		}
	}
	
	private void Hide() {
		perfect.GetComponent<Animator>().SetBool("IsPlaying", false);
	}
}
