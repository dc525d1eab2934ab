/*
 * Shared movement for the input controllers: horizontal velocity is set directly, and a jump sets
 * a fixed upward speed. DoUpdateChecks adds extra gravity and refreshes the grounded timer. Jumps
 * are allowed on the ground, or within 0.2 seconds after leaving it unless a jump caused the
 * leaving.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerMovement : MonoBehaviour {
    private readonly float JumpHeight = 13f;
    private readonly float fallMultiplier = 2f;
    private readonly float lowJumpMultiplier = 5f;
    private readonly float WalkSpeed = 7f;
    private readonly float DelayedJump = 0.2f;

    public Rigidbody2D rb;
    private BoxCollider2D box;

    private LayerMask CanJumpOnLayer;

    private float TimeSinceGrounded;

    private bool RecentlyJumped;

    public AudioSource WalkSound;
    public AudioSource JumpSound;

    private void Awake() {
        rb = GetComponent<Rigidbody2D>();
        box = GetComponent<BoxCollider2D>();

        CanJumpOnLayer = LayerMask.GetMask("CanJumpOn");
    }

    public void DoUpdateChecks() {
        BetterJump();

        TimeSinceGrounded += Time.deltaTime;

        CanJump();
    }

    public void Move(float amount) {
        rb.velocity = new Vector2(WalkSpeed * amount, rb.velocity.y);
    }

    public void HandleJump() {
        if (CanJump()) {
            rb.velocity = new Vector2(rb.velocity.x, JumpHeight);
            RecentlyJumped = true;
            JumpSound.Play();
        }
    }

    private void BetterJump() {
        if (rb.velocity.y < -0.01f) {
            // With fallMultiplier 2, one extra gravity is added, so falls run at twice gravity.
            // With the jump keys released while rising, lowJumpMultiplier 5 gives five times
            // gravity and cuts the jump short.
            rb.velocity += Vector2.up * Physics2D.gravity * (fallMultiplier - 1) * Time.deltaTime;
        } else if (rb.velocity.y > 0.01f && !(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.UpArrow))) {
            rb.velocity += Vector2.up * Physics2D.gravity * (lowJumpMultiplier - 1) * Time.deltaTime;
        }
    }

    private bool CanJump() {
        if (IsGrounded()) {
            TimeSinceGrounded = 0;
            if (rb.velocity.y < 0.1f) {
                // Right after a jump the body can still touch the ground while moving up at 13, so
                // the flag stays set until it lands.
                RecentlyJumped = false;
            }

            return true;
        } else if (TimeSinceGrounded < DelayedJump && !RecentlyJumped) {
            return true;
        } else {
            return false;
        }
    }

    private bool IsGrounded() {
        Vector2 inset = new Vector2(.01f, -.05f);

        var down = (Vector2.down * .2f);
        Vector2 topLeft = box.bounds.min;
        Vector2 bottomRight = topLeft + Vector2.right * box.bounds.size.x + down;

        // The checked strip spans the collider's width less 0.01 on each side, from 0.05 to 0.15
        // below its bottom edge.
        return Physics2D.OverlapArea(topLeft + inset, bottomRight - inset, CanJumpOnLayer) != null;
    }
}
