/*
 * Eases x and y toward the object tagged "Player" with SmoothDamp while keeping z, and searches
 * again each frame until such an object is found.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour {
    public float SmoothTime = 0.3f;

    private Vector2 Velocity = Vector2.zero;

    private Transform PlayerPosition;

    // Start is called before the first frame update
    private void Start() {
        FindPlayer();
    }

    // Update is called once per frame
    private void Update() {
        if (PlayerPosition != null) {
            var pos = Vector2.SmoothDamp(transform.position, PlayerPosition.position, ref Velocity, SmoothTime);
            // Adds the old z back, since the Vector2 result alone would set z to 0.
            transform.position = (Vector3)pos + Vector3.forward * transform.position.z;
        } else {
            FindPlayer();
        }
    }

    private void FindPlayer() {
        var player = GameObject.FindGameObjectWithTag("Player");

        if (player != null) {
            PlayerPosition = player.transform;
        }
    }
}
