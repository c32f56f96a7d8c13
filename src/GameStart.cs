/*
 * Shows a percentage while scene 1 loads asynchronously, and activates the scene only when the
 * shown value reaches 100. Loading starts in Start, or through StartScene with the name GameStart.
 * Update eases the displayed value toward the load progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class GameStart : MonoBehaviour {

    public Text text;

    private float targetValue;
    private float currentValue;

    private AsyncOperation operation;
    private bool isLoading;
    private float loadingSpeed = 1;

    public void StartScene (string name) {
        if (name.Equals ("GameStart")) {
            StartCoroutine (LoadSceneAsync ());
        }
    }

    public void Start () {
        StartCoroutine (LoadSceneAsync ());
    }

    private IEnumerator LoadSceneAsync () {
        isLoading = true;
        operation = SceneManager.LoadSceneAsync (1);
        // While activation is held back, progress stops at 0.9, so Update treats 0.9 as complete.
        operation.allowSceneActivation = false;
        yield return operation;
    }

    private void Update () {
        if (isLoading) {
            targetValue = operation.progress;
            if (operation.progress >= 0.9f) {
                targetValue = 1;
            }
            if (currentValue != targetValue) {
                // Each frame this closes a Time.deltaTime fraction of the gap, e.g. about 1.7% at
                // 60 fps. It snaps once within 0.01, so the integer percent can reach exactly 100.
                currentValue = Mathf.Lerp (currentValue, targetValue, Time.deltaTime * loadingSpeed);
                if (Mathf.Abs (currentValue - targetValue) < 0.01f) {
                    currentValue = targetValue;
                }
            }
            text.text = ((int) (currentValue * 100)).ToString () + "%";
            if ((int) (currentValue * 100) == 100) {
                operation.allowSceneActivation = true;
            }
        }
    }
}
