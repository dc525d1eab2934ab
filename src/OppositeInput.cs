/*
 * Player controller with mirrored horizontal input: right keys move left and left keys move right,
 * while the jump keys work as usual. Each frame it moves, maybe jumps, then runs the shared
 * gravity and ground checks.
 */
using UnityEngine;

public class OppositeInput : PlayerMovement {
    private int direction;

    // Update is called once per frame
    private void Update() {
        if (Input.GetKey("d") || Input.GetKey(KeyCode.RightArrow)) {
            direction = -1;

            // The walk sound starts only while vertical speed is within ±0.1, and stops once the
            // body rises or falls faster than that.
            if (!WalkSound.isPlaying && 0.1f > rb.velocity.y && rb.velocity.y > -0.1f) {
                WalkSound.Play();
            } else if (rb.velocity.y >= 0.1f || rb.velocity.y <= -0.1f) {
                WalkSound.Stop();
            }
        } else if (Input.GetKey("a") || Input.GetKey(KeyCode.LeftArrow)) {
            direction = 1;
            if (!WalkSound.isPlaying && 0.1f > rb.velocity.y && rb.velocity.y > -0.1f) {
                WalkSound.Play();
            } else if (rb.velocity.y >= 0.1f || rb.velocity.y <= -0.1f) {
                WalkSound.Stop();
            }
        } else {
            direction = 0;
            WalkSound.Stop();
        }
        Move(direction);

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown("w") || Input.GetKeyDown(KeyCode.UpArrow)) {
            HandleJump();
        }

        DoUpdateChecks();
    }
}
