// The host program: plays the engine's part. It loads scene 0, runs frames until GameStart has loaded
// scene 1, then reads one command a line from standard input and runs a frame after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public static class Host
{
    /// <summary>
    /// Printed after scene 1 starts and again for any unknown first word.
    /// </summary>
    const string Usage = "commands: click <path> | see <item> | lose <item> | drag <dx> <dy> | pinch <d> | tap | net none|lan|mobile | page <pageName> [name] | wait <seconds> | show";
    /// <summary>
    /// Gap in pixels between the two pinch touches: each pinch adds its amount and any other
    /// command resets it to 200, so pinch 50 then pinch -20 gives 250 then 230.
    /// </summary>
    static float fingers = 200f;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : null);
        Console.WriteLine(Usage);
        string line;
        // Reading stops at end of input; a command that throws before its frame, such as one
        // missing an argument, is printed by Guard and skipped, frame included, and the loop goes
        // on.
        while ((line = Console.ReadLine()) != null)
            EngineLoop.Guard(() => Run(line));
    }

    /// <summary>Loads scene 0 and runs frames until scene 1 is loaded, printing the loading text.</summary>
    public static void Start(string modelUrl)
    {
        Scenes.ModelUrl = modelUrl;
        EngineLoop.RegisterScene(0, Scenes.LoadingScene);
        EngineLoop.RegisterScene(1, Scenes.MainScene);
        EngineLoop.LoadScene(0);
        Text loading = Find("Canvas/loadingTxt").GetComponent<Text>();
        string shown = null;
        // sceneIndex changes only in LoadScene, which a frame calls once a requested scene load
        // has finished.
        for (int frame = 1; EngineLoop.sceneIndex == 0; frame++)
        {
            EngineLoop.Frame();
            // Prints every 60 frames (one second of game time) or at 100%, and only when the text
            // changed, so 45% seen at frames 60 and 120 prints once.
            if ((frame % 60 == 0 || loading.text == "100%") && loading.text != shown)
                Console.WriteLine(shown = loading.text);
        }
        // The new scene is built at the end of a frame, after that frame's Start and Update pass,
        // so this frame gives scene 1's scripts Start and their first Update.
        EngineLoop.Frame();
    }

    /// <summary>The object at this path from the scene root, or null.</summary>
    public static GameObject Find(string path)
    {
        // "Canvas/menuPage/scanBtn" splits into root Canvas and menuPage/scanBtn, which
        // Transform.Find looks up below it; with duplicate root names the first wins.
        string[] names = path.Split('/', 2);
        GameObject root = EngineLoop.roots.FirstOrDefault(o => o.name == names[0]);
        if (root == null || names.Length == 1) return root;
        Transform found = root.transform.Find(names[1]);
        return found == null ? null : found.gameObject;
    }

    /// <summary>Runs one command, then one frame.</summary>
    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        bool pinching = false;
        switch (w[0])
        {
            case "click":
                GameObject go = Find(w[1]);
                Button button = go == null ? null : go.GetComponent<Button>();
                // Only a Button active in the hierarchy is pressed, by invoking onClick directly.
                if (button != null && go.activeInHierarchy) button.onClick.Invoke();
                else Console.WriteLine(w[1] + " cannot be clicked");
                break;
            case "see":
            case "lose":
                TrackableBehaviour target = Find("ImageTargets/" + w[1])?.GetComponent<TrackableBehaviour>();
                // Status is reported only while the AR camera is on: see as TRACKED, lose as
                // NO_POSE.
                if (target == null) Console.WriteLine("no image target " + w[1]);
                else if (!GameRoot.Instance.VB.enabled) Console.WriteLine("the AR camera is off");
                else target.ReportStatus(w[0] == "see" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NO_POSE);
                break;
            case "drag":
                // Input is cleared after this command's frame, so a drag moves for one frame only.
                Input.Set(Number(w[1]), Number(w[2]), Finger(640, TouchPhase.Moved));
                break;
            case "pinch":
                pinching = true;
                fingers += Number(w[1]);
                Input.Set(0, 0, Finger(640 - fingers / 2, TouchPhase.Moved), Finger(640 + fingers / 2, TouchPhase.Moved));
                break;
            case "tap":
                Input.Set(0, 0, Finger(640, TouchPhase.Began));
                break;
            case "net":
                Application.internetReachability = w[1] == "none" ? NetworkReachability.NotReachable
                    : w[1] == "mobile" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "page":
                GameRoot.Instance.TurnPageForName(w[1], w.Length > 2 ? w[2] : null);
                break;
            case "wait":
                // Rounded seconds × 60 frames, one fewer here since the frame after the switch
                // adds the last: wait 0.5 runs 29 + 1, and wait 0 still runs one.
                for (int i = (int)Math.Round(Number(w[1]) * 60); i > 1; i--) EngineLoop.Frame();
                break;
            case "show":
                // Without an active MainCamera-tagged object, Camera.main is null and the camera
                // line throws after the tree is printed.
                foreach (GameObject root in EngineLoop.roots) Show(root, root.name);
                Transform eye = Camera.main.transform;
                Console.WriteLine("main camera at " + eye.position + " rotation " + eye.rotation.eulerAngles);
                break;
            default:
                Console.WriteLine(Usage);
                return;
        }
        // Every known command runs exactly one frame; unknown ones run none.
        EngineLoop.Frame();
        Input.Set(0, 0);
        if (!pinching) fingers = 200f;
    }

    static float Number(string text)
    {
        // Invariant culture reads 0.5 alike under any locale; text that is not a number throws
        // FormatException.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static Touch Finger(float x, TouchPhase phase)
    {
        return new Touch { phase = phase, position = new Vector2(x, 360) };
    }

    static void Show(GameObject go, string path)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!go.activeInHierarchy) return;
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        Animation ani = go.GetComponent<Animation>();
        AudioSource audio = go.GetComponent<AudioSource>();
        VuforiaBehaviour vb = go.GetComponent<VuforiaBehaviour>();
        Console.WriteLine(path
            + (text != null ? " \"" + text.text + "\"" : "")
            + (image != null ? " sprite=" + (image.sprite == null ? "none" : image.sprite.name) : "")
            + (ani != null && ani.lastPlayed != null ? " played=" + ani.lastPlayed + (ani.isPlaying ? "" : " (stopped)") : "")
            + (audio != null ? " audio=" + (audio.clip == null ? "none" : audio.clip.name) + " volume=" + audio.volume + (audio.isPlaying ? " playing" : " stopped") : "")
            + (vb != null ? " AR camera " + (vb.enabled ? "on" : "off") : ""));
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Transform child = go.transform.GetChild(i);
            Show(child.gameObject, path + "/" + child.name);
        }
    }
}
