// Stand-in for Unity (UnityEngine.Networking, UnityEngine.Video): only what GameRoot's two private
// bundle loaders need to compile and run on a local path, and an empty video player (the film is
// the renderer's).
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        string url;

        public DownloadHandler downloadHandler { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return false; } }

        public static UnityWebRequest GetAssetBundle(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        public AsyncOperation SendWebRequest()
        {
            AssetBundle bundle = AssetBundle.LoadFromFile(url);
            isNetworkError = bundle == null;
            downloadHandler = new DownloadHandlerAssetBundle { assetBundle = bundle };
            return new AsyncOperation { progress = 1f, isDone = true };
        }

        public void Dispose()
        {
            downloadHandler = null;
        }
    }

    public class DownloadHandler { }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour { }
}
