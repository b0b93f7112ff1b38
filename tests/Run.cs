// What the tests drive: the example's programs as child processes, read from their printed screen,
// and other players as plain sockets, against the server stand-in started here on loopback.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class StandIn
{
    public const string Announcement = "Welcome to the lobby";

    [ModuleInitializer]
    internal static void Start()
    {
        Server.Start(Announcement);
    }
}

/// <summary>
/// One program of the example, started in its own folder (where its PlayerPrefs live).
/// </summary>
sealed class App : IDisposable
{
    readonly Process process;
    readonly List<string> lines = new List<string>();
    int seen;
    public readonly string Folder;

    public App(string program, string folder = null, string address = "127.0.0.1")
    {
        Folder = folder ?? Directory.CreateTempSubdirectory().FullName;
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = Folder, RedirectStandardInput = true, RedirectStandardOutput = true };
        // A device whose locale writes a comma as the decimal mark: what goes on the wire stays the same.
        start.Environment["LC_ALL"] = "de_DE.UTF-8";
        foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "example.dll"), program, address })
        {
            start.ArgumentList.Add(a);
        }
        process = Process.Start(start);
        process.OutputDataReceived += (sender, e) =>
        {
            lock (lines)
            {
                lines.Add(e.Data);
            }
        };
        process.BeginOutputReadLine();
        Wait("scene 0");
    }

    /// <summary>
    /// A game program signed in with this ID, in its room.
    /// </summary>
    public static App Game(string id)
    {
        App app = new App("game");
        app.Do("type Canvas/Image/EnterID " + id, "call StartP SignIn");
        app.Wait("scene 1");
        app.Wait("Canvas/RoomNumber: 2");
        return app;
    }

    /// <summary>
    /// A lobby program signed in to a new account.
    /// </summary>
    public static App Lobby(string id, string name)
    {
        new Peer(20201).Register(id, name).Dispose();
        App app = new App("lobby");
        app.Do("type Canvas/EnterID " + id, "type Canvas/EnterPW pw", "call PlayStart SignIn");
        app.Wait("scene 1");
        return app;
    }

    public void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            process.StandardInput.WriteLine(command);
        }
    }

    /// <summary>
    /// The next printed line, after the last one waited for, that contains the text.
    /// </summary>
    public string Wait(string text, int seconds = 5)
    {
        for (Stopwatch watch = Stopwatch.StartNew(); watch.Elapsed.TotalSeconds < seconds; Thread.Sleep(20))
        {
            lock (lines)
            {
                int i = lines.FindIndex(seen, l => l != null && l.Contains(text));
                if (i >= 0)
                {
                    seen = i + 1;
                    return lines[i];
                }
            }
        }
        lock (lines)
        {
            throw new XunitException("no line with \"" + text + "\" after line " + seen + ":\n" + string.Join("\n", lines));
        }
    }

    public bool Saw(string text)
    {
        lock (lines)
        {
            return lines.Any(l => l != null && l.Contains(text));
        }
    }

    /// <summary>
    /// Asks "show PATH" until its line holds the text (the object may come later).
    /// </summary>
    public string Show(string path, string text = "", int seconds = 5)
    {
        for (Stopwatch watch = Stopwatch.StartNew(); ; Thread.Sleep(100))
        {
            Do("show " + path);
            string line = Wait(path);
            if (line.Contains(text) || watch.Elapsed.TotalSeconds > seconds)
            {
                return line;
            }
        }
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
    }
}

/// <summary>
/// Another player: a plain socket that speaks the protocol. Messages read are "TYPE TEXT".
/// </summary>
sealed class Peer : IDisposable
{
    readonly Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
    readonly BlockingCollection<string> received = new BlockingCollection<string>();
    public int Slot;

    public Peer(int port)
    {
        socket.Connect(IPAddress.Loopback, port);
        new Thread(() =>
        {
            byte[] data = new byte[10000];
            try
            {
                for (int n; (n = socket.Receive(data)) > 0;)
                {
                    received.Add(data[0] + " " + Encoding.UTF8.GetString(data, 1, n - 1));
                }
            }
            catch (Exception)
            {
            }
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// A game player signed in with this name, in the first room with a free slot.
    /// </summary>
    public static Peer Game(string name)
    {
        Peer peer = new Peer(20202);
        peer.Send(15, name);
        peer.Send(0, string.Empty);
        peer.Slot = Array.IndexOf(peer.Next("3 ").Substring(2).Split(','), name);
        return peer;
    }

    public Peer Register(string id, string name)
    {
        Send(1, id + ",pw," + name);
        Assert.Equal("1 ", Next("1 "));
        return this;
    }

    public void Send(byte type, string text)
    {
        socket.Send(new[] { type }.Concat(Encoding.UTF8.GetBytes(text)).ToArray());
        Thread.Sleep(50);
    }

    /// <summary>
    /// The next message that starts with the prefix, the others skipped; null when none comes in time.
    /// </summary>
    public string Next(string prefix, int seconds = 5)
    {
        while (received.TryTake(out string message, TimeSpan.FromSeconds(seconds)))
        {
            if (message.StartsWith(prefix))
            {
                return message;
            }
        }
        return null;
    }

    public void Dispose()
    {
        socket.Close();
    }
}

/// <summary>
/// A server at 127.0.0.2 that goes away: it answers the sign-in message, takes one more message and
/// closes the connection.
/// </summary>
static class Gone
{
    public static TcpListener Listen(int port, byte signIn, byte answer)
    {
        TcpListener server = new TcpListener(IPAddress.Parse("127.0.0.2"), port);
        server.Start();
        new Thread(() =>
        {
            byte[] data = new byte[1000];
            try
            {
                while (true)
                {
                    Socket client = server.AcceptSocket();
                    while (client.Receive(data) > 0 && data[0] != signIn)
                    {
                    }
                    client.Send(new[] { answer });
                    client.Receive(data);
                    client.Close();
                }
            }
            catch (Exception)
            {
            }
        }) { IsBackground = true }.Start();
        return server;
    }
}
