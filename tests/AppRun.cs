using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Program.Tests;

/// <summary>
/// Runs the app through the host (stubs/AndroidHost) in a process of its own, as the README's start
/// command does, with a script of user actions on its standard input; each run gets a fresh data
/// folder unless one is given. The output holds the screen after each action, headed "> action".
/// </summary>
public sealed class AppRun
{
    public string DataFolder { get; }
    public string Output { get; }

    private AppRun(string dataFolder, string output)
    {
        DataFolder = dataFolder;
        Output = output;
    }

    /// <summary>Starts the app past the onboarding (on a fresh folder), runs the actions, quits.</summary>
    public static AppRun Start(string[] hostArgs, params string[] actions) => Start(hostArgs, null, actions);

    /// <summary>As Start, but quits only once <paramref name="until"/> holds (30 s at most): for a job
    /// whose effect shows on a device and not on the screen.</summary>
    public static AppRun Start(string[] hostArgs, Func<bool> until, params string[] actions)
        => Script(null, hostArgs, until, new[] { "waitfor GettingStartedActivity", "click gettingstarted_skip", "waitfor project_listview" }.Concat(actions).ToArray());

    public static AppRun Script(string dataFolder, string[] hostArgs, params string[] actions) => Script(dataFolder, hostArgs, null, actions);

    public static AppRun Script(string dataFolder, string[] hostArgs, Func<bool> until, params string[] actions)
    {
        dataFolder ??= Directory.CreateTempSubdirectory().FullName;
        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        foreach (var arg in new[] { Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll"), "--data", dataFolder }.Concat(hostArgs ?? Array.Empty<string>()))
            start.ArgumentList.Add(arg);
        start.Environment["IPLESS_BROADCAST_ADDRESS"] = "127.0.0.1";
        using var process = Process.Start(start);
        var error = process.StandardError.ReadToEndAsync();
        var output = process.StandardOutput.ReadToEndAsync();
        foreach (var action in actions)
            process.StandardInput.WriteLine(action);
        for (var end = Environment.TickCount64 + 30000; until != null && !until() && Environment.TickCount64 < end;) Thread.Sleep(200);
        process.StandardInput.WriteLine("quit");
        process.StandardInput.Close();
        if (!process.WaitForExit(120000)) process.Kill(true);
        return new AppRun(dataFolder, output.Result + error.Result);
    }

    /// <summary>The screen printed after the last action that starts with <paramref name="action"/>.</summary>
    public string After(string action)
    {
        var i = Output.LastIndexOf("> " + action, StringComparison.Ordinal);
        if (i < 0) return "";
        var next = Output.IndexOf("\n> ", i + 2, StringComparison.Ordinal);
        return next < 0 ? Output[i..] : Output[i..next];
    }

    public string ProjectFile => Path.Combine(DataFolder, "files", ".config", "Project.splx");

    /// <summary>The app's crash log (Sentron Files/Fatal.log, made empty at the start).</summary>
    public string FatalLog => File.ReadAllText(Path.Combine(DataFolder, "external", "files", "Sentron Files", "Fatal.log"));
}
