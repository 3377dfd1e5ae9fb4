/*
 * Holds an integer and shows it in the attached GUIText, followed by a space and formatString.
 */
using UnityEngine;

public class Counter : MonoBehaviour {
	
	public string formatString;
	
	private int count;
	[HideInInspector]
	public int Count
	{
		set {
			count = value;
			guiText.text = string.Format("{0} " + formatString, count);
		}
		get{ return count; }
	}
}
