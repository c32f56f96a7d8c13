/*
 * Each frame copies the rotation of cameras, or of Camera.main when cameras is unassigned, so the
 * object stays aligned with that view.
 */
using UnityEngine;

/// <summary>
/// 设置图片旋转，朝向摄像机
/// </summary>
public class RotateImage : MonoBehaviour {
    
    public Camera cameras;

    private void Update () {
        if (cameras == null) {
            transform.rotation = Camera.main.transform.rotation;
        } else {
            transform.rotation = cameras.transform.rotation;
        }
    }
}
