// The host's part of the engine: builds the two scenes that the Unity editor would have saved, with
// the names the scripts look for, and wires each script's public fields as the editor would.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Vuforia;

public static class Scenes
{
    /// <summary>
    /// Each name is an image target, its TrackableName and a menu button; Plants and Animals must
    /// use names from here or Menu's lookup throws, and waterdemo is in neither.
    /// </summary>
    public static readonly string[] Items = { "butter", "aristolochia", "iris", "borcadecarp", "reed", "sinianfinches", "waterdemo", "dragonfly", "flower", "butterfly", "pricklyash" };
    static readonly string[] Plants = { "aristolochia", "iris", "reed", "flower", "pricklyash" };
    static readonly string[] Animals = { "butter", "borcadecarp", "sinianfinches", "dragonfly", "butterfly" };

    /// <summary>Where PromptPage downloads the model bundle from; null keeps the script's own value.</summary>
    public static string ModelUrl;

    /// <summary>Scene 0: the loading text and GameStart.</summary>
    public static void LoadingScene()
    {
        // LoadScene runs each builder with messages held and sends Awake and OnEnable only
        // afterwards, so every field set in these methods is in place before any script's Awake.
        Text text = Node<Text>(new GameObject("Canvas"), "loadingTxt");
        new GameObject("GameStart").AddComponent<GameStart>().text = text;
    }

    /// <summary>Scene 1: the AR camera, the image targets, GameRoot and the pages.</summary>
    public static void MainScene()
    {
        // The MainCamera tag is what Camera.main, used by Host's show, looks for.
        GameObject camera = new GameObject("ARCamera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // The same VuforiaBehaviour becomes GameRoot.VB, whose enabled flag Host checks before see
        // and lose.
        VuforiaBehaviour vb = camera.AddComponent<VuforiaBehaviour>();
        camera.AddComponent<CameraModel>();

        GameObject targets = new GameObject("ImageTargets");
        List<DefaultTrackableEventHandler> handlers = new List<DefaultTrackableEventHandler>();
        foreach (string item in Items)
        {
            // Targets sit under the ImageTargets root, named by item, which is the path Host's see
            // and lose build.
            TrackableBehaviour target = Node<TrackableBehaviour>(targets, item);
            target.TrackableName = item;
            handlers.Add(target.gameObject.AddComponent<DefaultTrackableEventHandler>());
        }

        GameObject rootObject = new GameObject("GameRoot");
        GameRoot root = rootObject.AddComponent<GameRoot>();
        rootObject.AddComponent<ResSvc>();
        // The AudioSource given to AudioSvc.onceSource sits on GameRoot's object as well.
        rootObject.AddComponent<AudioSvc>().onceSource = rootObject.AddComponent<AudioSource>();
        root.VB = vb;
        root.list = handlers;

        // A new Canvas: scene 0's Canvas was dropped with the rest of its objects when LoadScene
        // cleared the list.
        GameObject canvas = new GameObject("Canvas");
        root.menuPage = Menu(canvas);
        root.scanPage = Scan(canvas);
        root.camPage = Cam(canvas);
        root.moviePage = Movie(canvas);
        root.promptPage = Prompt(canvas);
    }

    static GameObject Menu(GameObject canvas)
    {
        GameObject page = Node(canvas, "menuPage");
        MenuPageUI ui = page.AddComponent<MenuPageUI>();
        // i = 3 gives point03 with clips Openpoint03Ani and Closepoint03Ani; the Animation and a
        // Button on its object are wired to fields point03Ani and point03Btn, and the Animation
        // joins aniList.
        for (int i = 1; i <= 5; i++)
        {
            string name = "point0" + i;
            Animation ani = Node<Animation>(page, name);
            ani.AddClip(new AnimationClip(), "Open" + name + "Ani");
            ani.AddClip(new AnimationClip(), "Close" + name + "Ani");
            Wire(ui, name + "Ani", ani);
            Wire(ui, name + "Btn", ani.gameObject.AddComponent<Button>());
            ui.aniList.Add(ani);
        }
        // Buttons go through a dictionary so plantBtnList and animalBtnList hold the same
        // instances that the per-item fields hold.
        Dictionary<string, Button> buttons = new Dictionary<string, Button>();
        foreach (string item in Items)
        {
            buttons[item] = Node<Button>(page, item);
            Wire(ui, item + "Btn", buttons[item]);
        }
        // Both lists keep the order of Plants and Animals, not the order of Items.
        foreach (string item in Plants) ui.plantBtnList.Add(buttons[item]);
        foreach (string item in Animals) ui.animalBtnList.Add(buttons[item]);
        ui.scanBtn = Node<Button>(page, "scanBtn");
        ui.plantBtn = Node<Button>(page, "plantBtn");
        ui.animalBtn = Node<Button>(page, "animalBtn");
        ui.processBtn = Node<Button>(page, "processBtn");
        // Among the menu buttons only these four carry an Image, so show lists a sprite for them
        // alone.
        foreach (Button tray in new[] { ui.scanBtn, ui.plantBtn, ui.animalBtn, ui.processBtn })
            tray.gameObject.AddComponent<Image>();
        ui.showAndHideBtn = Node<Button>(page, "showAndHideBtn");
        // The Text child is named Text, giving the path menuPage/showAndHideBtn/Text.
        Node<Text>(ui.showAndHideBtn.gameObject, "Text");
        return page;
    }

    static GameObject Scan(GameObject canvas)
    {
        GameObject page = Node(canvas, "scanPage");
        ScanPageUI ui = page.AddComponent<ScanPageUI>();
        ui.closeBtn = Node<Button>(page, "closeBtn");
        ui.promptTxt = Node<Text>(page, "promptTxt");
        ui.scan = Node<Image>(page, "scan");
        ui.ani = Node<Animation>(page, "scanAni");
        ui.ani.AddClip(new AnimationClip(), "scanAni");
        // The clip is made the default, so Play() without a name plays scanAni.
        ui.ani.clip = ui.ani.GetClip("scanAni");
        Node(ui.ani.gameObject, "line");
        Node(ui.ani.gameObject, "frame");
        GameObject nothing = Node(page, "nothingPanel");
        ui.scanAgainBtn = Node<Button>(nothing, "scanAgainBtn");
        ui.cancelBtn = Node<Button>(nothing, "cancelBtn");
        ui.nothingCloseBtn = Node<Button>(nothing, "nothingCloseBtn");
        return page;
    }

    static GameObject Cam(GameObject canvas)
    {
        GameObject page = Node(canvas, "camPage");
        CamPageUI ui = page.AddComponent<CamPageUI>();
        ui.closeBtn = Node<Button>(page, "closeBtn");
        ui.introduceBtn = Node<Button>(page, "introduceBtn");
        ui.backBtn = Node<Button>(page, "backBtn");
        ui.sourceBtn = Node<Button>(page, "sourceBtn");
        Node(ui.sourceBtn.gameObject, "closeImg");
        ui.cameraBtn = Node<Button>(page, "cameraBtn");
        Node(ui.cameraBtn.gameObject, "closeImg");
        ui.nameTxt = Node<Text>(page, "nameTxt");
        ui.introTxt = Node<Text>(page, "introTxt");
        ui.introducePage = Node(page, "introducePage");
        // IntroducePage's fields come from introducePage's own children; its nameTxt and camPage's
        // nameTxt are separate objects told apart only by path.
        IntroducePage intro = ui.introducePage.AddComponent<IntroducePage>();
        intro.closeBtn = Node<Button>(ui.introducePage, "closeBtn");
        intro.img = Node<Image>(ui.introducePage, "img");
        intro.nameTxt = Node<Text>(ui.introducePage, "nameTxt");
        intro.context = Node<Text>(ui.introducePage, "context");
        return page;
    }

    static GameObject Movie(GameObject canvas)
    {
        GameObject page = Node(canvas, "moviePage");
        MoviePageUI ui = page.AddComponent<MoviePageUI>();
        // The VideoPlayer sits on moviePage itself and is not wired to any field.
        page.AddComponent<VideoPlayer>();
        ui.closeBtn = Node<Button>(page, "closeBtn");
        ui.introduceBtn = Node<Button>(page, "introduceBtn");
        ui.sourceBtn = Node<Button>(page, "sourceBtn");
        Node(ui.sourceBtn.gameObject, "closeImg");
        ui.introTxt = Node<Text>(page, "introTxt");
        ui.centerPin = Node(page, "centerPin");
        ui.closeCenterBtn = Node<Button>(ui.centerPin, "closeCenterBtn");
        TextTyper typer = Node<Text>(ui.centerPin, "centerTxt").gameObject.AddComponent<TextTyper>();
        typer.spliteMethod = TextTyper.SplitMethod.ByChar;
        typer.AutoPlay = true;
        typer.deltaTime = 0.05f;
        typer.content = "这段影片展示了湿地净化水体的全过程。";
        // centerPin is deactivated after its children exist, so after the build TextTyper gets no
        // Awake or OnEnable while centerPin stays inactive.
        ui.centerPin.SetActive(false);
        return page;
    }

    static GameObject Prompt(GameObject canvas)
    {
        GameObject page = Node(canvas, "promptPage");
        PromptPage ui = page.AddComponent<PromptPage>();
        // Set before any message is sent, so the script sees the override in its first Awake.
        if (ModelUrl != null) ui.modelUrl = ModelUrl;
        ui.bg = Node(page, "bg");
        ui.oncePage = Node(page, "oncePage");
        // The two content Texts are not wired to fields; they differ only by parent, oncePage or
        // isHaveNet.
        Node<Text>(ui.oncePage, "content");
        ui.cancelLoadBtn = Node<Button>(ui.oncePage, "cancelLoadBtn");
        ui.startLoadBtn = Node<Button>(ui.oncePage, "startLoadBtn");
        ui.isHaveNet = Node(page, "isHaveNet");
        Node<Text>(ui.isHaveNet, "content");
        ui.backBtn = Node<Button>(ui.isHaveNet, "backBtn");
        ui.sureBtn = Node<Button>(ui.isHaveNet, "sureBtn");
        ui.loadProcessPage = Node(page, "loadProcessPage");
        ui.processTxt = Node<Text>(ui.loadProcessPage, "processTxt");
        return page;
    }

    static GameObject Node(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static T Node<T>(GameObject parent, string name) where T : Component
    {
        // Returns the new component; its object is reached with .gameObject, as Menu does for the
        // tray buttons.
        return Node(parent, name).AddComponent<T>();
    }

    /// <summary>Sets the public field named so, ignoring case (irisBtn, borcadeCarpBtn).</summary>
    static void Wire(object script, string field, object value)
    {
        // With no matching public instance field GetField gives null and SetValue throws, and a
        // value of the wrong type throws too, stopping the scene build; LoadScene's finally still
        // releases the held messages.
        script.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).SetValue(script, value);
    }
}
