/*
 * Swings the object's z angle back and forth around its starting angle.
 */
using UnityEngine;

public class WoodRotator : MonoBehaviour {
	float currentRotate;
	public float minRotate = -20, maxRotate = 20, rotateSpeed = 40;
	bool IsReverse;
	
	// Use this for initialization
	void Start () {
		currentRotate = transform.eulerAngles.z;
		
		minRotate = currentRotate + minRotate;
		maxRotate = currentRotate + maxRotate;
	}
	
	// Update is called once per frame
	void Update () {
		// With defaults and a start of 0, PingPong over 40 is added to -20, sweeping -20 to 20 and
		// back.
		currentRotate = Mathf.PingPong(Time.timeSinceLevelLoad * rotateSpeed, maxRotate-minRotate) + minRotate;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, currentRotate);
	}
}
