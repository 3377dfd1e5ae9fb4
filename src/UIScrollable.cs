/*
 * Lets the pointer drag a named child vertically and fling it on release, optionally clamping it
 * between the "Upper" and "Lower" child markers. PressDown records the pointer's world point and
 * stops the target's body, PressHold shifts the target by each vertical pointer step, and PressUp
 * pushes it with the last step. Start must run first to find the markers, target and camera.
 */
using UnityEngine;

public class UIScrollable : UI {
	GameObject target;
	public string targetName;
	Transform upperPosition;
	Transform lowerPosition;
	Vector2 startPoint, currentPoint;
	new Camera camera;
	public bool isDisableLimit = true;

	// Use this for initialization
	void Start () {
		upperPosition = transform.Find("Upper");
		lowerPosition = transform.Find("Lower");

		target = transform.Find(targetName).gameObject;
		camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
	}
	
	public override void PressDown(RaycastHit2D hit){
		startPoint = camera.ScreenToWorldPoint(Input.mousePosition);
		target.rigidbody2D.velocity = new Vector3(0,0,0);
	}
	
	public override void PressHold(RaycastHit2D hit){
		currentPoint = camera.ScreenToWorldPoint(Input.mousePosition);
		
		Vector3 pos = target.transform.position;
		target.transform.position = new Vector3(pos.x, pos.y + (currentPoint.y-startPoint.y), pos.z);
		
		// Moving the start point makes the next hold add only new movement.
		startPoint = currentPoint;

		if(!isDisableLimit)
			Limit();
	}
	
	public override void PressUp(RaycastHit2D hit){
		currentPoint = camera.ScreenToWorldPoint(Input.mousePosition);

		// A final step of 0.01 units gives a force of 50.
		target.rigidbody2D.AddForce(new Vector2(0f, (currentPoint-startPoint).y) * 5000f);
	}
	
	void Update(){
		if(!isDisableLimit)
			Limit();
	}
	
	void Limit(){
		if(target.transform.position.y > upperPosition.position.y)
			target.transform.position = new Vector3(target.transform.position.x, upperPosition.position.y, target.transform.position.z);
		if(target.transform.position.y < lowerPosition.position.y)
			target.transform.position = new Vector3(target.transform.position.x, lowerPosition.position.y, target.transform.position.z);
	}

}
