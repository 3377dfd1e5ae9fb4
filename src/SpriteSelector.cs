/*
 * Holds an array of sprites set in the inspector and has no behavior of its own.
 */
using UnityEngine;

public class SpriteSelector : MonoBehaviour {
	public Sprite[] spriteNumbers;
}
