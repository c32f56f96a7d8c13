/*
 * Plays an entry's narration audio with timed subtitles. SetMoviePage loads the entry's data with
 * resSvc.GetXmlArgs, totals the subtitle durations into playTimes and starts the first pass;
 * Update then replays audio and subtitles each time more than playTimes plus three seconds has
 * passed. The introduce and close-centre buttons show and hide centerPin, and the sound button
 * toggles the audio source with a closeImg mark. Closing stops audio and coroutines, clears the
 * subtitle and calls TurnPageForName for menuPage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoviePageUI : WindowRoot
{
    public Button closeBtn;
    public Text introTxt;
    XmlArgs xmlArgs;
    bool isStart = false;
    float playTimes;
    float initTime;
    string currentName;
    public GameObject centerPin;
    public Button introduceBtn;
    public Button closeCenterBtn;
    public Button sourceBtn;
    bool isSource = true;

    protected override void InitWnd()
    {
        base.InitWnd();

        playTimes = 0.0f;
        initTime = 0.0f;
        currentName = string.Empty;
        isStart = false;
        isSource = true;
        audioSvc.OpenSource();
        // Sound starts on each time the window opens, so its crossed mark is hidden to match
        // isSource.
        SetActive(sourceBtn.transform.Find("closeImg"), false);
    }

    public void SetMoviePage(string name)
    {
        //根据名字获取数据
        xmlArgs = resSvc.GetXmlArgs(name);
        //累计播放时间
        playTimes = 0.0f;
        // Example: keys 3 and 5 give playTimes 8, so the first replay starts once initTime passes
        // 11 seconds.
        foreach (float item in xmlArgs.soundTxtDic.Keys)
        {
            playTimes += item;
        }

        //开始播放动画
        isStart = true;
        currentName = name;
        PlaySourceAndSubtitles(name, xmlArgs.soundTxtDic);
    }

    void Start()
    {
        closeBtn.onClick.AddListener(OnClickCloseBtn);
        sourceBtn.onClick.AddListener(OnClickSourceBtn);
        closeCenterBtn.onClick.AddListener(OnClickCloseCenterBtn);
        introduceBtn.onClick.AddListener(OnClickIntroduceBtn);
    }

    private void Update()
    {
        if (isStart)
        {
            initTime += Time.deltaTime;
            if (initTime > playTimes + 3f)
            {
                initTime = 0f;
                PlaySourceAndSubtitles(currentName, xmlArgs.soundTxtDic);
            }
        }
    }

    void OnClickSourceBtn()  //点击音量按钮
    {
        isSource = !isSource;
        if (isSource)
        {
            audioSvc.OpenSource();
            SetActive(sourceBtn.transform.Find("closeImg"), false);
        }
        else
        {
            audioSvc.CloseSource();
            SetActive(sourceBtn.transform.Find("closeImg"), true);
        }
    }

    void OnClickCloseCenterBtn()
    {
        // Both centre-pin handlers change centerPin only when its active state differs, so
        // repeated clicks do nothing.
        if (centerPin.activeSelf)
        {
            SetActive(centerPin, false);
        }
    }

    void OnClickIntroduceBtn()
    {
        if (!centerPin.activeSelf)
        {
            SetActive(centerPin, true);
        }
    }

    void OnClickCloseBtn()
    {
        // introTxt is emptied here because stopping the subtitle coroutine skips the clear at its
        // end.
        xmlArgs = null;
        //关掉音频
        audioSvc.StopSource();
        StopAllCoroutines();
        introTxt.text = string.Empty;
        SetWndState(false);
        GameRoot.Instance.TurnPageForName("menuPage", null);
    }

    private void PlaySourceAndSubtitles(string name, Dictionary<float, string> dic)
    {
        StartCoroutine(ShowSourceAndSubtitles(dic));
        audioSvc.PlaySource(name);
    }

    IEnumerator ShowSourceAndSubtitles(Dictionary<float, string> dic)
    {
        if (xmlArgs != null)
        {
            foreach (KeyValuePair<float, string> item in dic)
            {
                introTxt.text = item.Value;
                yield return new WaitForSeconds(item.Key);
            }
        }
        introTxt.text = string.Empty;
    }
}
