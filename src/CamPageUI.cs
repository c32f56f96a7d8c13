/*
 * Shows one entry's page. SetPage loads the entry's data with resSvc.GetXmlArgs, shows its name,
 * enables VB, shows the matching model from AllGoList, and starts narration audio with timed
 * subtitles. Update then replays the narration and subtitles each time their total time plus three
 * seconds has passed. The camera and sound buttons toggle VB and the audio source, and each shows
 * its child named closeImg while it is off. Closing stops audio and coroutines, hides every model
 * and calls TurnPageForName for menuPage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CamPageUI : WindowRoot
{
    public GameObject introducePage;
    public Button closeBtn;
    public Button introduceBtn;
    public Button sourceBtn;
    bool isSource;
    public Button cameraBtn;
    public Text nameTxt;
    public Text introTxt;
    /// <summary>
    /// Models are looked up by GameObject name. ShowModel shows the one whose name equals the page
    /// name, and OnClickBackBtn looks for the one named waterdemo.
    /// </summary>
    public List<GameObject> AllGoList = new List<GameObject>();
    public Button backBtn;

    bool isOpenCamera = true;        //摄像头是否开启     
    /// <summary>
    /// Data of the current entry. Its soundTxtDic is keyed by how many seconds each subtitle line
    /// stays up. Setting it to null on close makes a later subtitle pass clear the text at once.
    /// </summary>
    XmlArgs xmlArgs;
    bool isStart = false;
    float playTimes;
    float initTime;
    string currentName;
    Vector3 modelPos = new Vector3(0, 0, 65);   //模型的位置

    void Start()
    {
        //添加监听
        cameraBtn.onClick.AddListener(OnClickCameraBtn);
        closeBtn.onClick.AddListener(OnClickCloseBtn);
        sourceBtn.onClick.AddListener(OnClickSourceBtn);
        introduceBtn.onClick.AddListener(OnClickIntroBtn);
        backBtn.onClick.AddListener(OnClickBackBtn);
    }

    protected override void InitWnd()
    {
        base.InitWnd();
        SetActive(introducePage, false);
        SetActive(backBtn, false);

        Resources.UnloadUnusedAssets();

        playTimes = 0.0f;
        initTime = 0.0f;
        currentName = string.Empty;
        isStart = false;
        isSource = true;
        isOpenCamera = true;
        audioSvc.OpenSource();
    }

    void OnClickBackBtn()  //点击了返回按钮，返回原处，不移动
    {
        foreach (var item in AllGoList)
        {
            if (item.name.Equals("waterdemo"))
            {
                // Only the first model named waterdemo gets the call. If no such model is in the
                // list, the back button stays visible.
                item.GetComponent<RotateProcess>().OnClickBackBtn();
                SetActive(backBtn, false);
                return;
            }
        }

    }

    public void ShowBackBtn()
    {
        SetActive(backBtn, true);
    }

    public void SetPage(string name)
    {
        GameRoot.Instance.VB.enabled = true;
        //显示和隐藏按钮上的红叉
        SetActive(cameraBtn.transform.Find("closeImg"), false);
        SetActive(sourceBtn.transform.Find("closeImg"), false);
        //根据名字获取数据
        xmlArgs = resSvc.GetXmlArgs(name);
        nameTxt.text = xmlArgs.name;

        //累计播放时间
        playTimes = 0.0f;
        // Example: keys 2.5 and 4 give playTimes 6.5, so Update replays after more than 9.5
        // seconds.
        foreach (float item in xmlArgs.soundTxtDic.Keys)
        {
            playTimes += item;
        }

        //开始播放动画
        isStart = true;
        currentName = name;
        PlaySourceAndSubtitles(name, xmlArgs.soundTxtDic);
        //根据名称显示模型
        ShowModel(name);
    }

    private void Update()
    {
        if (isStart)
        {
            // initTime is zeroed in InitWnd and at each replay. The three-second margin lets the
            // previous subtitle pass, which waits playTimes seconds in total, finish before the
            // next one starts.
            initTime += Time.deltaTime;
            if (initTime > playTimes + 3f)
            {
                initTime = 0f;
                PlaySourceAndSubtitles(currentName, xmlArgs.soundTxtDic);
            }
        }
    }

    private void PlaySourceAndSubtitles(string name, Dictionary<float, string> dic)
    {
        StartCoroutine(ShowSourceAndSubtitles(dic));
        audioSvc.PlaySource(name);
    }

    private void ShowModel(string name)
    {
        // Stops at the first name match, so a name with no model shows nothing. dragonfly sits at
        // z 50 instead of 65, and pricklyash is scaled by 1.4. Rotation is reset so a model opens
        // facing the same way each time.
        foreach (GameObject item in AllGoList)
        {
            if (item.name.Equals(name))
            {
                SetActive(item, true);
                if (item.name.Equals("dragonfly"))
                {
                    item.transform.position = new Vector3(0, 0, 50);
                }
                else
                {
                    item.transform.position = modelPos;
                }
                item.transform.localEulerAngles = Vector3.zero;

                if (item.name.Equals("pricklyash"))
                {
                    item.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
                }
                else
                {
                    item.transform.localScale = Vector3.one;
                }

                item.transform.rotation = Quaternion.Euler(0,0,0);
                // The tag decides which rotation component is initialised, so a plant model needs
                // RotateModel and a process model needs RotateProcess.
                if (item.tag.Equals("plant"))
                {
                    item.GetComponent<RotateModel>().Init();
                }

                if (item.tag.Equals("process"))
                {
                    item.GetComponent<RotateProcess>().Init();
                }

                break;
            }
        }
    }

    IEnumerator ShowSourceAndSubtitles(Dictionary<float, string> dic)
    {
        // Each value is shown for as many seconds as its key. With xmlArgs null, the text is
        // cleared straight away.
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

    void OnClickCloseBtn()    //点击关闭按钮
    {
        SetActive(gameObject, false);
        xmlArgs = null;
        //关掉音频
        audioSvc.StopSource();
        StopAllCoroutines();
        //关闭模型
        foreach (GameObject item in AllGoList)
        {
            SetActive(item, false);
        }

        GameRoot.Instance.TurnPageForName("menuPage", null);
        if (GameRoot.Instance.currentGo != null) //有摄像机开启的状态下，打开其他页面托盘跟踪会再生效。
        {
            GameRoot.Instance.VB.enabled = false;
            GameRoot.Instance.currentGo = null;
        }

    }

    void OnClickIntroBtn()
    {
        SetActive(introducePage, true);
        introducePage.GetComponent<IntroducePage>().SetPage(xmlArgs);
    }

    void OnClickCameraBtn()  //点击摄像机按钮
    {
        isOpenCamera = !isOpenCamera;
        if (isOpenCamera)
        {
            GameRoot.Instance.VB.enabled = true;
            SetActive(cameraBtn.transform.Find("closeImg"), false);
        }
        else
        {
            GameRoot.Instance.VB.enabled = false;
            SetActive(cameraBtn.transform.Find("closeImg"), true);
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
}
