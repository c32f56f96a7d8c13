/*
 * Orbits Camera.main around the point (0,0,65) with one-finger drags, and scales this object with
 * two-finger pinches. Init moves the camera to the origin, which sets the orbit radius to 65, and
 * wires a button that toggles bg. Update rebuilds the camera pose from the yaw x and pitch y every
 * frame. Each pinch step runs in a coroutine that compares the finger spread across one frame and
 * scales bg the opposite way.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RotateModel : MonoBehaviour {

    private Button modelBtn;
    private GameObject bg;
    private bool isShow;

    private float x = 0.0f;
    private float y = 0.0f;
    private Vector2 oldPosition1;
    private Vector2 oldPosition2;
    private readonly float xSpeed = 200f;
    private readonly float ySpeed = 200f;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init () {
        Camera.main.transform.position = Vector3.zero;
        Camera.main.transform.rotation = Quaternion.Euler (0, 0, 0);
        modelBtn = transform.Find ("Canvas/btn").GetComponent<Button> ();
        // Removing the listener before adding it keeps a single listener when Init runs more than
        // once.
        modelBtn.onClick.RemoveListener (OnClickModelBtn);
        modelBtn.onClick.AddListener (OnClickModelBtn);
        bg = transform.Find ("Canvas/Image/bg").gameObject;
        bg.SetActive (false);
        isShow = false;
    }

    private void OnClickModelBtn () {
        isShow = !isShow;
        if (isShow) {
            bg.SetActive (true);
        } else {
            bg.SetActive (false);
        }
    }

    /// <summary>
    /// Wraps one turn toward zero, then clamps. For example, -370 becomes -10, which is then
    /// clamped to 0 with a min of 0.
    /// </summary>
    private float ClampAngle (float angle, float min, float max) {
        if (angle < -360f) {
            angle += 360f;
        }
        if (angle > 360f) {
            angle -= 360f;
        }
        return Mathf.Clamp (angle, min, max);
    }

    private void Update () {
        if (Input.touchCount == 1) {
            if (Input.GetTouch (0).phase == TouchPhase.Moved) {
                x += Input.GetAxis ("Mouse X") * xSpeed * 0.01f;
                y -= Input.GetAxis ("Mouse Y") * ySpeed * 0.01f;
                // Pitch stays between 0 and 90 degrees, so the camera never dips below the height
                // of the orbit center.
                y = ClampAngle (y, 0, 90f);
            }
        }

        Quaternion rotation = Quaternion.Euler (y, x, 0);
        // The distance is read from the current camera position, so the radius set by Init is
        // kept. For example, x = 90 and y = 0 put the camera at (-65, 0, 65), looking along +x.
        float distance = Vector3.Distance (Camera.main.transform.position, new Vector3 (0, 0, 65));
        Vector3 negDistance = new Vector3 (0f, 0f, -distance);
        Vector3 position = rotation * negDistance + new Vector3 (0, 0, 65);

        Camera.main.transform.rotation = rotation;
        Camera.main.transform.position = position;

        // 双指头
        if (Input.touchCount > 1) {
            if (Input.GetTouch (0).phase == TouchPhase.Moved || Input.GetTouch (1).phase == TouchPhase.Moved) {
                // A new coroutine starts on every frame with a moving finger, so several pinch
                // steps can overlap.
                StartCoroutine (IIMonitorMouseTwoFinger ());
            }
        }
    }

    private IEnumerator IIMonitorMouseTwoFinger () {
        if (Input.touchCount > 1) {
            //判断单点触控和双点触控  
            Touch first_oldTouch = Input.GetTouch (0);//获取第一个点的位置  
            Touch second_oldTouch = Input.GetTouch (1);//获取第2个点的位置  
            float LengOld = Vector2.Distance (first_oldTouch.position, second_oldTouch.position);//距离

            // Yielding a float waits one frame, so LengOld and LengNew are the finger spread one
            // frame apart.
            yield return 0.1f;
            if (Input.touchCount < 2) {
                yield break;
            }

            Touch first_newTouch = Input.GetTouch (0);
            Touch second_newTouch = Input.GetTouch (1);
            float LengNew = Vector2.Distance (first_newTouch.position, second_newTouch.position);

            if (LengOld > LengNew) {
                // Pinching in shrinks the model by 0.02 while its x scale is above 0.5, and grows
                // bg while bg is at most 2. For example, 1.0 and 1.0 become 0.98 and 1.02.
                if (transform.localScale.x > 0.5f) {
                    transform.localScale -= Vector3.one * 0.02f;
                    if (bg.GetComponent<RectTransform> ().localScale.x <= 2f) {
                        bg.GetComponent<RectTransform> ().localScale += Vector3.one * 0.02f;
                    }
                }
            }
            if (LengOld < LengNew) {
                if (transform.localScale.x < 2f) {
                    transform.localScale += Vector3.one * 0.02f;
                    if (bg.GetComponent<RectTransform> ().localScale.x >= 0.5f) {
                        bg.GetComponent<RectTransform> ().localScale -= Vector3.one * 0.02f;
                    }
                }
            }

        }
    }

    /// <summary>
    /// 判断双指放大还是缩小
    /// </summary>
    /// <param name="oP1"></param>
    /// <param name="oP2"></param>
    /// <param name="nP1"></param>
    /// <param name="nP2"></param>
    /// <returns></returns>
    private bool IsEnlarge (Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2) {
        // Compares the Euclidean spread of the old and new finger pairs. An equal spread counts as
        // not enlarging.
        var leng1 = Mathf.Sqrt ((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        var leng2 = Mathf.Sqrt ((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (leng1 < leng2) {
            return true;
        }
        return false;
    }
}
