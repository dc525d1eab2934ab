/*
 * Points a Cinemachine virtual camera's Follow target at the object tagged "Player", and retries
 * every frame while Follow is null, so a player that appears later is still picked up.
 */
using Cinemachine;
using UnityEngine;

public class FindPlayer : MonoBehaviour {
    private CinemachineVirtualCamera smartCamera;

    private void Start() {
        smartCamera = GetComponent<CinemachineVirtualCamera>();
        TryToFindPlayer();
    }

    private void TryToFindPlayer() {
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player != null) {
            smartCamera.Follow = player.transform;
        }
    }

    private void Update() {
        if (smartCamera.Follow == null) {
            TryToFindPlayer();
        }
    }
}
