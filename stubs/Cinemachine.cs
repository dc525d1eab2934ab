// Stand-in for Unity's Cinemachine package: the virtual camera.
using UnityEngine;

namespace Cinemachine;

public class CinemachineVirtualCamera : MonoBehaviour {
    /// <summary>
    /// Only stored here; Unity's virtual camera moves the camera after it.
    /// </summary>
    public Transform Follow;
}
