/*
 * Turns the helper's SpriteRenderer on or off; Show and Hide simply forward to Enable and Disable,
 * so either pair gives the same result.
 */
using UnityEngine;

public class HelperController : MonoBehaviour {
	private Animator anim;

	public HelperController ()
	{
	}

	private void Start()
	{
		anim = GetComponent<Animator> ();
	}

	public void Enable()
	{
		GetComponent<SpriteRenderer> ().enabled = true;
	}
	public void Disable()
	{
		GetComponent<SpriteRenderer> ().enabled = false;
	}
	public void Show()
	{
		Enable ();
	}
	public void Hide()
	{
		Disable ();
	}
}
