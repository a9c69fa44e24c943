using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

/// <summary>
/// Drives the player as a user does: starts it as its own process against a stand-in server,
/// sends it commands and reads what it prints.
/// </summary>
public sealed class Player : IDisposable
{
    private readonly Process process;
    private readonly BlockingCollection<string> output = new BlockingCollection<string>();
    public readonly StringBuilder Errors = new StringBuilder();
    public readonly string DataDir;

    public Player(int port, string dataDir = null)
    {
        DataDir = dataDir ?? Directory.CreateTempSubdirectory("player").FullName;
        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--port", port.ToString(), "--data", DataDir })
            start.ArgumentList.Add(arg);
        process = Process.Start(start);
        process.OutputDataReceived += (s, e) => { if (e.Data != null) output.Add(e.Data); };
        process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (Errors) Errors.AppendLine(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Sends one command and returns what it printed.</summary>
    public List<string> Send(string command)
    {
        process.StandardInput.WriteLine(command);
        var lines = new List<string>();
        while (true)
        {
            if (!output.TryTake(out string line, TimeSpan.FromSeconds(60)))
                throw new TimeoutException("no answer to '" + command + "'; errors:\n" + Errors);
            if (line == "--") return lines;
            lines.Add(line);
        }
    }

    public List<string> Click(string path)
    {
        List<string> lines = Send("click " + path);
        Assert.DoesNotContain(lines, l => l.StartsWith("nothing active at "));
        return lines;
    }

    public void Type(string text) { Assert.Empty(Send("type " + text)); }

    public List<string> Show() { return Send("show"); }

    public void Wait(double seconds) { Send("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

    /// <summary>Whether a line of what `show` printed ends with the given text.</summary>
    public static bool Has(List<string> shown, string end) { return shown.Any(l => l.EndsWith(end)); }

    /// <summary>Lets frames run until a line of what `show` prints ends with the given text.</summary>
    public List<string> Shows(string end, double seconds = 40) { return WaitFor(s => Has(s, end), seconds); }

    /// <summary>Whether an object is active at the path, found by tapping it (so it also taps it).</summary>
    public bool Active(string path) { return !Send("click " + path).Any(l => l.StartsWith("nothing active")); }

    /// <summary>Taps the field's button and types into the keyboard it opens.</summary>
    public void Enter(string button, string text) { Click(button); Type(text); }

    /// <summary>The text of the active label whose path ends with the given path, or null.</summary>
    public string Label(string path)
    {
        return Show().Where(l => l.Contains(": ")).Select(l => l.Split(": ", 2))
            .Where(p => p[0] == path || p[0].EndsWith("/" + path)).Select(p => p[1]).LastOrDefault();
    }

    /// <summary>Lets frames run until what `show` prints passes the check; fails after the timeout.</summary>
    public List<string> WaitFor(Func<List<string>, bool> check, double seconds = 15)
    {
        var clock = Stopwatch.StartNew();
        while (true)
        {
            List<string> shown = Show();
            if (check(shown)) return shown;
            if (clock.Elapsed.TotalSeconds > seconds)
                Assert.Fail("timed out; shown:\n" + string.Join("\n", shown) + "\nerrors:\n" + Errors);
            Wait(0.2);
        }
    }

    /// <summary>Waits until an active object's path ends with the given path.</summary>
    public List<string> WaitForShown(string path, double seconds = 15)
    {
        return WaitFor(shown => shown.Select(l => l.Split(": ", 2)[0]).Any(p => p == path || p.EndsWith("/" + path)), seconds);
    }

    public void Dispose()
    {
        try
        {
            process.StandardInput.WriteLine("quit");
            if (!process.WaitForExit(5000)) process.Kill();
        }
        catch (Exception) { }
        process.Dispose();
    }
}
