/*
 * When a collider tagged "Player" enters this trigger, loads the next level and plays the
 * level-change sound.
 */
using UnityEngine;


public class LevelLoader : MonoBehaviour {
    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            LevelManager.Instance.LoadNextLevel();
            SoundController.Instance.PlaySound();
        } else {
            return;
        }
    }
}
