/*
 * Passes three fade heights to this renderer's material once, in Start.
 */
using UnityEngine;

public class FadeOutText : MonoBehaviour {

    private Transform FadeEnd;
    private Transform FadeStart;
    private Transform FadeOrigin;
    private Camera camera;

	// Use this for initialization
	void Start () {
        FadeEnd = GameObject.Find("FadeEnd").GetComponent<Transform>();
        FadeStart = GameObject.Find("FadeStart").GetComponent<Transform>();
        FadeOrigin = GameObject.Find("FadeOrigin").GetComponent<Transform>();
        camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

        // Each marker's viewport y, which runs from 0 at the bottom to 1 at the top, is remapped
        // to -1..1. For example, a viewport y of 0.75 becomes 0.5.
        float fadeStart = camera.WorldToViewportPoint(FadeStart.transform.position).y * 2 - 1;
        float fadeEnd = camera.WorldToViewportPoint(FadeEnd.transform.position).y * 2 - 1;
        float fadeOrigin = camera.WorldToViewportPoint(FadeOrigin.transform.position).y * 2 - 1;

        // Start and end are sent relative to the origin, while the origin is sent in absolute
        // -1..1 terms. The positions are read only once, so later camera moves do not change them.
        renderer.material.SetFloat("_FadeStart", fadeStart - fadeOrigin);
        renderer.material.SetFloat("_FadeEnd", fadeEnd - fadeOrigin);

        renderer.material.SetFloat("_FadeOrigin", fadeOrigin);
	}
}
