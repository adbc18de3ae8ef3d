using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Sets the library up as its host program would before any test touches it: logging on
    /// (the ShowLog marker beside the program), and the outside programs at the paths that
    /// PublicConfig builds. With the string stand-in those names are the ids' decimal text.
    /// </summary>
    public class Host
    {
        public Host()
        {
            File.WriteAllText(Application.StartupPath + "27314", "");
            Link("/usr/bin/ffmpeg", PublicConfig.FFMPEGFilePath);
            Link("/usr/bin/unzip", PublicConfig.UnzipFilePath);
            File.Copy(Path.Combine(Application.StartupPath, "Danmu2Ass.exe"), PublicConfig.Danmu2AssFilePath, true);
        }

        public static void Run(string program, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        /// <summary>
        /// Makes a media file from ffmpeg's built-in sources, e.g. "-f lavfi -i sine=duration=2".
        /// </summary>
        public static string Media(string name, string inputs)
        {
            var path = Path.Combine(Scratch("media"), name);
            if (!File.Exists(path))
                Run("ffmpeg", "-v error -y " + inputs + " \"" + path + "\"");
            return path;
        }

        /// <summary>
        /// An empty folder of this test run's own.
        /// </summary>
        public static string Scratch(string name)
        {
            var dir = Path.Combine(Application.StartupPath, "scratch", name);
            if (name != "media" && Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static void WaitFor(Func<bool> done, int seconds = 60)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < seconds)
                Thread.Sleep(50);
            Assert.True(done(), "still waiting after " + seconds + " s");
        }

        /// <summary>
        /// Runs body as in a program started anew: in a fresh AppDomain every static constructor
        /// runs again and reads what the last run saved. body hands back its result by
        /// AppDomain.CurrentDomain.SetData("result", ...).
        /// </summary>
        public static object Restarted(CrossAppDomainDelegate body)
        {
            var domain = AppDomain.CreateDomain("restarted", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(body);
                return domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void Link(string program, string path)
        {
            if (File.Exists(path))
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Run("ln", "-s " + program + " \"" + path + "\"");
        }
    }

    [CollectionDefinition("Library")]
    public class Library : ICollectionFixture<Host>
    {
    }

    /// <summary>
    /// An HTTP server on 127.0.0.1 that answers each request with handle.
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public readonly string Url;

        public LocalServer(Action<HttpListenerContext> handle)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        var context = listener.GetContext();
                        try
                        {
                            handle(context);
                        }
                        finally
                        {
                            context.Response.Close();
                        }
                    }
                    catch
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public static void Reply(HttpListenerContext context, byte[] body)
        {
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        public static void Reply(HttpListenerContext context, string body)
        {
            Reply(context, Encoding.UTF8.GetBytes(body));
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
