/*
 * Empty behaviour: its Start, Update and Print methods have no bodies.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {
    void Start(){
    }
    void Update() {
    }

    void Print()
    {

    }
}
