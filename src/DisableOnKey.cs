/*
 * Toggles the Volume component on this GameObject on or off each time the P key is released.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class DisableOnKey : MonoBehaviour {
    private Volume volume;

    private void Awake() {
        volume = GetComponent<Volume>();
    }

    private void Update() {
        if (Input.GetKeyUp(KeyCode.P)) {
            volume.enabled = !volume.enabled;
        }
    }
}
