/*
 * Test helpers that start the game through the host on a fresh temporary data folder, send it text
 * commands, and read UI state back from objects found by hierarchy path. Start must run first,
 * because it sets the static data path and reachability before it starts the host. Serve and
 * FreePort give download tests either a one-request loopback server or a port with no server
 * behind it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game through the host, as a user at its prompt would.</summary>
static class Play
{
    /// <summary>
    /// Read once when the class is first used; Start seeds the data folder with it, and download
    /// tests compare the saved file against it.
    /// </summary>
    public static readonly byte[] Bundle = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "server", "model"));

    /// <summary>Starts the game with a new data folder, the model bundle already downloaded or not.</summary>
    public static void Start(bool downloaded = true, string url = null)
    {
        // A new temp folder on every start keeps a model saved by one test from being found by the
        // next.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        if (downloaded) File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "model"), Bundle);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Start(url);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
    }

    public static GameObject Go(string path)
    {
        return Host.Find(path);
    }

    public static bool Shown(string path)
    {
        return Host.Find(path).activeInHierarchy;
    }

    public static string Text(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    public static string Sprite(string path)
    {
        return Host.Find(path).GetComponent<Image>().sprite.name;
    }

    public static string Played(string path)
    {
        return Host.Find(path).GetComponent<Animation>().lastPlayed;
    }

    public static AudioSource Audio
    {
        get { return Host.Find("GameRoot").GetComponent<AudioSource>(); }
    }

    public static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) < within, "expected " + expected + ", was " + actual);
    }

    /// <summary>A server on 127.0.0.1 that answers one request with this body.</summary>
    public static string Serve(byte[] body)
    {
        HttpListener listener = new HttpListener();
        string url = "http://127.0.0.1:" + FreePort() + "/";
        listener.Prefixes.Add(url);
        listener.Start();
        // Serves exactly one request in the background and then stops the listener, so any later
        // request to this URL fails.
        Task.Run(async () =>
        {
            HttpListenerContext context = await listener.GetContextAsync();
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            listener.Stop();
        });
        return url + "model";
    }

    /// <summary>A port on 127.0.0.1 where nothing listens.</summary>
    public static int FreePort()
    {
        // Port 0 lets the system choose a free port, and stopping the probe releases it, so a
        // request sent there finds no server.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
