/*
 * A panel that shows an entry's name and text, plus the image loaded through
 * ResSvc.Instance.LoadImageForUrl from its imgUrl, and hides itself when its close button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroducePage : MonoBehaviour
{
    public Button closeBtn;
    public Image img;
    public Text nameTxt;
    public Text context;

    void Start()
    {
        closeBtn.onClick.AddListener(OnClickCloseBtn);
    }


    public void SetPage(XmlArgs xmlArgs)
    {
        nameTxt.text = xmlArgs.name;
        context.text = xmlArgs.context;
        img.sprite = ResSvc.Instance.LoadImageForUrl(xmlArgs.imgUrl);
    }

    public void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }
}
