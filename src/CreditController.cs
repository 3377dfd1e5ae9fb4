/*
 * Destroys the credits object when its Mark child button is clicked.
 */
using UnityEngine;

public class CreditController : MonoBehaviour {	
	void Start () {
		GameObject markButton = transform.Find("Mark").gameObject;
		markButton.GetComponent<UIButton> ().OnClick += () => {
			Destroy(gameObject);
		};
		
	}
	


}
