/*
 * Loads sprites, audio clips, prefabs and XML text from Resources, adding the Constan folder
 * prefix where a method takes a bare name. GetXmlArgs parses one XML asset into an XmlArgs.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Video;

/// <summary>
/// 资源服务--加载资源
/// </summary>
public class ResSvc : MonoBehaviour {
	
	public static ResSvc Instance = null;
	
	public void InitSvc () {
		Instance = this;
		Debug.Log ("ResSvc Init success....");
	}

    public Sprite LoadImg (string name) 
	{
		// A missing asset, or one that is not a Sprite, yields null through the as cast.
		return Resources.Load (Constan.LoadUIUrl + name, typeof (Sprite)) as Sprite;
	}

    /// <summary>
    /// 根据url加载图片资源
    /// </summary>
    /// <param name="url">路径</param>
    /// <returns></returns>
    public Sprite LoadImageForUrl (string url) 
	{
		return Resources.Load (url, typeof (Sprite)) as Sprite;
	}

    /// <summary>
    /// 加载音频资源
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public AudioClip LoadSourceForName (string name)
    {
        return Resources.Load<AudioClip> (Constan.SourceUrl + name);
    }

    /// <summary>
    /// 读取xml参数信息
    /// </summary>
    /// <param name="name">xml文件名</param>
    /// <returns></returns>
    public XmlArgs GetXmlArgs (string name) {
        string fileName = Constan.XMLUrl + name;
        XmlArgs xmlArgs = new XmlArgs ();
        TextAsset textAsset = (TextAsset) Resources.Load (fileName, typeof (TextAsset));

        XmlDocument doc = new XmlDocument ();
        // With a null resolver, external entities and DTDs are not fetched.
        doc.XmlResolver = null;
        doc.LoadXml (textAsset.text);

        // Expects a root element named doc. Its direct children are matched by name, and a later
        // child with the same name overwrites an earlier one.
        XmlNodeList nodeList = doc.SelectSingleNode ("doc").ChildNodes;
        foreach (XmlNode item in nodeList) {
            if (item.Name == "name") {
                xmlArgs.name = item.InnerText;
            }
            if (item.Name == "image") {
                xmlArgs.imgUrl = item.InnerText;
            }
            if (item.Name == "text") {
                xmlArgs.context = item.InnerText;
            }
            if (item.Name == "Data") {
                // Each Data element needs a time attribute in XML number format, e.g. time="2.5"
                // becomes the key 2.5. Two Data elements with the same time make Dictionary.Add
                // throw.
                xmlArgs.soundTxtDic.Add (XmlConvert.ToSingle (item.Attributes["time"].Value), item.InnerText);
            }
        }
        return xmlArgs;
    }

    /// <summary>
    /// 模型
    /// </summary>
    /// <param name="modelUrl"></param>
    /// <returns></returns>
    public GameObject GetModelForUrl (string modelUrl) {
        return Resources.Load (modelUrl, typeof (GameObject)) as GameObject;
    }
}
