/*
 * Camera controller for a scene with two focus items. Init finds the child objects, wires both
 * item buttons, places this object at (0,0,65) as the orbit target and clears the flags. OnEnable
 * and OnDisable move Camera.main to the start pose and back to the origin. An item click sets
 * lookItem01 or lookItem02, and Update eases the camera to a fixed preset, then asks GameRoot for
 * the back button. isBack eases the camera home and restores both items. Drags orbit the camera
 * around targetPos, and pinches scale this object between 0.5 and 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateProcess : MonoBehaviour {

    private GameObject item01;
    private GameObject item02;
    private Button item01Btn;
    private Button item02Btn;

    private float x = 0.0f;
    private float y = 0.0f;
    private Vector2 oldPosition1;
    private Vector2 oldPosition2;
    private Vector3 targetPos;// 中心坐标点

    private readonly float xSpeed = 200f;
    private readonly float ySpeed = 200f;

    /// <summary>
    /// OnEnable starts here, and the back move returns here.
    /// </summary>
    private Vector3 camInitPos = new Vector3 (0f, 66.3987f, -41.26012f); // 相机初始位置
    /// <summary>
    /// The presets are fixed world positions, so they do not follow the items if this object moves
    /// or scales.
    /// </summary>
    private Vector3 camItem01Pos = new Vector3 (-24.1f, 47.68158f, -11.30647f);// 相机获取信息1的位置
    private Vector3 camItem02Pos = new Vector3 (37.72f, 48.72308f, -23.9938f);// 相机获取信息2的位置

    private GameObject wyh02; // wyh02 场景对象
    private GameObject allObj; // 对话框 场景对象

    private bool lookItem01 = false; // 是否获取信息1
    private bool lookItem02 = false; // 是否获取信息2
    private bool isBack = false;// 是否返回

    private float ClampAngle (float angle, float min, float max) {
        if (angle < -360f) {
            angle += 360f;
        }
        if (angle > 360f) {
            angle -= 360f;
        }
        return Mathf.Clamp (angle, min, max);
    }

    public void Init () {
        wyh02 = transform.Find ("Item02/wyh02").gameObject;
        wyh02.SetActive (true);
        allObj = transform.Find ("Item02/wyh04/allObj").gameObject;
        allObj.SetActive (false);

        item01 = transform.Find ("Item01").gameObject;
        item01.SetActive (true);

        item02 = transform.Find ("Item02").gameObject;
        item02.SetActive (true);

        item01Btn = transform.Find ("Item01/Canvas/btn").GetComponent<Button> ();
        item01Btn.onClick.AddListener (OnClickItem01Btn);

        item02Btn = transform.Find ("Item02/wyh04/Canvas/btn").GetComponent<Button> ();
        item02Btn.onClick.AddListener (OnClickItem02Btn);

        this.transform.position = new Vector3 (0f, 0f, 65f);
        // targetPos begins at this object's center. Item clicks move it to an item, and the back
        // move restores it.
        targetPos = this.transform.position;

        lookItem01 = false;
        lookItem02 = false;

        x = 0.0f;
        y = 0.0f;
    }

    public void OnEnable () {
        Camera.main.transform.position = camInitPos;
        // The 32-degree pitch matches the rest rotation used by every camera move in Update, and
        // the lower pitch clamp.
        Camera.main.transform.rotation = Quaternion.Euler (32, 0, 0);
    }

    private void OnDisable () {
        // Leaving puts the camera back at the origin with no rotation, the same pose
        // RotateModel.Init sets.
        Camera.main.transform.position = Vector3.zero;
        Camera.main.transform.rotation = Quaternion.Euler (0, 0, 0);
    }
    #region 响应函数
    /// <summary>
    /// 获取信息1
    /// </summary>
    private void OnClickItem01Btn () {
        if (!lookItem01) {
            // The guard makes repeated clicks during the move do nothing. Inside it, the negation
            // can only set the flag to true.
            lookItem01 = !lookItem01;
            targetPos = item01.transform.position;
            // Hiding the other item leaves only the chosen one visible until the back move
            // re-enables both.
            item02.SetActive (false);
        }
    }

    /// <summary>
    /// 获取信息2
    /// </summary>
    public void OnClickItem02Btn () {
        if (!lookItem02) {
            lookItem02 = !lookItem02;
            targetPos = item02.transform.position;
            item01.SetActive (false);
            wyh02.SetActive (false);
            allObj.SetActive (true);
        }
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void OnClickBackBtn () {
        // This toggles rather than sets, so a second press before the camera arrives home stops
        // the return where it is.
        isBack = !isBack;
    }
    #endregion

    private void Update () {
        if (lookItem01) {
            // Rotation closes 10% of the remaining angle per frame, and snaps to 32 degrees once
            // within 0.5 degrees.
            Camera.main.transform.rotation = Quaternion.Slerp (Camera.main.transform.rotation, Quaternion.Euler (new Vector3 (32, 0, 0)), 0.1f);
            if (Quaternion.Angle (Camera.main.transform.rotation, Quaternion.Euler (new Vector3 (32, 0, 0))) < 0.5f) {
                Camera.main.transform.rotation = Quaternion.Euler (new Vector3 (32, 0, 0));
            }
            // Slerp with t = 3.5 × deltaTime closes about 6% of the gap per frame at 60 fps.
            // Within 0.5 units the camera snaps to the preset, the flag clears and the back button
            // is requested.
            Camera.main.transform.position = Vector3.Slerp (Camera.main.transform.position, camItem01Pos, 3.5f * Time.deltaTime);
            if (Vector3.Distance (Camera.main.transform.position, camItem01Pos) < 0.5f) {
                Camera.main.transform.position = camItem01Pos;
                lookItem01 = false;
                GameRoot.Instance.ShowBackBtn ();
            }

            // Zeroing the orbit angles means the next drag starts from yaw 0, with pitch clamped
            // up to 32.
            x = 0.0f;
            y = 0.0f;
        }

        if (isBack) {
            wyh02.SetActive (true);
            allObj.SetActive (false);

            Camera.main.transform.rotation = Quaternion.Slerp (Camera.main.transform.rotation, Quaternion.Euler (new Vector3 (32, 0, 0)), 0.1f);
            if (Quaternion.Angle (Camera.main.transform.rotation, Quaternion.Euler (new Vector3 (32, 0, 0))) < 0.5f) {
                Camera.main.transform.rotation = Quaternion.Euler (new Vector3 (32, 0, 0));
            }
            Camera.main.transform.position = Vector3.Slerp (Camera.main.transform.position, camInitPos, 3.5f * Time.deltaTime);
            if (Vector3.Distance (Camera.main.transform.position, camInitPos) < 0.5f) {
                isBack = false;
                Camera.main.transform.position = camInitPos;
                // Arriving home re-centers the orbit on this object and shows both items again.
                targetPos = this.transform.position;
                item01.SetActive (true);
                item02.SetActive (true);
            }

            x = 0.0f;
            y = 0.0f;
        }

        if (lookItem02) { // 获取信息2
            Camera.main.transform.rotation = Quaternion.Slerp (Camera.main.transform.rotation, Quaternion.Euler (new Vector3 (32, 0, 0)), 0.1f);
            if (Quaternion.Angle (Camera.main.transform.rotation, Quaternion.Euler (new Vector3 (32, 0, 0))) < 0.5f) {
                Camera.main.transform.rotation = Quaternion.Euler (new Vector3 (32, 0, 0));
            }
            Camera.main.transform.position = Vector3.Slerp (Camera.main.transform.position, camItem02Pos, 3.5f * Time.deltaTime);
            if (Vector3.Distance (Camera.main.transform.position, camItem02Pos) < 0.5f) {
                Camera.main.transform.position = camItem02Pos;
                lookItem02 = false;
                GameRoot.Instance.ShowBackBtn ();
            }

            x = 0.0f;
            y = 0.0f;
        }

        // 滑动旋转视角
        if (Input.touchCount == 1) {
            if (Input.GetTouch (0).phase == TouchPhase.Moved) {
                x += Input.GetAxis ("Mouse X") * xSpeed * 0.005f;
                y -= Input.GetAxis ("Mouse Y") * ySpeed * 0.005f;
                // Pitch stays between 32 and 90 degrees, so the camera keeps looking down on the
                // target.
                y = ClampAngle (y, 32f, 90f);

                Quaternion rotation = Quaternion.Euler (y, x, 0);
                // Measuring the distance from the current camera keeps the orbit radius unchanged
                // while only the angles move.
                float distance = Vector3.Distance (Camera.main.transform.position, targetPos);
                Vector3 negDistance = new Vector3 (0f, 0f, -distance);
                Vector3 position = rotation * negDistance + targetPos;

                Camera.main.transform.rotation = rotation;
                Camera.main.transform.position = position;
            }
        }

        // 双指放大
        if (Input.touchCount > 1) {
            if (Input.GetTouch (0).phase == TouchPhase.Moved || Input.GetTouch (1).phase == TouchPhase.Moved) {
                var tempPosition1 = Input.GetTouch (0).position;
                var tempPosition2 = Input.GetTouch (1).position;
                // oldPosition1 and oldPosition2 hold the last moved pair. The first frame of a new
                // pinch therefore compares against the previous pinch's final positions, or
                // against zero before any pinch.
                if (IsEnlarge (oldPosition1, oldPosition2, tempPosition1, tempPosition2)) {
                    var temp = transform.localScale.x;
                    var result = temp * 1.025f;
                    // Each step multiplies or divides the scale by 1.025, and a step that would
                    // pass 4 or drop under 0.5 is skipped. For example, 3.95 would become about
                    // 4.05, so it stays 3.95.
                    if (result <= 4f) {
                        transform.localScale = new Vector3 (result, result, result);
                    }
                } else {
                    var temp = transform.localScale.x;
                    var result = temp / 1.025f;
                    if (result >= 0.5f) {
                        transform.localScale = new Vector3 (result, result, result);
                    }
                }
                oldPosition1 = tempPosition1;
                oldPosition2 = tempPosition2;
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
        var leng1 = Mathf.Sqrt ((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        var leng2 = Mathf.Sqrt ((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (leng1 < leng2) {
            return true;
        }
        return false;
    }
}
