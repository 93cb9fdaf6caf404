// Stand-in host for the Android system: the start of the app. Starts it (see HostSession.cs), prints
// its screen, then reads the user's actions from standard input, one a line, and prints the screen
// after each; end of input is quit. With input from a file or pipe, each action is echoed ("> click x").
//   dotnet run --project stubs/AndroidHost -- [--data appdata] [--bt "TD400;AA:BB:CC:DD:EE:FF;127.0.0.1:17400"]
using System;
using Stubs.Host;

if (args is ["-h"] or ["--help"]) { Console.WriteLine(HostOptions.Usage); return 0; }
HostOptions options;
try { options = HostOptions.Parse(args); }
catch (ArgumentException e) { Console.Error.WriteLine(e.Message + "\n" + HostOptions.Usage); return 2; }

var host = new HostSession();
try { Console.Write(host.Start(options)); }
catch (Exception e) { Console.Error.WriteLine("the app did not start: " + e.GetBaseException().Message); return 1; }

bool echo = Console.IsInputRedirected;
while (!host.Ended && Console.ReadLine() is { } line)
{
    if (echo) Console.WriteLine("> " + line);
    Console.Write(host.Do(line));
}
return 0;
