/*
 * Drives the menu page with Play's click commands and checks animation names, label text, sprite
 * names and visibility. It covers three behaviours: points open one at a time, show-all opens
 * every point until one is chosen, and each tray button shows its own items and marks only itself.
 */
using System.Linq;
using Xunit;
using static Play;

public class MenuTests
{
    const string Menu = "Canvas/menuPage/";
    /// <summary>
    /// The five items of the plant tray and of the animal tray, checked as a set when their tray
    /// opens and again when the next tray replaces it.
    /// </summary>
    static readonly string[] Plants = { "aristolochia", "iris", "reed", "flower", "pricklyash" };
    static readonly string[] Animals = { "butter", "borcadecarp", "sinianfinches", "dragonfly", "butterfly" };

    [Fact]
    public void OnePointOpensAtATime()
    {
        Start();
        Do("click " + Menu + "point01");
        Assert.Equal("Openpoint01Ani", Played(Menu + "point01"));
        Do("click " + Menu + "point02");
        // Opening point02 plays the close animation on point01, so at most one point stays open.
        Assert.Equal("Closepoint01Ani", Played(Menu + "point01"));
        Assert.Equal("Openpoint02Ani", Played(Menu + "point02"));
        Do("click " + Menu + "point02");
        Assert.Equal("Closepoint02Ani", Played(Menu + "point02"));
    }

    [Fact]
    public void ShowAllOpensEveryPointUntilOneIsChosen()
    {
        Start();
        Do("click " + Menu + "showAndHideBtn");
        Assert.Equal("全部隐藏", Text(Menu + "showAndHideBtn/Text"));
        Assert.All(Enumerable.Range(1, 5), i => Assert.Equal("Openpoint0" + i + "Ani", Played(Menu + "point0" + i)));

        Do("click " + Menu + "point03");
        Assert.Equal("全部显示", Text(Menu + "showAndHideBtn/Text"));
        Assert.Equal("Openpoint03Ani", Played(Menu + "point03"));
        // Choosing a point ends show-all: the label returns to its first text, the chosen point
        // stays open and the other four close.
        Assert.All(new[] { 1, 2, 4, 5 }, i => Assert.Equal("Closepoint0" + i + "Ani", Played(Menu + "point0" + i)));
        Do("click " + Menu + "point03");
        Assert.Equal("Closepoint03Ani", Played(Menu + "point03"));

        // Show-all, then a tray, then show-all again leaves the label at its first text, the plant
        // items hidden and the plant button unmarked.
        Do("click " + Menu + "showAndHideBtn", "click " + Menu + "plantBtn", "click " + Menu + "showAndHideBtn");
        Assert.Equal("全部显示", Text(Menu + "showAndHideBtn/Text"));
        Assert.False(Shown(Menu + "iris"));
        Assert.Equal("plant", Sprite(Menu + "plantBtn"));

        Do("click " + Menu + "point01", "click " + Menu + "showAndHideBtn", "click " + Menu + "showAndHideBtn");
        Assert.All(Enumerable.Range(1, 5), i => Assert.Equal("Closepoint0" + i + "Ani", Played(Menu + "point0" + i)));
        // After show-all has closed everything, a single click opens point01 again rather than
        // closing it.
        Do("click " + Menu + "point01");
        Assert.Equal("Openpoint01Ani", Played(Menu + "point01"));
    }

    [Fact]
    public void EachTrayShowsItsItemsAndMarksItsButton()
    {
        Start();
        Do("click " + Menu + "plantBtn");
        Assert.All(Plants, p => Assert.True(Shown(Menu + p)));
        Assert.Equal("plantChose", Sprite(Menu + "plantBtn"));

        Do("click " + Menu + "animalBtn");
        Assert.All(Animals, a => Assert.True(Shown(Menu + a)));
        Assert.All(Plants, p => Assert.False(Shown(Menu + p)));
        Assert.Equal(new[] { "plant", "animalChose", "process" }, new[] { Sprite(Menu + "plantBtn"), Sprite(Menu + "animalBtn"), Sprite(Menu + "processBtn") });

        Do("click " + Menu + "processBtn");
        Assert.True(Shown(Menu + "waterdemo"));
        Assert.All(Animals, a => Assert.False(Shown(Menu + a)));
        Assert.Equal("processChose", Sprite(Menu + "processBtn"));
    }
}
