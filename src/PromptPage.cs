/*
 * Handles the first-run download of an AssetBundle and turns its assets into inactive objects in
 * the camera page's AllGoList. InitWnd hides every panel and immediately tries to load the bundle
 * from persistentDataPath; only when no bundle loads does it show the download prompt. The start
 * button checks reachability: no network changes the prompt text, LAN downloads at once, and
 * carrier data first asks for confirmation on the isHaveNet panel, whose sure button downloads.
 * DownLoadGoFromServer writes to the same path InitWnd reads and then reruns InstantiateObj, so if
 * no bundle can be loaded afterwards the prompt appears again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PromptPage : WindowRoot
{
    public Button cancelLoadBtn;
    public Button startLoadBtn;
    public Button backBtn;
    public Button sureBtn;
    public GameObject bg;
    public GameObject oncePage;
    public GameObject loadProcessPage;
    public GameObject isHaveNet;
    public Text processTxt;
    public string modelUrl = "http://files.example/app/icons/upload/logo/model";

    private string promptStr01 = "首次体验AR功能，请先下载资源，资源大小为137M，请确保设备已接入wifi。取消下载将无法体验到AR效果。";
    private string promptStr02 = "当前网络不可用，请接入无线网络或使用移动网络开始下载！";


    protected override void InitWnd()
    {
        base.InitWnd();
        SetActive(bg, false);
        SetActive(oncePage, false);
        SetActive(loadProcessPage, false);
        SetActive(isHaveNet, false);
        oncePage.transform.Find("content").GetComponent<Text>().text = promptStr01;
        // A missing or unreadable file gives a null bundle, and that is what reveals the prompt
        // panel.
        StartCoroutine(InstantiateObj());
    }


    void Start()
    {
        cancelLoadBtn.onClick.AddListener(OnClickCancelLoadBtn);
        startLoadBtn.onClick.AddListener(OnClickStartLoadBtn);
        backBtn.onClick.AddListener(OnClickBackBtn);
        sureBtn.onClick.AddListener(OnClickSureBtn);
    }
    void OnClickCancelLoadBtn()
    {
        SetActive(this.gameObject, false);
    }

    void OnClickStartLoadBtn()
    {
        // LocalAreaNetwork covers wifi or cable; only carrier data goes through the confirmation
        // step.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            oncePage.transform.Find("content").GetComponent<Text>().text = promptStr02;
            return;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            ShowDownLoadPage();
            return;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            // Swaps the prompt for the confirmation panel; the back button swaps them back.
            SetActive(oncePage, false);


            isHaveNet.transform.Find("content").GetComponent<Text>().text = "当前网络为移动网络，是否确定继续下载？";


            SetActive(isHaveNet, true);

            return;
        }

    }

    void OnClickBackBtn()
    {
        SetActive(isHaveNet, false);
        SetActive(oncePage, true);
    }

    void OnClickSureBtn()
    {
        // Reachability is checked again because the network can drop between opening the
        // confirmation and pressing sure.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            isHaveNet.transform.Find("content").GetComponent<Text>().text = "当前网络不可用！";
            return;
        }
        ShowDownLoadPage();
    }

    void ShowDownLoadPage()
    {
        SetActive(isHaveNet, false);
        SetActive(oncePage, false);
        SetActive(loadProcessPage, true);
        StartCoroutine(DownLoadGoFromServer());
    }

    IEnumerator DownLoadGoFromServer()
    {
        //创建地址
        string ABUrl = modelUrl;
        //连接服务器 -- 取
        WWW www = new WWW(ABUrl);
        //等待下载完了
        while (!www.isDone)
        {
            // Progress runs from 0 to 1; for example 0.456 becomes 45 after the int cast. Yielding
            // 1 waits one frame.
            processTxt.text = (int)(www.progress * 100) + "%";
            yield return 1;
        }
        //存
        try
        {
            // On a download error nothing is written, yet InstantiateObj still runs below and
            // reads whatever file is already on disk.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                //下载好的东西读取成字节数组
                byte[] bytes = www.bytes;
                //获取下载的东西的字节大小长度
                int byteSize = bytes.Length;
                Stream stream;
                FileInfo file = new FileInfo(Application.persistentDataPath + "/model");
                if (!file.Exists)
                {
                    stream = file.Create();
                }
                else
                {
                    // Truncate empties an existing file so a shorter download leaves no trailing
                    // bytes from the previous one.
                    stream = file.Open(FileMode.Truncate);
                }
                //从头到尾写
                try
                {
                    stream.Write(bytes, 0, byteSize);
                }
                finally
                {
                    stream.Close();
                    stream.Dispose();
                }

                processTxt.text = "100%";
            }
        }

        catch (Exception)
        {
        }
        // Runs whether or not the write succeeded, because exceptions in the block above are
        // swallowed.
        StartCoroutine(InstantiateObj());

    }


    IEnumerator InstantiateObj()
    {
        string ABUrl = Application.persistentDataPath + "/model";
        var request = AssetBundle.LoadFromFileAsync(ABUrl);
        // Suspends until the asynchronous load finishes.
        yield return request;
        var ab = request.assetBundle;
        if (request.assetBundle == null)
        {
            SetActive(bg, true);
            SetActive(oncePage, true);
            SetActive(loadProcessPage, false);
        }
        else
        {
            // Every asset in the bundle is loaded as a GameObject, cloned inactive at the origin
            // with the "(Clone)" suffix removed from its name, and added to CamPageUI.AllGoList.
            string[] abList = ab.GetAllAssetNames();
            int length = abList.Length;
            for (int i = 0; i < length; i++)
            {

                GameObject prefab = ab.LoadAsset<GameObject>(abList[i]);
                GameObject clone = Instantiate<GameObject>(prefab);
                clone.SetActive(false);
                clone.name = clone.name.Replace("(Clone)", string.Empty);
                GameRoot.Instance.camPage.GetComponent<CamPageUI>().AllGoList.Add(clone);
                clone.transform.position = new Vector3(0, 0, 0);


            }
            // The page hides itself only after the whole bundle has been instantiated.
            SetActive(this.gameObject, false);
        }
    }

}
