/*
 * Holds a banana count and writes it, followed by a space, to the attached GUIText each time it is
 * set.
 */
using UnityEngine;

[RequireComponent (typeof (GUIText))]
public class BananaCounter : MonoBehaviour {
	private int bananaCount;
	[HideInInspector]
	public int BananaCount
	{
		get{ return bananaCount; }
		set {
			bananaCount = value;
			guiText.text = string.Format("{0} ", bananaCount);
		}
	}
}
