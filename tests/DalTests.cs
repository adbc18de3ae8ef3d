using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Common;
using Dal;
using Dal.bi;
using Xunit;

namespace Tests
{
    [Collection("Library")]
    public class DalTests
    {
        [Fact]
        public void AvAndBvIds()
        {
            // ToBVString takes the number or its decimal text. The round trip through 123456789
            // checks both directions agree on a value outside the fixed pairs.
            Assert.Equal("BV17x411w7KC", ABConvert.ToBVString(170001));
            Assert.Equal("BV1xx411c7mD", ABConvert.ToBVString("2"));
            Assert.Equal(170001UL, ABConvert.ToAVNumber("BV17x411w7KC"));
            Assert.Equal("2", ABConvert.ToAVString("BV1xx411c7mD"));
            Assert.Equal(123456789UL, ABConvert.ToAVNumber(ABConvert.ToBVString(123456789)));
        }

        [Fact]
        public void LoginUrlEncodeUpperCasesEscapes()
        {
            Assert.Equal("a b%2B%E4%B8%AD%2F", Login.UrlEncode("a b+中/"));
        }

        [Fact]
        public void ParseDataReadsTheViewReply()
        {
            // The "&amp;" in the title is there for the decoding checked below. "list" is an
            // object keyed "0" and "1", not an array.
            var reply = "{\"title\":\"台湾 &amp; Film\",\"description\":\"desc\",\"author\":\"Up\",\"face\":\"f.jpg\",\"pic\":\"p.jpg\",\"typename\":\"T\"," +
                        "\"list\":{\"0\":{\"page\":1,\"part\":\"one\",\"cid\":11},\"1\":{\"page\":2,\"part\":\"two\",\"cid\":12}}}";
            var video = Data.ParseData(reply, 170001, true);
            Assert.Equal("台湾 & Film", video.Title);
            Assert.Equal("Up", video.Up);
            Assert.Equal("p.jpg", video.Img);
            Assert.Equal("T", video.SubSort);
            Assert.Equal(new[] { "11/1", "12/2" }, video.DownLoadData.Select(p => p.Cid + "/" + p.P));
            Assert.All(video.DownLoadData, p => Assert.Equal(170001, p.Av));
            // The provinces come from the title text, here "台湾".
            Assert.Equal(NewC.GetProvinces("台湾"), video.DownLoadData[0].Provinces);

            // A page without the JSON falls back to one part built from the page itself.
            var page = Data.ParseData("<html><body>no data</body></html>", 170001);
            Assert.Equal(1, page.DownLoadData.Single().P);
        }

        [Fact]
        public void SocketClientAsksTheHelperServer()
        {
            // Port 0 lets the system pick a free port, which is read back for
            // PublicConfig.SocketPort.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    try
                    {
                        using (var client = listener.AcceptTcpClient())
                        {
                            var stream = client.GetStream();
                            // ReadToEnd returns only once the client ends its sending side, so the
                            // answer goes out after that. Newlines become "|", so the expected
                            // reply shows each line: the address, "1" for true, the region, and a
                            // trailing newline.
                            var request = new StreamReader(stream).ReadToEnd().Replace("\n", "|");
                            var answer = Encoding.UTF8.GetBytes("reply to " + request);
                            stream.Write(answer, 0, answer.Length);
                        }
                    }
                    catch
                    {
                        // Stop makes AcceptTcpClient throw, and returning ends the thread.
                        return;
                    }
                }
            }) { IsBackground = true }.Start();
            PublicConfig.SocketAddress = "127.0.0.1";
            PublicConfig.SocketPort = ((IPEndPoint)listener.LocalEndpoint).Port;

            Assert.True(SocketClient.IsConnect);
            Assert.Equal("reply to http://a/b|1|TaiWan|", SocketClient.NeedHelp("http://a/b", true, "TaiWan"));
            // Once the helper is gone, IsConnect turns false and NeedHelp gives empty text.
            listener.Stop();
            Assert.False(SocketClient.IsConnect);
            Assert.Equal("", SocketClient.NeedHelp("http://a/b", false, ""));
        }
    }
}
