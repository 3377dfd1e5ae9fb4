/*
 * A pressable UI element that raises OnClick when a press is released over it. It also raises
 * OnPressDown when the press starts. A scrollable button also forwards its press events to the
 * UIScrollable on scrollableParent and cancels the click once the pointer moves more than delta
 * from where it started. This lets dragging scroll the list without triggering the button.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class UIButton : UI {

	private Vector3 normalScale;
	public Vector3 pressScale = new Vector3(0.4f, 0.4f, 1f);
	public float delta = 0.2f;
	
	public bool isScrollable;
	public GameObject scrollableParent;
	private UIScrollable scrollScript;
	
	public delegate void ButtonClickHandler();
	public event ButtonClickHandler OnClick;
	
	public event ButtonClickHandler OnPressDown;
	private Animator animator;
	
	private Vector2 startPosition;
	private bool pressAble = true;
	// Use this for initialization
	void Start () {
		normalScale = gameObject.transform.localScale;
		animator = GetComponent<Animator>();
		if(isScrollable) {
			// scrollableParent must be set and carry a UIScrollable when isScrollable is on.
			scrollScript = scrollableParent.GetComponent<UIScrollable>();
		}
	}
	
	public override void PressDown (RaycastHit2D hit) {
		if(OnPressDown != null) {
			OnPressDown();
		}
		// Every new press starts as a possible click, and later dragging can cancel it.
		pressAble = true;
		if(isScrollable) {
			startPosition = hit.point;
			scrollScript.PressDown(hit);
			// A scrollable button is shown at 1.1 scale while pressed, and PressUp restores the
			// scale saved in Start.
			gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		}
		if(animator != null) {
			animator.SetBool("IsHover", true);
		}
	}
	
	public override void PressHold (RaycastHit2D hit) {
		if(isScrollable) {
			scrollScript.PressHold(hit);
			// For example, pressing at (0, 0) and dragging to (0, 0.3) is a distance of 0.3, above
			// the default 0.2, so release will not click.
			if(Vector2.Distance(startPosition, hit.point) > delta) {
				pressAble = false;
			}
		}
	}
	
	public override void PressUp (RaycastHit2D hit) {
		if(animator != null) {
			animator.SetBool("IsHover", false);
		}
		if(isScrollable) {
			scrollScript.PressUp(hit);
			gameObject.transform.localScale = normalScale;
		}
		// Clicks only if no drag cancelled the press and the release ray hit this same button.
		// Releasing over empty space or another element does nothing.
		if(pressAble && hit) {
			if(hit.collider.gameObject == gameObject) {
				if(OnClick != null) {
					OnClick();
				}
				gameObject.transform.localScale = normalScale;
			}
		}
	}
}
