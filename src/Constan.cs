public class Constan {
    //常量
    public const int screenWidth = 1280;//屏幕宽度
    public const int screenHeight = 720;//屏幕高度

    public const string Animal = "animal";
    public const string AnimalChose = "animalChose";

    public const string Plant = "plant";
    public const string PlantChose = "plantChose";

    public const string Process = "process";
    public const string ProcessChose = "processChose";

    //== 文件夹路径
    public const string LoadUIUrl = "ResUI/"; //ui界面url
	public const string SourceUrl = "ResAudio/";//音频url
    public const string XMLUrl = "ResXML/"; //配置表XML文件url
    public const string ModelUrl = "ResPrefabs/Model/";//模型预制体
    //==

    public const string MenuPage = "menuPage";//开始界面
    public const string ScanPage = "scanPage";//扫描界面
    public const string CamPage = "camPage";//容器界面
    public const string MoviePage = "moviePage";//视频界面
    /// <summary>
    /// These paths already include the ResUI/ prefix, so they must go to LoadImageForUrl, not
    /// LoadImg, which would add the prefix again.
    /// </summary>
    public const string Scan = "ResUI/扫描中";
    public const string ScanSuccess = "ResUI/扫描成功";

    /// <summary>
    /// 标签
    /// </summary>
    public const string PlantTag = "plant";
}
