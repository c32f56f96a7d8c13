/*
 * Switches the Vuforia camera to continuous autofocus on Start, then requests that mode again each
 * time a first touch begins.
 */
using UnityEngine;
using Vuforia;

public class CameraModel : MonoBehaviour {

    private void Start () {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    private void Update () {
        if (Input.touchCount > 0) {
            if (Input.GetTouch (0).phase == TouchPhase.Began) {
                CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
            }
        }
    }
}
