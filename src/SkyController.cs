/*
 * Stretches the sky sprite to fit the screen and keeps it fitted as the screen or the camera zoom
 * changes. Width is scaled by the screen aspect against a 5:3 base; a 16:9 screen gives about 1.78
 * / 1.67 ≈ 1.07 times the original x scale. It follows the GameController's playing update when
 * one exists, and otherwise runs from its own Update.
 */
using UnityEngine;

public class SkyController : MonoBehaviour {
	private float trueAspect;
	private float originalsx;
	private Camera camera;
	private float osize;
	private bool useUpdate = false;
	// Use this for initialization
	void Start () {
		float w = Screen.width, h = Screen.height;
	    trueAspect = w / h;
		
		Vector3 ls = gameObject.transform.localScale;
		originalsx = ls.x;
		gameObject.transform.localScale = new Vector3(trueAspect / (5 / 3.0f) * originalsx, ls.y, ls.z);
		
		camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		osize = camera.orthographicSize;
		
		if(GameObject.FindWithTag("GameController") != null && GameObject.FindWithTag("GameController").GetComponent<GameController>() != null) {
			GameObject.FindWithTag("GameController").GetComponent<GameController>().OnPlayingUpdate += new GameController.UpdateHandler(PlayingUpdate);
		} else {
			useUpdate = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(useUpdate) {
			PlayingUpdate();
		}
	}
	
	void PlayingUpdate() {
		float w = Screen.width, h = Screen.height;
	    float newAspect = w / h;
		// A zoom change scales x and y by the ratio of new to old size. For example, size 5 to 10
		// doubles both.
		if(camera.orthographicSize != osize) {
			float sszf = camera.orthographicSize / osize;
			Vector3 ls = gameObject.transform.localScale;
			gameObject.transform.localScale = new Vector3(ls.x * sszf, ls.y * sszf, ls.z);
			osize = camera.orthographicSize;
		}
		if(trueAspect != newAspect) {
			trueAspect = newAspect;
			Vector3 ls = gameObject.transform.localScale;
			// x is rebuilt from originalsx and the new aspect, not from the current scale.
			gameObject.transform.localScale = new Vector3(trueAspect / (5 / 3.0f) * originalsx, ls.y, ls.z);
		}
	}
}
