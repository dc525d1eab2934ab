/*
 * Singleton holding the next-level sound. A second instance destroys its own GameObject, and
 * PlaySound plays AudioNextLevel.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
    public AudioSource AudioNextLevel;

    public static SoundController Instance { get; private set; }

    private void Awake() {
        if (Instance == null) {
            Instance = this;
        } else {
            Destroy(gameObject);
        }
    }

    public void PlaySound() {
        AudioNextLevel.Play();
    }
}
