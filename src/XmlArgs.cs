using System.Collections.Generic;

/// <summary>
/// 解析xml中参数的类
/// </summary>
public class XmlArgs {
	// 名称
	public string name;
	// 图片
	public string imgUrl;
    // 展示文字
	public string context;
    // 对应语音播放时间和文字的字典
    public Dictionary<float, string> soundTxtDic = new Dictionary<float, string>();
}
