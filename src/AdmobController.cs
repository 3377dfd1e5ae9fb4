/*
 * Empty behaviour whose attribute makes Unity add an AdMobPlugin component to the same object.
 */
using UnityEngine;

[RequireComponent (typeof(AdMobPlugin))]
public class AdmobController : MonoBehaviour {
	
}
