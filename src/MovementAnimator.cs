/*
 * Each frame sets four Animator bools from the Rigidbody2D velocity with a 0.1 dead zone, so an x
 * speed of 0.05 sets neither IsRight nor IsLeft.
 */
using UnityEngine;

public class MovementAnimator : MonoBehaviour {
    private Animator an;
    private Rigidbody2D rb;

    private void Awake() {
        an = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    private void Update() {
        an.SetBool("IsRising", (rb.velocity.y > 0.1f));
        an.SetBool("IsFalling", (rb.velocity.y < -0.1f));
        an.SetBool("IsRight", (rb.velocity.x > .1f));
        an.SetBool("IsLeft", (rb.velocity.x < -.1f));
    }
}
