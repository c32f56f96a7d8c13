/*
 * Runs the scan screen. InitWnd enables GameRoot.Instance.VB, clears the IsScan latch on every
 * handler in GameRoot.Instance.list and starts a timeout. Update adds up frame time, and after
 * outTime seconds it disables VB and shows the retry panel. ScanSuccess stops the timer and the
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScanPageUI : WindowRoot
{
    public Button closeBtn;
    public Text promptTxt;
    public Animation ani;
    public Image scan;
    public Button scanAgainBtn;
    public Button cancelBtn;
    public Button nothingCloseBtn;

    private float times;
    private bool isStartTime;
    /// <summary>
    /// Seconds, compared against the sum of Time.deltaTime values; at 60 fps this is about 1200
    /// frames.
    /// </summary>
    private float outTime = 20;

    void Start()
    {
        closeBtn.onClick.AddListener(OnClickCloseBtn);
        cancelBtn.onClick.AddListener(OnClickCancelBtn);
        scanAgainBtn.onClick.AddListener(OnClickScanAgainBtn);
        nothingCloseBtn.onClick.AddListener(OnClickNothingCloseBtn);

    }

    protected override void InitWnd()
    {
        base.InitWnd();

        GameRoot.Instance.VB.enabled = true;
        promptTxt.text = "请扫描识别图";

        scan.sprite = resSvc.LoadImageForUrl("ResUI/扫描中");
        isStartTime = true;
        SetActive(scanAgainBtn.transform.parent.gameObject, false);
        times = 0;
        // Lets each trackable report success again during this scan session.
        foreach (var item in GameRoot.Instance.list)
        {
            item.IsScan = false;
        }
        for (int i = 0; i < ani.transform.childCount; i++)
        {
            SetActive(ani.transform.GetChild(i), true);
        }
    }
    void OnClickCloseBtn()
    {
        SetActive(this.gameObject, false);
        GameRoot.Instance.VB.enabled = false;
        GameRoot.Instance.TurnPageForName("menuPage", null);
    }

    void OnClickCancelBtn()
    {
        OnClickCloseBtn();
    }

    void OnClickScanAgainBtn()
    {
        SetActive(scanAgainBtn.transform.parent.gameObject, false);
        GameRoot.Instance.VB.enabled = true;
        // times was reset to 0 when the timeout fired, so a retry counts a full outTime again.
        isStartTime = true;
        ani.Play();
    }
    void OnClickNothingCloseBtn()
    {
        SetActive(this.gameObject, false);
        // Unlike the close button, this hides the page but leaves VB enabled and does not return
        // to the menu.
        GameRoot.Instance.VB.enabled = true;
    }

    void ScanTimeout()
    {
        SetActive(scanAgainBtn.transform.parent.gameObject, true);
        GameRoot.Instance.VB.enabled = false;
        ani.Stop();
    }

    void Update()
    {
        if (isStartTime)
        {
            times += Time.deltaTime;
            // Resetting isStartTime first makes ScanTimeout run only once per countdown.
            if (times >= outTime)
            {
                isStartTime = false;
                times = 0;
                ScanTimeout();
            }
        }
    }


    public void ScanSuccess()
    {
        promptTxt.text = "扫描成功！";
        isStartTime = false;
        scan.sprite = resSvc.LoadImageForUrl("ResUI/扫描成功");
        ani.Stop();
        for (int i = 0; i < ani.transform.childCount; i++)
        {
            SetActive(ani.transform.GetChild(i), false);
        }
    }

}
