/*
 * Each time this object is enabled, the main camera's MouseInput shakes by severity for duration.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour {

    public Vector3 severity;
    public float duration;

    void OnEnable () {
        if (Camera.main.GetComponent <MouseInput> () != null) {
            Camera.main.GetComponent <MouseInput> ().ScreenShake (severity, duration);
        }
    }
}
