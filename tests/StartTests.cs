/*
 * Startup tests cover loading progress printed to the console, the first-run download prompt under
 * each network state, downloading the model from a one-request local server and finding it on the
 * next start, and a download that fails. Each test calls Start first, so each gets its own data
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class StartTests
{
    [Fact]
    public void LoadingRisesTo100ThenOpensTheMenuWithTheCameraOff()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output is captured only while Start runs and is restored in finally, so a start
        // that throws leaves the console as it was.
        Console.SetOut(output);
        try
        {
            Start(downloaded: false);
        }
        finally
        {
            Console.SetOut(console);
        }
        string[] lines = output.ToString().Split('\n').Select(l => l.Trim()).ToArray();
        // Lines are trimmed, which also drops a trailing carriage return, and the leading lines
        // ending in % become numbers, e.g. "37%" gives 37; parsing stops at the first line that
        // does not end in %.
        int[] shown = lines.TakeWhile(l => l.EndsWith("%")).Select(l => int.Parse(l.TrimEnd('%'))).ToArray();
        Assert.True(shown.Length > 2, output.ToString());
        // A sort that leaves the sequence unchanged means the percentages never go down.
        Assert.Equal(shown.OrderBy(p => p), shown);
        Assert.Equal(100, shown.Last());
        Assert.Equal("Game Start...", lines[shown.Length]);
        Assert.True(Shown("Canvas/menuPage") && Shown("Canvas/promptPage"));
        Assert.False(Shown("Canvas/camPage") || Shown("Canvas/scanPage") || Shown("Canvas/moviePage"));
        Assert.False(GameRoot.Instance.VB.enabled);
    }

    [Fact]
    public void FirstRunPromptAsksBeforeDownloading()
    {
        Start(downloaded: false);
        Assert.StartsWith("首次体验AR功能", Text("Canvas/promptPage/oncePage/content"));
        // With no network, pressing start replaces the prompt text instead of opening another
        // page.
        Do("net none", "click Canvas/promptPage/oncePage/startLoadBtn");
        Assert.Equal("当前网络不可用，请接入无线网络或使用移动网络开始下载！", Text("Canvas/promptPage/oncePage/content"));

        Do("net mobile", "click Canvas/promptPage/oncePage/startLoadBtn");
        Assert.False(Shown("Canvas/promptPage/oncePage"));
        Assert.Equal("当前网络为移动网络，是否确定继续下载？", Text("Canvas/promptPage/isHaveNet/content"));
        // The network can drop between the two prompts; confirming then shows the unavailable
        // message instead of downloading.
        Do("net none", "click Canvas/promptPage/isHaveNet/sureBtn");
        Assert.Equal("当前网络不可用！", Text("Canvas/promptPage/isHaveNet/content"));
        Do("click Canvas/promptPage/isHaveNet/backBtn");
        Assert.True(Shown("Canvas/promptPage/oncePage"));
        Assert.False(Shown("Canvas/promptPage/isHaveNet"));

        Do("click Canvas/promptPage/oncePage/cancelLoadBtn");
        Assert.False(Shown("Canvas/promptPage"));
        // Cancelling the first-run prompt leaves no model objects loaded.
        Assert.Empty(GameRoot.Instance.camPage.GetComponent<CamPageUI>().AllGoList);
    }

    [Fact]
    public void DownloadSavesTheModelAndTheNextStartLoadsIt()
    {
        Start(downloaded: false, url: Serve(Bundle));
        Do("net mobile", "click Canvas/promptPage/oncePage/startLoadBtn", "click Canvas/promptPage/isHaveNet/sureBtn");
        Assert.True(Shown("Canvas/promptPage/loadProcessPage"));
        // The test expects the local download to finish within 0.1 s of simulated time.
        Do("wait 0.1");
        Assert.Equal("100%", Text("Canvas/promptPage/loadProcessPage/processTxt"));
        Assert.Equal(Bundle, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "model")));
        Assert.False(Shown("Canvas/promptPage"));
        // Both lists are sorted, so only the set of loaded names matters and not the load order.
        Assert.Equal(Scenes.Items.OrderBy(n => n), GameRoot.Instance.camPage.GetComponent<CamPageUI>().AllGoList.Select(g => g.name).OrderBy(n => n));

        // Restarting the host without Play.Start keeps the same data path, so the saved model is
        // found and no prompt appears.
        Host.Start(null);
        Do("wait 0.1");
        Assert.False(Shown("Canvas/promptPage"));
        Assert.Equal(11, GameRoot.Instance.camPage.GetComponent<CamPageUI>().AllGoList.Count);
    }

    [Fact]
    public void FailedDownloadBringsThePromptBack()
    {
        // No server listens on this port, so the download fails; reachability is still local
        // network, so no mobile confirmation is needed.
        Start(downloaded: false, url: "http://127.0.0.1:" + FreePort() + "/model");
        Do("click Canvas/promptPage/oncePage/startLoadBtn", "wait 0.1");
        Assert.True(Shown("Canvas/promptPage/oncePage"));
        Assert.False(Shown("Canvas/promptPage/loadProcessPage"));
        Assert.Empty(GameRoot.Instance.camPage.GetComponent<CamPageUI>().AllGoList);
        // A failed download leaves no model file behind.
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "model")));
    }
}
