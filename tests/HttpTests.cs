/*
 * Tests NewC's HTTP helpers against LocalServer, or against a raw TcpListener on loopback when a
 * reply has to break off partway. Each test starts a server with a handler, points the library at
 * server.Url and disposes the server when done. Between them the tests cover cookie forwarding,
 * the text returned on failure, downloads that restart or resume, cached content lengths, reading
 * redirects, and fetching images.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Common;
using Xunit;

namespace Tests
{
    [Collection("Library")]
    public class HttpTests
    {
        /// <summary>
        /// Echoes what the library sent, namely the method, path with query, the raw Cookie header
        /// and the body, so the tests can check each part.
        /// </summary>
        private static string Echo(HttpListenerContext c)
        {
            var body = new StreamReader(c.Request.InputStream).ReadToEnd();
            var cookies = c.Request.Headers["Cookie"];
            return c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery + " cookie=" + cookies + " body=" + body;
        }

        [Fact]
        public void GetAndPostSendTheCookieString()
        {
            using (var server = new LocalServer(c => LocalServer.Reply(c, Echo(c))))
            {
                // The cookie string carries an "expires" attribute, and the test requires it to be
                // left out of what is sent.
                var page = NewC.GET_HTTP(server.Url + "/page?x=1", "a=1; b=2; expires=Thu");
                Assert.StartsWith("GET /page?x=1 cookie=", page);
                Assert.Contains("a=1", page);
                Assert.Contains("b=2", page);
                Assert.DoesNotContain("expires", page);

                var posted = NewC.POST_HTTP(server.Url + "/form", "k=v&n=2", "a=1", false);
                // The cookie "a=1" is sent as given, and the form text is sent unchanged as the
                // body.
                Assert.StartsWith("POST /form cookie=a=1 body=k=v&n=2", posted);
            }
        }

        [Fact]
        public void FailedCallsGiveEmptyTextOrTheErrorWhenAskedFor()
        {
            // An unparseable address fails the call. With false the result is "", and with true it
            // is error text starting "HTTP Over Time".
            Assert.Equal("", NewC.GET_HTTP("not an address", "", false));
            Assert.StartsWith("HTTP Over Time", NewC.GET_HTTP("not an address", "", true));
            Assert.Equal("", NewC.POST_HTTP("not an address", "", "", false));
            Assert.StartsWith("HTTP Over Time", NewC.POST_HTTP("not an address", "", "", true));
        }

        [Fact]
        public void DownFileLengthAndRedirect()
        {
            // The handler captures this variable, so changing it at 405 changes every reply after
            // that.
            var length = 5;
            using (var server = new LocalServer(c =>
            {
                if (c.Request.Url.AbsolutePath == "/moved")
                {
                    c.Response.StatusCode = 302;
                    // The handler returns without a body, and LocalServer closes the response.
                    c.Response.RedirectLocation = "http://127.0.0.1/elsewhere";
                    return;
                }
                LocalServer.Reply(c, new string('x', length));
            }))
            {
                // The "sub" folder doesn't exist yet, so DownFile has to create it.
                var path = Path.Combine(Host.Scratch("down"), "sub", "file.bin");
                NewC.DownFile(server.Url + "/file", path);
                Assert.Equal("xxxxx", File.ReadAllText(path));
                // Once the download is done, no ".td" temp file is left beside the target.
                Assert.False(File.Exists(path + ".td"));

                // The 5 comes from the Content-Length that Reply sets.
                Assert.Equal(5, NewC.GetFileLength(server.Url + "/sized"));
                length = 9;
                // Kept per path: the second ask does not reach the server.
                Assert.Equal(5, NewC.GetFileLength(server.Url + "/sized?again"));
                // A different path is asked afresh and sees the new length of 9.
                Assert.Equal(9, NewC.GetFileLength(server.Url + "/other"));

                // Get302Url returns the Location header without following it, and returns "" when
                // the answer is not a redirect.
                Assert.Equal("http://127.0.0.1/elsewhere", NewC.Get302Url(server.Url + "/moved"));
                Assert.Equal("", NewC.Get302Url(server.Url + "/file"));
            }
        }

        [Fact]
        public void DownFileStartsAgainOrResumesAfterAFailure()
        {
            // The body is 36 characters, so a resume from byte 10 expects the remaining 26.
            var body = "0123456789abcdefghijklmnopqrstuvwxyz";
            // A temp file left from an earlier run, and a server that always sends the whole file.
            using (var server = new LocalServer(c => LocalServer.Reply(c, body)))
            {
                var path = Path.Combine(Host.Scratch("stale"), "file.bin");
                // This server ignores Range, so getting the whole body shows the stale "OLD" bytes
                // were not kept in front of it.
                File.WriteAllText(path + ".td", "OLD");
                NewC.DownFile(server.Url + "/file", path);
                Assert.Equal(body, File.ReadAllText(path));
            }

            // The first answer breaks off after 10 bytes; the retry asks for the rest.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var requests = new StringBuilder();
            new Thread(() =>
            {
                // The listener accepts exactly two connections: the broken first try and one
                // retry.
                for (var i = 0; i < 2; i++)
                {
                    var socket = listener.AcceptSocket();
                    var buffer = new byte[4096];
                    // A single Receive of up to 4096 bytes is expected to hold the whole request
                    // head.
                    var request = Encoding.ASCII.GetString(buffer, 0, socket.Receive(buffer));
                    var range = request.Contains("Range: bytes=10-");
                    requests.Append(range ? "range;" : "whole;");
                    // The first answer promises 36 bytes but sends 10. The second sends 206 with
                    // the last 26 bytes if asked from byte 10, and otherwise sends the whole body
                    // again.
                    var head = i == 0 ? "200 OK\r\nContent-Length: 36" : range ? "206 Partial Content\r\nContent-Length: 26" : "200 OK\r\nContent-Length: 36";
                    socket.Send(Encoding.ASCII.GetBytes("HTTP/1.1 " + head + "\r\nConnection: close\r\n\r\n" + (i == 0 ? body.Substring(0, 10) : range ? body.Substring(10) : body)));
                    Thread.Sleep(200);
                    if (i == 0)
                        socket.LingerState = new LingerOption(true, 0);
                    socket.Close();
                }
            }) { IsBackground = true }.Start();
            var cut = Path.Combine(Host.Scratch("cut"), "file.bin");
            // The third argument is 2, and the test expects exactly two requests to reach the
            // listener.
            NewC.DownFile("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/file", cut, 2);
            listener.Stop();
            // The log shows the retry asked only for the rest, not the whole file again.
            Assert.Equal("whole;range;", requests.ToString());
            Assert.Equal(body, File.ReadAllText(cut));
        }

        [Fact]
        public void ImagesFromAnAddress()
        {
            var png = new MemoryStream();
            using (var red = new Bitmap(40, 30))
            {
                using (var g = Graphics.FromImage(red))
                    g.Clear(Color.Red);
                // The image is a solid red 40x30 PNG, held in memory and served for every path.
                red.Save(png, ImageFormat.Png);
            }
            using (var server = new LocalServer(c => LocalServer.Reply(c, png.ToArray())))
            {
                var plain = NewC.GetBytesImage(server.Url + "/a.png");
                Assert.Equal(new Size(40, 30), plain.Size);
                Assert.Equal(Color.Red.ToArgb(), plain.GetPixel(5, 5).ToArgb());

                // With true the image is cut to an ellipse. The corner becomes fully transparent
                // while the centre (20, 15) stays red.
                var ellipse = NewC.GetBytesImage(server.Url + "/a.png", true);
                Assert.Equal(0, ellipse.GetPixel(0, 0).A);
                Assert.Equal(Color.Red.ToArgb(), ellipse.GetPixel(20, 15).ToArgb());

                Assert.Equal(Color.Red.ToArgb(), new Bitmap(NewC.GetFileImage(server.Url + "/a.png")).GetPixel(5, 5).ToArgb());
                var saved = NewC.GetFileImage(server.Url + "/a.png", true);
                // The ellipse version is saved under TempDir, and the method returns that file's
                // path.
                Assert.StartsWith(PublicConfig.TempDir, saved);
                Assert.Equal(0, new Bitmap(saved).GetPixel(0, 0).A);

                // GetBase64FromImage encodes as JPEG, whatever format the image was loaded from.
                var jpeg = Image.FromStream(new MemoryStream(System.Convert.FromBase64String(NewC.GetBase64FromImage(plain))));
                Assert.Equal(ImageFormat.Jpeg.Guid, jpeg.RawFormat.Guid);
            }
            // When the address can't be fetched, GetBytesImage returns null rather than throwing.
            Assert.Null(NewC.GetBytesImage("not an address"));
        }
    }
}
