/*
 * Drives the main menu. It has five point buttons, each with its own Animation that plays an Open
 * or Close clip, and three tray buttons that show a row of entry buttons for plants, animals or
 * the process. currentClickAni remembers the one open point, and isAllShow records whether the
 * show-and-hide button has opened them all; OnClickAniBtn, OnClickRightPinBtn,
 * OnClickShowAndHideBtn and InitWnd all read or reset these two. Clicking an entry button calls
 * TurnPageForName with camPage, or with moviePage for waterdemo, and then hides the menu. The scan
 * button opens scanPage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuPageUI : WindowRoot
{
    public Animation point01Ani;
    public Button point01Btn;
    public Animation point02Ani;
    public Button point02Btn;
    public Animation point03Ani;
    public Button point03Btn;
    public Animation point04Ani;
    public Button point04Btn;
    public Animation point05Ani;
    public Button point05Btn;
    /// <summary>
    /// Point animations walked by show-all and by OnClickAniBtn. Each Animation's GameObject name
    /// must equal its point button's name, since OnClickAniBtn matches them by name.
    /// </summary>
    public List<Animation> aniList = new List<Animation>();


    /// <summary>
    /// Buttons of the animal tray, shown or hidden together by ShowOrHideAnimalBtnList.
    /// plantBtnList works the same way for the plant tray.
    /// </summary>
    public List<Button> animalBtnList = new List<Button>();
    public List<Button> plantBtnList = new List<Button>();
    public Button butterBtn;            //黄凤蝶
    public Button aristolochiaBtn;
    public Button irisBtn;
    public Button borcadeCarpBtn;
    public Button reedBtn;
    public Button sinianFinchesBtn;
    public Button waterDemoBtn;
    public Button dragonFlyBtn;
    public Button flowerBtn;
    public Button butterFlyBtn;
    public Button pricklyAshBtn;
    public Button scanBtn;
    public Button plantBtn;
    public Button animalBtn;
    public Button processBtn;
    public Button showAndHideBtn;
    bool isAllShow = false;    //当前按钮是否都显示出来了
    /// <summary>
    /// Stays null while no single point is open. OnClickAniBtn uses it to close the previous point
    /// before opening another.
    /// </summary>
    Animation currentClickAni;  //当前点击的按钮

    /// <summary>
    /// Every handler is passed the clicked button's GameObject name, read at click time. The cases
    /// in OnClickAniBtn, OnClickPAPBtn and OnClickRightPinBtn must therefore match those scene
    /// names exactly.
    /// </summary>
    void Start()
    {
        //给所有的点位按钮添加点击事件
        point01Btn.onClick.AddListener(() => { OnClickAniBtn(point01Btn.name); });
        point02Btn.onClick.AddListener(() => { OnClickAniBtn(point02Btn.name); });
        point03Btn.onClick.AddListener(() => { OnClickAniBtn(point03Btn.name); });
        point04Btn.onClick.AddListener(() => { OnClickAniBtn(point04Btn.name); });
        point05Btn.onClick.AddListener(() => { OnClickAniBtn(point05Btn.name); });
        //给所有的PAP按钮添加点击事件
        butterBtn.onClick.AddListener(() => { OnClickPAPBtn(butterBtn.name); });
        aristolochiaBtn.onClick.AddListener(() => { OnClickPAPBtn(aristolochiaBtn.name); });
        irisBtn.onClick.AddListener(() => { OnClickPAPBtn(irisBtn.name); });
        borcadeCarpBtn.onClick.AddListener(() => { OnClickPAPBtn(borcadeCarpBtn.name); });
        reedBtn.onClick.AddListener(() => { OnClickPAPBtn(reedBtn.name); });
        sinianFinchesBtn.onClick.AddListener(() => { OnClickPAPBtn(sinianFinchesBtn.name); });
        waterDemoBtn.onClick.AddListener(() => { OnClickPAPBtn(waterDemoBtn.name); });
        dragonFlyBtn.onClick.AddListener(() => { OnClickPAPBtn(dragonFlyBtn.name); });
        flowerBtn.onClick.AddListener(() => { OnClickPAPBtn(flowerBtn.name); });
        butterFlyBtn.onClick.AddListener(() => { OnClickPAPBtn(butterFlyBtn.name); });
        pricklyAshBtn.onClick.AddListener(() => { OnClickPAPBtn(pricklyAshBtn.name); });
        //1.给右下角的按钮添加点击事件  2.给显示隐藏添加点击事件    
        scanBtn.onClick.AddListener(() => { OnClickRightPinBtn(scanBtn.name); });
        plantBtn.onClick.AddListener(() => { OnClickRightPinBtn(plantBtn.name); });
        animalBtn.onClick.AddListener(() => { OnClickRightPinBtn(animalBtn.name); });
        processBtn.onClick.AddListener(() => { OnClickRightPinBtn(processBtn.name); });
        showAndHideBtn.onClick.AddListener(OnClickShowAndHideBtn);
    }

    protected override void InitWnd()
    {
        base.InitWnd();
        //首次进入menu界面的时候显示全部显示
        showAndHideBtn.transform.Find("Text").GetComponent<Text>().text = "全部显示";
        currentClickAni = null;
        isAllShow = false;
        // Tray buttons get their default sprites and every tray is hidden, matching the cleared
        // selection state.
        plantBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("plant");
        animalBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("animal");
        processBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("process");
        ShowOrHideAnimalBtnList(false);
        ShowOrHidePlantBtnList(false);
        ShowOrHideProcessBtn(false);
    }

    /// <summary>
    /// 点击的是哪一个点位按钮
    /// </summary>
    /// <param name="name"></param>
    void OnClickAniBtn(string name)
    {
        if (isAllShow)   //1.如果全部显示，点击任何一个按钮都相当于是关闭全部显示，然后展示一个托盘
        {
            // The clicked point is already open from show-all, so it is only recorded, while every
            // other point plays its close clip.
            for (int i = 0; i < aniList.Count; i++)
            {
                //如果不相等
                if (!aniList[i].name.Equals(name))   //如果当前按钮不是点击的按钮，则播放隐藏的动画
                {
                    PlayAni(false, aniList[i]);
                }
                else   //如果相等，则播放对应的动画
                {
                    currentClickAni = aniList[i];
                }
            }
            // Leaving show-all resets the label, so the next show-and-hide click opens all points
            // again.
            isAllShow = false;
            showAndHideBtn.transform.Find("Text").GetComponent<Text>().text = "全部显示";
        }
        else   //点击了单独的一个按钮
        {
            //之前显示的那一个的按钮隐藏，点击的这个按钮显示
            //或是之前没有显示任何一个按钮，直接将点击的这个按钮显示出来
            if (currentClickAni != null)
            {
                //如果点击的这个按钮已经是当前显示的按钮，则隐藏其动画。
                if (currentClickAni.name.Equals(name))
                {
                    PlayAni(false, currentClickAni);
                    currentClickAni = null;
                    return;
                }
                else   //如果不是当前显示的按钮，则播放隐藏的动画，之后再播放显示的动画
                {
                    PlayAni(false, currentClickAni);
                }
            }

            //点击了其他的按钮的时候，既没有显示全部，也没有显示托盘，将托盘恢复初始状态
            ShowOrHideAnimalBtnList(false);
            ShowOrHidePlantBtnList(false);
            ShowOrHideProcessBtn(false);
            plantBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("plant");
            animalBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("animal");
            processBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("process");

            // Example: with point02 open, clicking point02 closes it and returns early with
            // currentClickAni null. Clicking point03 instead closes point02, resets the trays,
            // then opens point03 and makes it current. A name other than point01 to point05 opens
            // nothing and leaves currentClickAni on the point just closed.
            switch (name)
            {
                case "point01":
                    currentClickAni = point01Ani;
                    PlayAni(true, point01Ani);
                    break;
                case "point02":
                    currentClickAni = point02Ani;
                    PlayAni(true, point02Ani);
                    break;
                case "point03":
                    currentClickAni = point03Ani;
                    PlayAni(true, point03Ani);
                    break;
                case "point04":
                    currentClickAni = point04Ani;
                    PlayAni(true, point04Ani);
                    break;
                case "point05":
                    currentClickAni = point05Ani;
                    PlayAni(true, point05Ani);
                    break;
            }
        }
    }

    /// <summary>
    /// Picks the clip named Open or Close, plus the Animation's GameObject name, plus Ani; for
    /// example, point03 gives Openpoint03Ani and Closepoint03Ani. A missing clip leaves clip null,
    /// so clip.name throws.
    /// </summary>
    void PlayAni(bool play, Animation ani)
    {
        AnimationClip clip = null;
        if (play)
        {
            clip = ani.GetClip("Open" + ani.name + "Ani");
        }
        else
        {
            clip = ani.GetClip("Close" + ani.name + "Ani");
        }

        ani.Play(clip.name);
    }

    /// <summary>
    /// Only waterdemo goes to moviePage; every other listed name goes to camPage, with the name
    /// passed on. An unlisted name opens no page, but the menu is still hidden below.
    /// </summary>
    void OnClickPAPBtn(string name)
    {
        //1.确定当前点击的是哪一个按钮  2.这个按钮对应的XML文件里面的数据
        switch (name)
        {
            case "butter":
                GameRoot.Instance.TurnPageForName("camPage", name);
                break;
            case "aristolochia":
                GameRoot.Instance.TurnPageForName("camPage", name);
                break;
            case "iris":
                GameRoot.Instance.TurnPageForName("camPage", name);
                break;
            case "borcadecarp":
                GameRoot.Instance.TurnPageForName("camPage", name);
                break;
            case "reed":
                GameRoot.Instance.TurnPageForName("camPage", name);
                break;
            case "sinianfinches":
                GameRoot.Instance.TurnPageForName("camPage", name);
                break;
            case "waterdemo":
                GameRoot.Instance.TurnPageForName("moviePage", name);
                break;
            case "dragonfly":
                GameRoot.Instance.TurnPageForName("camPage", name);
                break;
            case "flower":
                GameRoot.Instance.TurnPageForName("camPage", name);
                break;
            case "butterfly":
                GameRoot.Instance.TurnPageForName("camPage", name);
                break;
            case "pricklyash":
                GameRoot.Instance.TurnPageForName("camPage", name);
                break;
        }
        //关闭当前页面
        SetActive(gameObject, false);
    }

    /// <summary>
    /// Clears currentClickAni first without playing a close clip, so a later point click opens its
    /// point without closing another one first. Each tray case gives its own button the Chose
    /// sprite and the other two their default ones, hides the other trays, then shows its own, so
    /// at most one tray is open.
    /// </summary>
    void OnClickRightPinBtn(string name)
    {
        currentClickAni = null;
        switch (name)
        {
            case "scanBtn":
                SetActive(gameObject, false);
                GameRoot.Instance.TurnPageForName("scanPage", null);
                break;
            case "plantBtn":
                plantBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("plantChose");
                animalBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("animal");
                processBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("process");
                ShowOrHideAnimalBtnList(false);
                ShowOrHideProcessBtn(false);
                ShowOrHidePlantBtnList(true);
                break;
            case "animalBtn":
                plantBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("plant");
                animalBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("animalChose");
                processBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("process");
                ShowOrHidePlantBtnList(false);
                ShowOrHideProcessBtn(false);
                ShowOrHideAnimalBtnList(true);
                break;
            case "processBtn":
                plantBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("plant");
                animalBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("animal");
                processBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("processChose");
                ShowOrHideAnimalBtnList(false);
                ShowOrHidePlantBtnList(false);
                ShowOrHideProcessBtn(true);
                break;
        }
    }

    /// <summary>
    /// The tray sprites are reset on both branches. Showing plays every open clip but keeps
    /// currentClickAni; hiding plays every close clip, clears currentClickAni and hides all trays.
    /// </summary>
    void OnClickShowAndHideBtn()
    {
        plantBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("plant");
        animalBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("animal");
        processBtn.gameObject.GetComponent<Image>().sprite = resSvc.LoadImg("process");
        //1.控制按钮按钮 2.隐藏托盘
        isAllShow = !isAllShow;
        //如果是显示  显示走带有动画的状态
        if (isAllShow)
        {
            showAndHideBtn.transform.Find("Text").GetComponent<Text>().text = "全部隐藏";
            for (int i = 0; i < aniList.Count; i++)
            {
                //播放当前按钮显示的动画
                PlayAni(true, aniList[i]);
            }
        }
        else //如果是隐藏  直接设置动画的位置
        {
            showAndHideBtn.transform.Find("Text").GetComponent<Text>().text = "全部显示";
            for (int i = 0; i < aniList.Count; i++)
            {
                PlayAni(false, aniList[i]);
            }
            currentClickAni = null;
            ShowOrHideAnimalBtnList(false);
            ShowOrHidePlantBtnList(false);
            ShowOrHideProcessBtn(false);
        }
    }
    /// <summary>
    /// 设置动物托盘的显示和隐藏（设置位置）
    /// </summary>
    /// <param name="show"></param>
    void ShowOrHideAnimalBtnList(bool show)
    {
        // Shown buttons are placed at anchored y -24. Hidden ones are deactivated and parked at y
        // 27, which is 51 units higher; x stays 80 in both cases.
        if (show)
        {
            for (int i = 0; i < animalBtnList.Count; i++)
            {
                SetActive(animalBtnList[i], true);
                animalBtnList[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(80, -24);
            }
        }
        else
        {
            for (int i = 0; i < animalBtnList.Count; i++)
            {
                SetActive(animalBtnList[i], false);
                animalBtnList[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 27);
            }
        }
    }
    /// <summary>
    /// 设置植物托盘的显示和隐藏  （设置位置）
    /// </summary>
    /// <param name="show"></param>
    void ShowOrHidePlantBtnList(bool show)
    {
        // Uses the same positions as the animal tray: y -24 when shown and y 27 when hidden.
        if (show)
        {
            for (int i = 0; i < plantBtnList.Count; i++)
            {
                SetActive(plantBtnList[i],true);
                plantBtnList[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(80, -24);
            }
        }
        else
        {
            for (int i = 0; i < plantBtnList.Count; i++)
            {
                SetActive(plantBtnList[i],false);
                plantBtnList[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 27);
            }
        }
    }
    /// <summary>
    /// 设置工艺托盘的显示和隐藏  （设置位置）
    /// </summary>
    /// <param name="show"></param>
    void ShowOrHideProcessBtn(bool show)
    {
        // The process tray holds only waterDemoBtn, placed with the same shown and hidden
        // positions as the other trays.
        if (show)
        {
            SetActive(waterDemoBtn, true);
            waterDemoBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, -24);
        }
        else
        {
            SetActive(waterDemoBtn, false);
            waterDemoBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(80, 27);
        }
    }
}
