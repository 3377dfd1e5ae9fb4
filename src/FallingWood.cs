/*
 * Drops a platform by switching its Rigidbody2D to dynamic with a gravity scale of 1.
 */
using UnityEngine;

public class FallingWood : MonoBehaviour {
    public bool isWait = false;
    private float waited = 0;
    public float waitTime = 0.2f;

    /// <summary>
    /// Any collision drops it at once, except a Player collision while isWait is set.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll){
        if (coll.gameObject.tag == "Player") {
            if (isWait) {
                return;
            }
        }
        if (rigidbody2D) {
            rigidbody2D.gravityScale = 1.0f;
            rigidbody2D.isKinematic = false;
        }
    }

    void OnCollisionStay2D(Collision2D coll){
        // waited sums the frame times of every stay callback and is never reset. Continued contact
        // therefore drops the platform once the total reaches waitTime, for example 0.2 s.
        waited += Time.deltaTime;
        if (waited >= waitTime) {
            if (rigidbody2D) {
                rigidbody2D.gravityScale = 1.0f;
                rigidbody2D.isKinematic = false;
            }
        }
    }

}
