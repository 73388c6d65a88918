// Stub server standing in for the game's web services: command-line entry point.
using System;
using System.IO;
using System.Threading;

namespace StubServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string settings = Environment.GetEnvironmentVariable("STUB_SETTINGS");
            string[] options = { "data", string.IsNullOrEmpty(settings) ? "stubs/server/data/opener.json" : settings, "stubs/server/data/rates.json" };
            for (int i = 0; i < args.Length; i += 2)
            {
                int k = Array.IndexOf(new[] { "--data", "--settings", "--rates" }, args[i]);
                if (k < 0 || i + 1 >= args.Length)
                {
                    Console.Error.WriteLine("usage: StubServer [--data dir] [--settings file] [--rates file]");
                    return 2;
                }
                options[k] = args[i + 1];
            }
            StubServer server = new StubServer(options[0], options[1], options[2]);
            Console.Out.WriteLine("Listening on 127.0.0.1:" + server.start());
            Console.Out.Flush();
            // Serve until stdin closes; when stdin is /dev/null (started in the background) serve until killed.
            if (File.Exists("/proc/self/fd/0") && File.ResolveLinkTarget("/proc/self/fd/0", false)?.FullName == "/dev/null")
            {
                Thread.Sleep(Timeout.Infinite);
            }
            Console.OpenStandardInput().CopyTo(Stream.Null);
            server.stop();
            return 0;
        }
    }
}
