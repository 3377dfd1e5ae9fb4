/*
 * Turns mouse button presses into UI events. A zero-length 2D raycast at the pointer's world
 * position, limited to whatIsUI, finds the element under the pointer. The element hit on
 * press-down keeps getting hold and release calls until the button is released, even if the
 * pointer moves off it.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class UIController : MonoBehaviour {
	public LayerMask whatIsUI;
	private GameObject pressedUI;
	// Use this for initialization
	void Start () {
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Mouse0)) {
			// ScreenToWorldPoint uses this object's camera. The object is required to have one,
			// and the ray starts at the resulting x and y.
			Vector3 pos = camera.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(new Vector2(pos.x, pos.y), Vector2.zero, 0, whatIsUI);
			if(hit) {
				pressedUI = hit.collider.gameObject;
				// The hit object must have a UI-derived component.
				pressedUI.GetComponent<UI>().PressDown(hit);
			}
		}
		else if(Input.GetKey(KeyCode.Mouse0)) {
			Vector3 pos = camera.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(new Vector2(pos.x, pos.y), Vector2.zero, 0, whatIsUI);
			// Hold events go to the originally pressed element even when this frame's ray hit
			// nothing, so receivers must handle an empty hit.
			if(pressedUI) {
				pressedUI.GetComponent<UI>().PressHold(hit);
			}
		}
		else if(Input.GetKeyUp(KeyCode.Mouse0)) {
			Vector3 pos = camera.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(new Vector2(pos.x, pos.y), Vector2.zero, 0, whatIsUI);
			if(pressedUI != null) {
				pressedUI.GetComponent<UI>().PressUp(hit);
				// Clearing the element ends the press, so the next hold or release without a new
				// press-down is ignored.
				pressedUI = null;
			}
		}
	}
}
