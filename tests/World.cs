using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine's state is static, as in Unity: one world, one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as example/ starts it, played a frame at a time.
/// </summary>
static class World
{
    static World() => Game.Start();

    public static void Load(string level)
    {
        Time.timeScale = 1;
        PauseButtonScript.Paused = false;
        Application.LoadLevel(level);
        Frames(2);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Application.RunFrame(Game.FrameLength);
    }

    /// <summary>
    /// Runs frames until an answer from another thread (Parse, the connection check) shows.
    /// </summary>
    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 400 && !done(); i++)
        {
            Frames(1);
            Thread.Sleep(5);
        }
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
}

/// <summary>
/// The connection check's way out: a server on this machine, or a closed port.
/// </summary>
static class Internet
{
    static readonly TcpListener server = Serve();

    static TcpListener Serve()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        new Thread(() =>
        {
            while (true)
                using (var client = listener.AcceptTcpClient())
                {
                    client.Client.Receive(new byte[4096]);
                    client.GetStream().Write("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"u8);
                }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Through(int port) => HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);

    public static void Online() => Through(((IPEndPoint)server.LocalEndpoint).Port);

    public static void Offline()
    {
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        closed.Stop();
        Through(((IPEndPoint)closed.LocalEndpoint).Port);
    }
}
