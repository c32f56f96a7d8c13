// Stand-in for Unity (UnityEngine): assets read from files (Resources, asset bundles in the
// stand-in's own XML form), sound and animation state without output, the camera, the
// application's paths and network state, and WWW over real HTTP.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AnimationClip : Object { }

    /// <summary>Loads from the Resources folder shipped beside the program; the path has no extension.</summary>
    public static class Resources
    {
        /// <summary>
        /// Reads loose files under a Resources folder beside the program, choosing extensions by
        /// type; a Sprite or AudioClip comes back as an empty object carrying only the file's name,
        /// unlike Unity's, which hold the image or sound.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string[] endings = systemTypeInstance == typeof(TextAsset) ? new[] { ".xml", ".txt", ".bytes" }
                : systemTypeInstance == typeof(Sprite) ? new[] { ".png", ".jpg" }
                : systemTypeInstance == typeof(AudioClip) ? new[] { ".wav", ".ogg", ".mp3" }
                : new string[0];
            foreach (string ending in endings)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ending);
                if (!File.Exists(file)) continue;
                Object asset = systemTypeInstance == typeof(TextAsset)
                    ? new TextAsset { text = new System.Text.UTF8Encoding(false).GetString(File.ReadAllBytes(file)) }
                    : (Object)Activator.CreateInstance(systemTypeInstance);
                asset.name = Path.GetFileNameWithoutExtension(file);
                return asset;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing and is finished at once, where Unity's unloads asynchronously.
            return new AsyncOperation { progress = 1f, isDone = true };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Makes no sound and never ends by itself: isPlaying stays true until Stop, while
            // Unity's turns false when a non-looping clip finishes.
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        readonly List<AnimationClip> clips = new List<AnimationClip>();

        /// <summary>The clip played last, kept after Stop; the host shows it.</summary>
        public string lastPlayed { get; private set; }
        public bool isPlaying { get; private set; }

        public void AddClip(AnimationClip added, string newName)
        {
            added.name = newName;
            clips.Add(added);
        }

        public AnimationClip GetClip(string name)
        {
            return clips.Find(c => c.name == name);
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            if (GetClip(animation) == null) return false;
            lastPlayed = animation;
            // Likewise nothing animates and isPlaying stays true until Stop, where Unity's ends
            // with the clip.
            isPlaying = true;
            return true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        void OnEnable()
        {
            if (playAutomatically) Play();
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera of the first active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject go = EngineLoop.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath = Directory.CreateDirectory(
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ar-guide")).FullName;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }
    }

    /// <summary>A real HTTP GET in the background; the next frame waits for it to end.</summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        long received, length;
        byte[] data;
        volatile bool done;

        public WWW(string url)
        {
            // Each frame waits for every pending download before running scripts, so each is done
            // by the next frame, where in Unity one can take many frames.
            EngineLoop.web.Add(Task.Run(() => Get(url)));
        }

        async Task Get(string url)
        {
            try
            {
                using (HttpResponseMessage response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                {
                    response.EnsureSuccessStatusCode();
                    length = response.Content.Headers.ContentLength ?? 0;
                    Stream stream = await response.Content.ReadAsStreamAsync();
                    MemoryStream all = new MemoryStream();
                    byte[] buffer = new byte[65536];
                    int n;
                    while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        all.Write(buffer, 0, n);
                        received += n;
                    }
                    data = all.ToArray();
                }
            }
            catch (Exception e)
            {
                data = null;
                error = e.Message;
            }
            finally
            {
                done = true;
            }
        }

        public bool isDone { get { return done; } }
        /// <summary>Null when the download succeeded, else what went wrong.</summary>
        public string error { get; private set; }
        public float progress { get { return length > 0 ? (float)received / length : done ? 1f : 0f; } }
        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
    }

    /// <summary>
    /// A bundle file is the stand-in's own XML: a bundle of object elements (name, tag, components,
    /// position "x y z") nested as the prefab's children; each top-level object is one asset.
    /// </summary>
    public class AssetBundle : Object
    {
        readonly List<GameObject> assets = new List<GameObject>();

        public static AssetBundle LoadFromFile(string path)
        {
            try
            {
                XElement root = XDocument.Load(path).Root;
                if (root.Name != "bundle") return null;
                AssetBundle bundle = new AssetBundle { name = Path.GetFileName(path) };
                foreach (XElement e in root.Elements("object"))
                    bundle.assets.Add(Build(e, null));
                return bundle;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // Loads synchronously and returns a request already done, unlike Unity's, which
            // completes in later frames.
            return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path), progress = 1f, isDone = true };
        }

        static GameObject Build(XElement e, Transform parent)
        {
            GameObject go = new GameObject((string)e.Attribute("name"), false) { tag = (string)e.Attribute("tag") ?? "Untagged" };
            go.transform.SetParent(parent, false);
            float[] p = ((string)e.Attribute("position") ?? "0 0 0").Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            go.transform.localPosition = new Vector3(p[0], p[1], p[2]);
            foreach (string type in ((string)e.Attribute("components") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries))
                go.AddComponent(typeof(Object).Assembly.GetTypes().First(t => (t.Name == type || t.FullName == type) && typeof(Component).IsAssignableFrom(t)));
            foreach (XElement child in e.Elements("object"))
                Build(child, go.transform);
            return go;
        }

        public string[] GetAllAssetNames()
        {
            return assets.Select(a => a.name).ToArray();
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return assets.Find(a => a.name == name) as T;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllDependencies(string assetBundleName)
        {
            // Always empty, where Unity returns the bundle's dependencies from the manifest.
            return new string[0];
        }
    }
}
