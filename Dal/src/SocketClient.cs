using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Common;

namespace Dal
{
    /// <summary>
    /// Client of the helper server at PublicConfig.SocketAddress:SocketPort, which fetches an
    /// address for the caller. One request a connection: three UTF-8 lines (the address, 1 or 0
    /// for needBigVip, the provinces), then the client stops sending; the server answers with the
    /// reply text and closes.
    /// </summary>
    public static class SocketClient
    {
        /// <summary>
        /// True only while the server takes a connection.
        /// </summary>
        public static bool IsConnect
        {
            get
            {
                try
                {
                    using (Connect())
                    {
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The server's reply text, or "" when it can't be reached.
        /// </summary>
        public static string NeedHelp(string url, bool needBigVip, string provinces)
        {
            try
            {
                using (var client = Connect())
                using (var stream = client.GetStream())
                {
                    var request = Encoding.UTF8.GetBytes(string.Format("{0}\n{1}\n{2}\n", url, needBigVip ? 1 : 0, provinces));
                    stream.Write(request, 0, request.Length);
                    client.Client.Shutdown(SocketShutdown.Send);
                    using (var reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        private static TcpClient Connect()
        {
            var client = new TcpClient();
            if (!client.ConnectAsync(PublicConfig.SocketAddress, PublicConfig.SocketPort).Wait(3000))
            {
                client.Close();
                throw new TimeoutException();
            }
            client.ReceiveTimeout = 15 * 1000;
            return client;
        }
    }
}
