/*
 * Opens item pages through Play's commands and checks what each page shows and plays. It covers
 * subtitle and narration timing, model placement and scale, the sound, camera and info toggles,
 * drag orbit and pinch scale on a plant, and the model's own info panel. It also covers the
 * process model's camera moves and the film page's looping subtitles and typed side panel. Open
 * starts the program and opens an item from a tray on the menu page.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PageTests
{
    const string Cam = "Canvas/camPage/";

    static void Open(string tray, string item)
    {
        Start();
        Do("click Canvas/menuPage/" + tray, "click Canvas/menuPage/" + item);
    }

    [Fact]
    public void PlantPageLoopsSubtitlesAndNarrationWithItsModel()
    {
        Open("plantBtn", "iris");
        Assert.Equal("鸢尾", Text(Cam + "nameTxt"));
        Assert.Equal("鸢尾喜欢生长在水边的湿地。", Text(Cam + "introTxt"));
        Assert.True(Audio.isPlaying && Audio.clip.name == "iris");
        Assert.Equal(new[] { "iris" }, Scenes.Items.Where(i => Go(i).activeSelf));
        Near(new Vector3(0, 0, 65), Go("iris").transform.position);

        // Subtitle lines change at 4, 9 and 12.5 seconds in, the last of them blank, and at 15.5
        // seconds the first line comes back.
        Do("wait 4");
        Assert.Equal("它的花瓣像展翅的蝴蝶。", Text(Cam + "introTxt"));
        Do("wait 5");
        Assert.Equal("春末夏初是它的花期。", Text(Cam + "introTxt"));
        Do("wait 3.5");
        Assert.Equal("", Text(Cam + "introTxt"));
        Do("wait 3");
        Assert.Equal("鸢尾喜欢生长在水边的湿地。", Text(Cam + "introTxt"));

        Do("click " + Cam + "closeBtn");
        Assert.True(Shown("Canvas/menuPage"));
        // Closing returns to the menu with the narration stopped and the model inactive.
        Assert.False(Shown("Canvas/camPage") || Audio.isPlaying || Go("iris").activeSelf);
    }

    [Fact]
    public void DragonflyStandsNearerAndPricklyAshLarger()
    {
        Open("animalBtn", "dragonfly");
        // The dragonfly stands at z 50 rather than the 65 used for plants; the prickly ash keeps z
        // 65 but at scale 1.4.
        Near(new Vector3(0, 0, 50), Go("dragonfly").transform.position);
        Do("click " + Cam + "closeBtn", "click Canvas/menuPage/plantBtn", "click Canvas/menuPage/pricklyash");
        Near(new Vector3(1.4f, 1.4f, 1.4f), Go("pricklyash").transform.localScale);
        Near(new Vector3(0, 0, 65), Go("pricklyash").transform.position);
    }

    [Fact]
    public void SoundCameraAndInfoButtonsToggle()
    {
        Open("plantBtn", "reed");
        Do("click " + Cam + "sourceBtn");
        Assert.True(Audio.volume == 0f && Shown(Cam + "sourceBtn/closeImg"));
        Do("click " + Cam + "sourceBtn");
        Assert.True(Audio.volume == 1f && !Shown(Cam + "sourceBtn/closeImg"));

        Do("click " + Cam + "cameraBtn");
        Assert.True(!GameRoot.Instance.VB.enabled && Shown(Cam + "cameraBtn/closeImg"));
        // Reopening an item turns the AR camera behaviour back on, even though the camera button
        // had turned it off.
        Do("click " + Cam + "closeBtn", "click Canvas/menuPage/plantBtn", "click Canvas/menuPage/reed");
        Assert.True(GameRoot.Instance.VB.enabled);
        Do("click " + Cam + "cameraBtn");
        Assert.True(!GameRoot.Instance.VB.enabled && Shown(Cam + "cameraBtn/closeImg"));

        Do("click " + Cam + "introduceBtn");
        Assert.Equal(new[] { "芦苇", "芦苇生于浅水，根系发达，能净化水体。", "reed" },
            new[] { Text(Cam + "introducePage/nameTxt"), Text(Cam + "introducePage/context"), Sprite(Cam + "introducePage/img") });
        Do("click " + Cam + "introducePage/closeBtn");
        Assert.False(Shown(Cam + "introducePage"));
    }

    [Fact]
    public void EveryItemOpensWithItsDataArtAndSound()
    {
        Start();
        foreach (string item in Scenes.Items)
        {
            // Every item is opened directly with the page command, the film item on moviePage and
            // the rest on camPage, and its info button is clicked so the info sprite can be
            // checked too.
            Do("page " + (item == "waterdemo" ? "moviePage " : "camPage ") + item, "click Canvas/" + (item == "waterdemo" ? "moviePage" : "camPage") + "/introduceBtn");
            Assert.True(Audio.isPlaying && Audio.clip.name == item, item);
            Assert.NotEqual("", Text(item == "waterdemo" ? "Canvas/moviePage/introTxt" : Cam + "introTxt"));
            if (item != "waterdemo") Assert.Equal(item, Sprite(Cam + "introducePage/img"));
        }
    }

    [Fact]
    public void DragOrbitsThePlantAndPinchScalesIt()
    {
        Open("plantBtn", "iris");
        Do("drag 10 -20");
        Transform eye = Camera.main.transform;
        // After drag 10 -20 the eye stays 65 from the model at (0, 0, 65), with pitch 40 and yaw
        // 20.
        Assert.Equal(65f, Vector3.Distance(eye.position, new Vector3(0, 0, 65)), 3);
        Near(new Vector3(40, 20, 0), eye.rotation.eulerAngles);
        Do("drag 0 -100");
        // A further drag of -100 stops the pitch at 90, with the eye straight above the model at
        // (0, 65, 65).
        Near(new Vector3(0, 65, 65), eye.position);
        Do("drag 0 100");
        // Dragging back by 100 stops the pitch at 0, so the eye is level and 65 behind the model
        // along the 20 degree yaw: 65 times sin 20 is 22.231, and 65 minus 65 times cos 20 is
        // 3.921.
        Near(new Vector3(-22.231f, 0, 3.921f), eye.position);

        Do("pinch 20", "pinch 20");
        // Two pinches of 20 give 1.02 and a third gives 1.04, so from the second pinch on each one
        // changes the scale by 0.02.
        Assert.Equal(1.02f, Go("iris").transform.localScale.x, 4);
        Do("pinch 20");
        Assert.Equal(1.04f, Go("iris").transform.localScale.x, 4);
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // Console output is captured around the tap, and the tap must print no exception text.
        Do("tap");
        Console.SetOut(console);
        Assert.DoesNotContain("Exception", output.ToString());
        Do("pinch -20", "pinch -20", "pinch -20", "pinch -20");
        Assert.True(Go("iris").transform.localScale.x < 1.0f);
    }

    [Fact]
    public void ModelButtonShowsTheInfoPanelOnEveryShowing()
    {
        Open("plantBtn", "flower");
        Do("click flower/Canvas/btn");
        Assert.True(Shown("flower/Canvas/Image/bg"));
        Do("click flower/Canvas/btn");
        Assert.False(Shown("flower/Canvas/Image/bg"));
        // The second and third showings must each start with the panel hidden and still open it
        // with one click.
        for (int showing = 2; showing <= 3; showing++)
        {
            Do("click " + Cam + "closeBtn", "click Canvas/menuPage/plantBtn", "click Canvas/menuPage/flower");
            Assert.False(Shown("flower/Canvas/Image/bg"));
            Do("click flower/Canvas/btn");
            Assert.True(Shown("flower/Canvas/Image/bg"), "showing " + showing);
        }
    }

    [Fact]
    public void ProcessModelMovesToEachItemAndBack()
    {
        Vector3 start = new Vector3(0f, 66.3987f, -41.26012f);
        Start();
        Do("page camPage waterdemo");
        Transform eye = Camera.main.transform;
        Near(start, eye.position);
        Do("click waterdemo/Item02/wyh04/Canvas/btn");
        // Picking wyh04 hides Item01, wyh04's sibling wyh02 and the back button, and shows wyh04's
        // allObj.
        Assert.False(Shown("waterdemo/Item01") || Shown("waterdemo/Item02/wyh02") || Shown(Cam + "backBtn"));
        Assert.True(Shown("waterdemo/Item02/wyh04/allObj"));
        Do("wait 3");
        // Three seconds later the eye has reached the item's view and the back button is shown.
        Near(new Vector3(37.72f, 48.72308f, -23.9938f), eye.position);
        Assert.True(Shown(Cam + "backBtn"));

        Do("click " + Cam + "backBtn", "wait 3");
        Near(start, eye.position);
        Assert.True(Shown("waterdemo/Item01") && Shown("waterdemo/Item02/wyh02"));
        Assert.False(Shown("waterdemo/Item02/wyh04/allObj") || Shown(Cam + "backBtn"));

        Do("click waterdemo/Item01/Canvas/btn", "wait 3");
        Near(new Vector3(-24.1f, 47.68158f, -11.30647f), eye.position);
        Assert.False(Shown("waterdemo/Item02"));
    }

    [Fact]
    public void FilmPageLoopsSubtitlesAndTypesItsSidePanel()
    {
        const string Movie = "Canvas/moviePage/";
        Open("processBtn", "waterdemo");
        Assert.Equal("污水首先流入沉淀池。", Text(Movie + "introTxt"));
        Assert.True(Audio.isPlaying && Audio.clip.name == "waterdemo");
        Do("wait 4");
        Assert.Equal("再经过植物的根系层层过滤。", Text(Movie + "introTxt"));
        // At 18.5 seconds the subtitles have looped back to the first line.
        Do("wait 14.5");
        Assert.Equal("污水首先流入沉淀池。", Text(Movie + "introTxt"));

        Do("click " + Movie + "introduceBtn", "wait 0.2");
        string typed = Text(Movie + "centerPin/centerTxt");
        // After 0.2 seconds the side panel text is partly typed, between 2 and 5 characters; 2
        // seconds later it is complete.
        Assert.InRange(typed.Length, 2, 5);
        Do("wait 2");
        Assert.Equal("这段影片展示了湿地净化水体的全过程。", Text(Movie + "centerPin/centerTxt"));
        Do("click " + Movie + "centerPin/closeCenterBtn");
        Assert.False(Shown(Movie + "centerPin"));

        Do("click " + Movie + "sourceBtn");
        Assert.True(Audio.volume == 0f && Shown(Movie + "sourceBtn/closeImg"));
        Do("click " + Movie + "closeBtn");
        Assert.True(Shown("Canvas/menuPage") && !Shown("Canvas/moviePage") && !Audio.isPlaying);
    }
}
