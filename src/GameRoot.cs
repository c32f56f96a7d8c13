/*
 * Drives the scan flow of the scene. Awake publishes Instance, initializes ResSvc and AudioSvc
 * from this GameObject, hides the scan, camera and movie pages, turns Vuforia off and shows the
 * menu and prompt pages. TurnPageForName opens a page by its Constan name. ScanSuccess(GameObject)
 * records the tracked object, stops Vuforia and flags every handler in list; one second later the
 * parameterless ScanSuccess opens the movie or camera page. Two coroutines load the prefabs named
 * in bundleNameList from StreamingAssets bundles into CamPageUI.AllGoList as inactive instances at
 * the origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Vuforia;

public class GameRoot : MonoBehaviour {

    public static GameRoot Instance = null;

    private ResSvc resSvc;
    private AudioSvc audioSvc;

    public GameObject menuPage;
    public GameObject scanPage;
    public GameObject camPage;
    public GameObject moviePage;
    public GameObject promptPage;
    public VuforiaBehaviour VB;

    public List<DefaultTrackableEventHandler> list = new List<DefaultTrackableEventHandler> ();
    public List<string> bundleNameList = new List<string> ();

    [HideInInspector]
    public GameObject currentGo; // 当前选中物体

    private void Awake () {
        Debug.Log ("Game Start...");
        Instance = this;
        Init ();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init () {
        // 服务
        resSvc = this.GetComponent<ResSvc> ();
        // ResSvc is initialized before AudioSvc because AudioSvc.PlaySource fetches its clips
        // through ResSvc.Instance.
        resSvc.InitSvc ();

        audioSvc = this.GetComponent<AudioSvc> ();
        audioSvc.InitSvc ();

        camPage.SetActive (false);
        scanPage.SetActive (false);
        moviePage.SetActive (false);
        VB.enabled = false;

        menuPage.GetComponent<MenuPageUI> ().SetWndState (true);
        promptPage.GetComponent<PromptPage> ().SetWndState (true);
    }

    /// <summary>
    /// 跳转界面
    /// </summary>
    /// <param name="pageName"></param>
    public void TurnPageForName (string pageName, string name = null) {
        // Unknown page names fall to default and do nothing. name is passed on only for the camera
        // and movie pages, so it may stay null for the others.
        switch (pageName) {
            case Constan.MenuPage:
                menuPage.GetComponent<MenuPageUI> ().SetWndState (true);
                break;
            case Constan.ScanPage:
                scanPage.GetComponent<ScanPageUI> ().SetWndState (true);
                break;
            case Constan.CamPage:
                camPage.GetComponent<CamPageUI> ().SetWndState (true);
                camPage.GetComponent<CamPageUI> ().SetPage (name);
                break;
            case Constan.MoviePage:
                moviePage.GetComponent<MoviePageUI> ().SetWndState (true);
                moviePage.GetComponent<MoviePageUI> ().SetMoviePage (name);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 锅对象
    /// </summary>
    /// <param name="go"></param>
    public void ScanSuccess (GameObject go) {
        currentGo = go;
        VB.enabled = false;
        scanPage.GetComponent<ScanPageUI> ().ScanSuccess ();
        // Sets IsScan on every registered handler, not only on the one that reported the target.
        foreach (var item in list) {
            item.IsScan = true;
        }
        // Invoke cannot pass arguments, so this call after one second reaches the private
        // parameterless ScanSuccess below. Until then the scan page stays active, because it is
        // hidden only at the start of that overload.
        Invoke ("ScanSuccess", 1);
    }

    /// <summary>
    /// 扫描结束界面跳转
    /// </summary>
    private void ScanSuccess () {
        scanPage.SetActive (false);
        // Only an object named exactly waterdemo goes to the movie page. Any other name opens the
        // camera page, and the name is handed to the page.
        if (currentGo.name.Equals ("waterdemo")) {
            TurnPageForName (Constan.MoviePage, currentGo.name);
        } else {
            TurnPageForName (Constan.CamPage, currentGo.name);
        }
    }

    public void ShowBackBtn () {
        camPage.GetComponent<CamPageUI> ().ShowBackBtn ();
    }

    #region 实例化模型
    IEnumerator InstantiateObject () {
        // 创建主包和依赖包文件路径
        string manifestUrl = Application.streamingAssetsPath + "/StreamingAssets";
        string ABUrl = Application.streamingAssetsPath + "/";

        // 加载主包
        AssetBundle manifestAB = AssetBundle.LoadFromFile (manifestUrl);

        // 加载主包中配置清单文件
        AssetBundleManifest manifest = manifestAB.LoadAsset<AssetBundleManifest> ("AssetBundleManifest");

        UnityWebRequest uwr = null;
        for (int i = 0; i < bundleNameList.Count; i++) {
            // 加载AB包
            uwr = UnityWebRequest.GetAssetBundle (ABUrl + bundleNameList[i]);
            yield return uwr.SendWebRequest ();

            // A failed request is logged and skipped, and the loop goes on to the next bundle
            // name. The request is still disposed below.
            if (uwr.isNetworkError || uwr.isHttpError) {
                Debug.Log ("加载失败");
            } else {
                try {
                    // 获取依赖包，加载
                    string[] strArray = manifest.GetAllDependencies (bundleNameList[i]);
                    if (strArray.Length > 0) {
                        List<AssetBundle> abList = new List<AssetBundle> ();
                        for (int j = 0; j < strArray.Length; j++) {
                            abList.Add (AssetBundle.LoadFromFile (Application.streamingAssetsPath + "/" + strArray[j]));
                        }
                    }

                    AssetBundle bundle = (uwr.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
                    GameObject go = bundle.LoadAsset<GameObject> (bundleNameList[i]);

                    GameObject _go = Instantiate (go);
                    _go.SetActive (false);
                    // Instantiate appends (Clone) to the name. Stripping it leaves the instance
                    // with the prefab's own name.
                    _go.name = _go.name.Replace ("(Clone)", string.Empty);
                    camPage.GetComponent<CamPageUI> ().AllGoList.Add (_go);
                    _go.transform.position = new Vector3 (0f, 0f, 0f);
                } catch (System.Exception e) {
                    Debug.Log ("加载失败: " + e.Message);
                }
            }
            uwr.Dispose ();
        }
    }
    #endregion

    /// 服务器下载
    IEnumerator DownloadObjFromServer () {
        // Runs the same loop as InstantiateObject, but without the manifest, the dependency
        // loading or a try block, so an exception here ends the coroutine.
        string ABUrl = Application.streamingAssetsPath + "/";

        UnityWebRequest uwr = null;
        for (int i = 0; i < bundleNameList.Count; i++) {
            // 加载AB包
            uwr = UnityWebRequest.GetAssetBundle (ABUrl + bundleNameList[i]);
            yield return uwr.SendWebRequest ();

            if (uwr.isNetworkError || uwr.isHttpError) {
                Debug.Log ("加载失败");
            } else {
                AssetBundle bundle = (uwr.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
                GameObject go = bundle.LoadAsset<GameObject> (bundleNameList[i]);

                GameObject _go = Instantiate (go);
                _go.SetActive (false);
                _go.name = _go.name.Replace ("(Clone)", string.Empty);
                camPage.GetComponent<CamPageUI> ().AllGoList.Add (_go);
                _go.transform.position = new Vector3 (0f, 0f, 0f);
            }
            uwr.Dispose ();
        }
    }
}
