/*
 * Scanning tests open the scan page, simulate seeing a target or letting time pass through host
 * commands, and check the prompt, sprites, animations, GameRoot.Instance.VB.enabled and the page
 * reached.
 */
using UnityEngine;
using Vuforia;
using Xunit;
using static Play;

public class ScanTests
{
    /// <summary>
    /// Ends in a slash so child names can be appended directly.
    /// </summary>
    const string Scan = "Canvas/scanPage/";

    [Fact]
    public void TrackedCardOpensItsPageOnEveryScan()
    {
        Start();
        Do("click Canvas/menuPage/scanBtn");
        Assert.True(GameRoot.Instance.VB.enabled && !Shown("Canvas/menuPage"));
        Assert.Equal(new[] { "请扫描识别图", "扫描中", "scanAni" }, new[] { Text(Scan + "promptTxt"), Sprite(Scan + "scan"), Played(Scan + "scanAni") });

        Do("see iris");
        Assert.Equal(new[] { "扫描成功！", "扫描成功" }, new[] { Text(Scan + "promptTxt"), Sprite(Scan + "scan") });
        Assert.False(GameRoot.Instance.VB.enabled || Shown(Scan + "scanAni/line"));
        Do("wait 1");
        Assert.Equal("鸢尾", Text("Canvas/camPage/nameTxt"));
        Assert.False(Shown("Canvas/scanPage"));

        Do("click Canvas/camPage/closeBtn", "click Canvas/menuPage/scanBtn");
        Assert.True(Shown(Scan + "scanAni/line") && Shown(Scan + "scanAni/frame"));
        // The target is seen at 19.5 s, so at 20.1 s the 20-second timeout has passed without
        // showing the nothing panel, and the movie page opens 1 s after the sighting.
        Do("wait 19.5", "see waterdemo", "wait 0.6");
        Assert.False(Shown(Scan + "nothingPanel"));
        Do("wait 0.4");
        Assert.True(Shown("Canvas/moviePage"));
        Assert.Equal("waterdemo", Audio.clip.name);
    }

    [Fact]
    public void NothingFoundIn20SecondsStopsTheCamera()
    {
        Start();
        // The nothing panel stays hidden at 19 s and appears at 20 s.
        Do("click Canvas/menuPage/scanBtn", "wait 19");
        Assert.False(Shown(Scan + "nothingPanel"));
        Do("wait 1");
        Assert.True(Shown(Scan + "nothingPanel"));
        Assert.False(GameRoot.Instance.VB.enabled);
        // After the timeout, a target seen with scanning off opens no camera page.
        Do("see iris", "wait 1");
        Assert.False(Shown("Canvas/camPage"));

        Do("click " + Scan + "nothingPanel/scanAgainBtn");
        Assert.True(GameRoot.Instance.VB.enabled && !Shown(Scan + "nothingPanel"));
        // Scan again restarts the wait, so 20 s later the panel is back and cancel can be pressed.
        Do("click " + Scan + "nothingPanel/scanAgainBtn", "wait 20", "click " + Scan + "nothingPanel/cancelBtn");
        Assert.True(Shown("Canvas/menuPage") && !Shown("Canvas/scanPage") && !GameRoot.Instance.VB.enabled);
    }

    [Fact]
    public void CameraRefocusesOnTouchAndModelLabelsFaceIt()
    {
        Start();
        // Set to normal first, so the tap has a visible effect by switching it to continuous
        // autofocus.
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        Do("tap");
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.focusMode);

        Do("page camPage iris", "drag 10 -20");
        // After the drag, the label canvas must match the camera's rotation to two decimal places,
        // and the next assert checks that the drag turned it away from identity.
        Assert.Equal(0f, Quaternion.Angle(Camera.main.transform.rotation, Go("iris/Canvas").transform.rotation), 2);
        Assert.NotEqual(0f, Quaternion.Angle(Quaternion.identity, Go("iris/Canvas").transform.rotation), 2);
    }
}
