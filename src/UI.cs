/*
 * Base class for pointer-driven UI elements. UIController calls these three empty hooks on the
 * pressed object, and subclasses override the ones they need.
 */
using UnityEngine;

public class UI : MonoBehaviour {
	public virtual void PressDown(RaycastHit2D hit) {}
	public virtual void PressHold(RaycastHit2D hit) {}
	public virtual void PressUp(RaycastHit2D hit) {}
}
