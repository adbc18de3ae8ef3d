/*
 * Signs a user in to Bilibili over HTTP and keeps the session in static fields that every call
 * shares: a session id taken from response cookies, a Cookie header string, a QR login key and a
 * fixed app key looked up once. GetVerCodeImage and GetQrImage first record cookies through
 * GetHeaderCookie, then return an image. GetQrImage also stores the key that GetLoginInfoHeart
 * later polls with, so it must run first. LoginBilibili and NewLoginBilibili post encrypted
 * credentials. The paths that reach cookie handling place the cookie in
 * PublicConfig.BilibiliCookie and then hand it to SaveCookie, which writes it to a file.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Web;
using Common;
using System.IO;
using System.Drawing;
using Gma.QrCodeNet.Encoding.Windows.Render;
using Gma.QrCodeNet.Encoding;
using System.Collections;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Linq;

namespace Dal.bi
{
    public static class Login
    {
        /// <summary>
        /// Holds the first "sid" cookie value seen. Only the static constructor and AddCookie
        /// assign it, and AddCookie does so only while it is still empty, so a later response
        /// carrying a different sid leaves it unchanged for the rest of the process.
        /// </summary>
        static string header_cookie;
        /// <summary>
        /// Cookie header sent with every request here. AddCookie rebuilds it from scratch, whereas
        /// GetLoginInfoHeart and LoginBilibili append name=value pairs to whatever it already
        /// holds.
        /// </summary>
        static string CookieString;
        /// <summary>
        /// oauthKey set by GetQrImage. While it is empty, GetLoginInfoHeart returns an empty string
        /// without any network call.
        /// </summary>
        static string Token;
        /// <summary>
        /// Looked up once and placed at the start of every signed form body that NewLoginBilibili
        /// builds.
        /// </summary>
        static string Key;
        /// <summary>
        /// Runs before any member is used, so every string field starts non-null. Checks such as
        /// CookieString == "" and header_cookie == "" depend on this.
        /// </summary>
        static Login()
        {
            header_cookie = string.Empty;
            CookieString = string.Empty;
            Token = string.Empty;
            Key = GetResourceString(15238);
        }
        /// <summary>
        /// 获取获取验证码获得的cookie header
        /// </summary>
        private static void GetHeaderCookie()
        {
            // The appended random fraction gives each request a distinct URL.
            var request = (HttpWebRequest)WebRequest.Create(string.Concat(Common.PublicConfig.HttpProt, GetResourceString(12318), new Random().NextDouble()));
            request.Headers.Add("Cookie", CookieString);

            using (var response = (HttpWebResponse)request.GetResponse())
            {
                using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.Default))
                {
                    var result = sr.ReadToEnd();
                    // Only the cookies of this response are used; they go through AddCookie, which
                    // may set header_cookie and rebuild CookieString.
                    AddCookie(response.Cookies);
                }
            }
        }

        /// <summary>
        /// 添加Cookie
        /// </summary>
        /// <param name="cookieCollection">响应获取的cookie</param>
        private static void AddCookie(CookieCollection cookieCollection = null)
        {
            // A null or empty collection leaves CookieString as it was. Because of the default
            // argument, a call with no argument does nothing.
            if (cookieCollection == null || cookieCollection.Count == 0)
            {
                return;
            }
            string userId = string.Empty;
            // Scans every cookie. "sid" is taken only while header_cookie is empty. If several
            // "DedeUserID" cookies arrive, the last one wins.
            foreach (Cookie key in cookieCollection)
            {
                var keyname = key.Name;
                if (keyname == "sid")
                {
                    if (header_cookie == "")
                    {
                        header_cookie = key.Value;
                    }
                }
                else if (keyname == "DedeUserID")
                {
                    userId = key.Value;
                }
            }

            // Replaces CookieString rather than appending to it, so any pairs appended earlier by
            // a login path are lost. If this batch has no DedeUserID, the user part is empty. For
            // example, a batch holding only sid=abc yields the first fixed part, then "abc", then
            // the second fixed part and nothing after it.
            CookieString = GetResourceString(12476) + header_cookie + GetResourceString(12488) + userId;
        }

        /// <summary>
        /// 获取登录加密用的key
        /// </summary>
        /// <param name="hash">加密前缀</param>
        /// <returns></returns>
        private static string GetLoginKey(out string hash)
        {
            var request = (HttpWebRequest)WebRequest.Create(string.Concat(Common.PublicConfig.HttpProt, GetResourceString(12518), new Random().NextDouble()));
            request.Headers.Add("Cookie", CookieString);
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.Default);
                var result = sr.ReadToEnd();
                // The key and the hash are each cut out of the response body as the text between a
                // pair of fixed markers. LoginBilibili prefixes the hash to the password and
                // encrypts the result with the key.
                var key = Common.NewC.GetString(result, GetResourceString(12610), GetResourceString(12628), false, 0);
                hash = Common.NewC.GetString(result, GetResourceString(12636), GetResourceString(8434), false, 0);
                // Cookies are recorded only after both values have been parsed, so this request
                // still used the old CookieString.
                AddCookie(response.Cookies);
                return key;
            }
        }

        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <returns></returns>
        public static Bitmap GetVerCodeImage()
        {
            // Runs first so that the image request below already carries the session cookie
            // recorded by AddCookie.
            GetHeaderCookie();
            var request = (HttpWebRequest)WebRequest.Create(string.Concat(Common.PublicConfig.HttpProt, GetResourceString(12656), new Random().NextDouble()));
            request.Referer = "https://passport.bilibili.com/login";
            request.Headers.Add("Accept-Language", Common.PublicConfig.Accept_Language);
            request.UserAgent = Common.PublicConfig.HTTP_UserAgent;
            // Before any cookie is known, an empty CookieContainer is attached instead of a Cookie
            // header.
            if (CookieString == "")
            {
                request.CookieContainer = new CookieContainer();
            }
            else
            {
                request.Headers.Add("Cookie", CookieString);
            }
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                using (Image img = Image.FromStream(response.GetResponseStream()))
                {
                    AddCookie(response.Cookies);
                    // The image is copied into a new Bitmap before the using blocks dispose it and
                    // its stream. GDI+ needs the source stream to stay alive for an image loaded
                    // from it, and the copy removes that need.
                    return new Bitmap(img);
                }
            }
        }

        public static Bitmap GetQrImage()
        {
            GetHeaderCookie();
            // Fetches JSON that holds a login URL and a key. A status field that does not equal
            // the expected value makes the method return null and leaves Token unchanged.
            var InfoJson = Common.NewC.GET_HTTP(string.Concat(Common.PublicConfig.HttpProt, GetResourceString(12804)), "", false);
            var dic = Common.JsonToDictionary.JsonToObject<Dictionary<string, object>>(InfoJson);
            if (dic[GetResourceString(2802)].ToString() != GetResourceString(2818))
            {
                return null;
            }
            var data = dic[@"data"] as Dictionary<string, object>;
            var url = data[@"url"].ToString();
            // Stored for GetLoginInfoHeart, which sends it as oauthKey when polling whether the QR
            // code has been scanned.
            Token = data[@"oauthKey"].ToString();
            // Level H error correction makes the densest symbol and the one most tolerant of
            // damage.
            QrEncoder encoder = new QrEncoder(ErrorCorrectionLevel.H);
            QrCode code;
            encoder.TryEncode(url, out code);
            // Renders at a fixed 171 pixels with a two-module quiet zone, black on white.
            var renderer = new GraphicsRenderer(new FixedCodeSize(171, QuietZoneModules.Two), Brushes.Black, Brushes.White);
            MemoryStream ms = new MemoryStream();
            renderer.WriteToStream(code.Matrix, ImageFormat.Png, ms);
            // The Bitmap is built over the MemoryStream, which is left open because the bitmap
            // reads from it while it lives.
            Bitmap img = new Bitmap(ms);
            return img;
        }

        /// <summary>
        /// 获取登录cookie
        /// </summary>
        /// <returns></returns>
        public static string GetLoginInfoHeart()
        {
            if (string.IsNullOrEmpty(Token))
            {
                return string.Empty;
            }
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Common.PublicConfig.HttpProt + GetResourceString(12914));
            httpWebRequest.Method = "POST";
            httpWebRequest.KeepAlive = true;
            httpWebRequest.Referer = GetResourceString(13006);
            httpWebRequest.Accept = GetResourceString(13118);
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.UserAgent = Common.PublicConfig.HTTP_UserAgent;
            httpWebRequest.Headers.Add("Accept-Language", Common.PublicConfig.Accept_Language);
            httpWebRequest.Headers.Add("X-Requested-With", "XMLHttpRequest");
            httpWebRequest.Headers.Add("Cookie", CookieString);
            // Form body holding the stored key plus a fixed suffix.
            byte[] bytes = Encoding.UTF8.GetBytes("oauthKey=" + Token + GetResourceString(13374));
            httpWebRequest.ContentLength = bytes.Length;
            using (Stream requestStream = httpWebRequest.GetRequestStream())
            {
                requestStream.Write(bytes, 0, bytes.Length);
            }
            WebResponse response = httpWebRequest.GetResponse();

            using (StreamReader streamReader = new StreamReader(response.GetResponseStream() ?? throw new InvalidOperationException(), Encoding.UTF8))
            {
                string result = streamReader.ReadToEnd();
                var dd = Common.JsonToDictionary.JsonToObject<Dictionary<string, object>>(result);
                // When the status field equals this value, the data field is returned as a string
                // and the cookies are left untouched. Every other status goes on to parse
                // Set-Cookie.
                if (dd[GetResourceString(2802)].ToString() == GetResourceString(13520))
                {
                    return dd["data"].ToString();
                }

                // .NET joins several Set-Cookie headers with commas. Removing "Path=/," joins
                // them, so splitting on ';' yields name=value fragments. For example, "a=1;
                // Path=/,b=2; Path=/" becomes "a=1; b=2; Path=/" and then the fragments "a=1", "
                // b=2" and " Path=/".
                var paras = response.Headers["Set-Cookie"].Replace("Path=/,", "").Split(';');
                string name;
                foreach (var para in paras)
                {
                    try
                    {
                        // Splitting with a limit of 2 keeps any '=' inside a value. A fragment
                        // with no '=' throws on pair[1], the empty catch swallows it, and that
                        // fragment is skipped.
                        var pair = para.Split(new[] { '=' }, 2);
                        name = pair[0].Trim();
                        // Fragments with these three names are left out of CookieString.
                        if (name == GetResourceString(13576) || name == GetResourceString(13592) || name == GetResourceString(13610))
                        {
                            continue;
                        }
                        CookieString += GetResourceString(13622) + pair[0].Trim() + GetResourceString(4642) + pair[1].Trim();
                    }
                    catch
                    { }
                }
                // Published and saved only on this non-matching path. The raw JSON is returned,
                // whereas the matching path returns only its data field.
                Common.PublicConfig.BilibiliCookie = CookieString;
                SaveCookie();
                return result;
            }
        }

        //Our custom certificate validation
        private static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a server certificate only when the default validation reported no policy
            // errors.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// 登录bilibili
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <param name="Password">密码</param>
        /// <param name="Code">验证码</param>
        /// <returns></returns>
        public static string LoginBilibili(string UserName, string Password, string Code)
        {
            try
            {
                // This assignment is process-wide, so it applies to every later HTTPS request made
                // through ServicePointManager in the app domain, not only to this login.
                ServicePointManager.ServerCertificateValidationCallback =
                    new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

                string hash = string.Empty;
                // A fixed substring is removed from the key before it is used for RSA encryption.
                string key = GetLoginKey(out hash).Replace(GetResourceString(13630), "");
                // The hash from GetLoginKey is prepended to the plain password before encryption,
                // and the ciphertext replaces Password.
                Password = Common.RSAFromPkcs8.EncryptData(hash + Password, key, GetResourceString(13638));
                // User name and ciphertext are URL-encoded as UTF-8. The captcha code is appended
                // as given.
                string str = GetResourceString(13652) + HttpUtility.UrlEncode(UserName, System.Text.Encoding.UTF8) + GetResourceString(13666) + HttpUtility.UrlEncode(Password, System.Text.Encoding.UTF8) + GetResourceString(13680) + Code;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Common.PublicConfig.HttpProt + GetResourceString(13756));
                // With Debug set, the exact form body is written to a file before it is sent.
                if (Common.PublicConfig.Debug) File.WriteAllText(GetResourceString(13828), str);
                // Sends the request as HTTP/1.0.
                httpWebRequest.ProtocolVersion = HttpVersion.Version10;
                httpWebRequest.Method = "POST";
                httpWebRequest.KeepAlive = true;
                httpWebRequest.Referer = @"https://passport.bilibili.com/login";
                httpWebRequest.Accept = GetResourceString(13118);
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.UserAgent = Common.PublicConfig.HTTP_UserAgent;
                httpWebRequest.Headers.Add("Accept-Language", Common.PublicConfig.Accept_Language);
                httpWebRequest.Headers.Add("X-Requested-With", "XMLHttpRequest");
                httpWebRequest.Headers.Add("Cookie", CookieString);
                byte[] bytes = Encoding.UTF8.GetBytes(str);
                httpWebRequest.ContentLength = bytes.Length;
                using (Stream requestStream = httpWebRequest.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }
                HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse();

                using (StreamReader streamReader = new StreamReader(response.GetResponseStream() ?? throw new InvalidOperationException(), Encoding.UTF8))
                {
                    string result = streamReader.ReadToEnd();
                    if (Common.PublicConfig.Debug) File.WriteAllText(GetResourceString(13850), result);
                    var dd = Common.JsonToDictionary.JsonToObject<Dictionary<string, object>>(result);
                    // A reply with more than two top-level entries counts as a failure. The method
                    // returns a field from the nested object, or, if the cast or the lookup
                    // throws, the same field read from the top level.
                    if (dd.Count > 2)
                    {
                        try
                        {
                            return ((Dictionary<string, object>)dd[GetResourceString(13888)])[GetResourceString(2166)].ToString();
                        }
                        catch
                        {
                            return dd[GetResourceString(2166)].ToString();
                        }
                    }

                    // Uses the same fragment splitting as GetLoginInfoHeart. Here a fixed
                    // substring is also removed from each cookie name before the pair is appended.
                    var paras = response.Headers["Set-Cookie"].Replace("Path=/,", "").Split(';');
                    string name;
                    foreach (var para in paras)
                    {
                        try
                        {
                            var pair = para.Split(new[] { '=' }, 2);
                            name = pair[0].Trim();
                            if (name == GetResourceString(13576) || name == GetResourceString(13592) || name == GetResourceString(13610))
                            {
                                continue;
                            }
                            CookieString += GetResourceString(13622) + name.Replace(GetResourceString(13906), "") + GetResourceString(4642) + pair[1].Trim();
                        }
                        catch
                        { }
                    }
                    Common.PublicConfig.BilibiliCookie = CookieString;
                    SaveCookie();
                    return result;
                }
            }
            catch
            {
                // Any exception, including a failed request or a missing Set-Cookie header, ends
                // as an empty string.
                return string.Empty;
            }
        }

        #region 新版登录流程
        public static string NewLoginBilibili(string UserName, string Password, string Code)
        {
            try
            {
                #region 获取token
                // Query of the app key and code. Its signature is computed over the query without
                // the sign part and then appended as the last parameter.
                string tokenQuery = GetResourceString(13928) + Key + GetResourceString(13946) + Code + GetResourceString(4726) + Sign(GetResourceString(13928) + Key + GetResourceString(13946) + Code);
                string token_result = NewC.POST_HTTP(PublicConfig.HttpProt + GetResourceString(13968), tokenQuery, "", true);

                var DicResult = Common.JsonToDictionary.JsonToObject<Dictionary<string, object>>(token_result);
                // The token and a second value both come from the data object. The second value is
                // resolved into the encryption key by ResolveKey.
                string token = ((Dictionary<string, object>)DicResult["data"])[GetResourceString(14056)].ToString();
                string VSValue = ResolveKey(((Dictionary<string, object>)DicResult["data"])[GetResourceString(14068)].ToString());
                // The encrypted password comes back from a remote service and replaces Password.
                Password = EncryptPasswordRemote(token, Password, VSValue);
                #endregion
                #region 登录
                //登录
                string raw = GetResourceString(13928) + Key + GetResourceString(13946) + Code + GetResourceString(14078) + UrlEncode(Password) + GetResourceString(14102) + UrlEncode(UserName);
                // The signature covers the full body as it stands at this point, and must be
                // appended after it.
                string MD5V = Sign(raw);
                raw = raw + GetResourceString(4726) + MD5V;
                var httpWebRequest = WebRequest.Create(PublicConfig.HttpProt + GetResourceString(14126)) as HttpWebRequest;
                if (PublicConfig.Debug) File.WriteAllText(GetResourceString(13828), raw);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Headers.Add("Cookie", CookieString);
                httpWebRequest.UserAgent = Common.PublicConfig.HTTP_UserAgentLogin;
                var PostBytes = Encoding.UTF8.GetBytes(raw);
                httpWebRequest.ContentLength = PostBytes.Length;
                using (Stream requestStream = httpWebRequest.GetRequestStream())
                {
                    requestStream.Write(PostBytes, 0, PostBytes.Length);
                }
                var response = (HttpWebResponse)httpWebRequest.GetResponse();
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    string result = streamReader.ReadToEnd();
                    if (PublicConfig.Debug) File.WriteAllText(GetResourceString(13850), result);
                    var dd = Common.JsonToDictionary.JsonToObject<Dictionary<string, object>>(result);
                    System.Diagnostics.Debug.WriteLine(dd[GetResourceString(2166)]);
                    // Switching on a boxed object with constant patterns matches only when the
                    // parsed code is a boxed int of that value. Any other numeric type falls
                    // through to default.
                    switch (dd[GetResourceString(2166)])
                    {
                        case 0:
                            {
                                //存储登录信息
                                var subDic = dd["data"] as Dictionary<string, object>;
                                var cookieArr = subDic["cookie_info"] as Dictionary<string, object>;
                                var arrayList = cookieArr["cookies"] as ArrayList;
                                // Joins every cookie item into "name=value;" pairs. For example,
                                // two items give "a=1;b=2;". This replaces
                                // PublicConfig.BilibiliCookie and leaves CookieString unchanged.
                                var cookie = arrayList.Cast<Dictionary<string, object>>().Aggregate(string.Empty, (current, item) => current + string.Format("{0}={1};", item[GetResourceString(2206)], item[GetResourceString(15862)]));
                                Common.PublicConfig.BilibiliCookie = cookie;
                                SaveCookie();
                                break;
                            }
                        case -449:
                            {
                                if (PublicConfig.Debug)
                                    Console.WriteLine(GetResourceString(14262));
                                //1.执行验证码验证

                                var bAuthHttpRequest = WebRequest.Create(PublicConfig.HttpProt + GetResourceString(14298)) as HttpWebRequest;
                                bAuthHttpRequest.Method = "POST";
                                bAuthHttpRequest.ContentType = "application/x-www-form-urlencoded";
                                bAuthHttpRequest.Headers.Add("Cookie", CookieString);
                                bAuthHttpRequest.UserAgent = Common.PublicConfig.HTTP_UserAgentLogin;
                                // Second form body built from a template with the app key, the
                                // encrypted password, the current time as an integer and the user
                                // name, then signed like the others.
                                var raw2 = string.Format(GetResourceString(14390), Key, UrlEncode(Password), NewC.ConvertDateTimeInt(DateTime.Now), UrlEncode(UserName));

                                var MD5V2 = Sign(raw2);
                                raw2 = raw2 + GetResourceString(4726) + MD5V2;
                                var PostBytes2 = Encoding.UTF8.GetBytes(raw2);
                                bAuthHttpRequest.ContentLength = PostBytes2.Length;
                                using (Stream requestStream = bAuthHttpRequest.GetRequestStream())
                                {
                                    requestStream.Write(PostBytes2, 0, PostBytes2.Length);
                                }
                                var bresponse = (HttpWebResponse)bAuthHttpRequest.GetResponse();
                                using (StreamReader pollReader = new StreamReader(bresponse.GetResponseStream(), Encoding.UTF8))
                                {
                                    // Overwrites result and dd, so the status returned and the
                                    // Debug file written afterwards belong to this second request.
                                    result = pollReader.ReadToEnd();
                                    dd = Common.JsonToDictionary.JsonToObject<Dictionary<string, object>>(result);
                                    switch (dd[GetResourceString(2166)])
                                    {
                                        case 0:
                                            {
                                                var subDic = dd["data"] as Dictionary<string, object>;
                                                var cookieArr = subDic["cookie_info"] as Dictionary<string, object>;
                                                var arrayList = cookieArr["cookies"] as ArrayList;
                                                var cookie = arrayList.Cast<Dictionary<string, object>>().Aggregate(string.Empty, (current, item) => current + string.Format("{0}={1};", item[GetResourceString(2206)], item[GetResourceString(15862)]));
                                                Common.PublicConfig.BilibiliCookie = cookie;
                                                SaveCookie();
                                                break;
                                            }
                                        default:
                                            break;
                                    }
                                }
                                break;
                            }
                        default:
                            break;
                    }
                    if (PublicConfig.Debug) File.WriteAllText(Application.StartupPath + GetResourceString(14828), result, Encoding.UTF8);
                    // The status code is returned as text, for example "0" on the success branch
                    // or "-449" if the second request is not made.
                    return dd[GetResourceString(2166)].ToString();
                }
                #endregion
            }
            catch (Exception ex)
            {
                if (PublicConfig.Debug)
                {
                    MessageBox.Show(ex.ToString());
                }
                // An exception yields its message, so callers receive either a status code or
                // error text from the same return value.
                return ex.Message;
            }
        }
        #endregion
        /// <summary>
        /// 特殊url编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UrlEncode(string str)
        {
            // Encodes one character at a time. Characters that HttpUtility leaves as a single
            // character stay as they are, and longer encodings are uppercased. For example, "/"
            // becomes "%2F". A space becomes "+", which has length 1, so the raw space is kept. A
            // null string throws.
            StringBuilder builder = new StringBuilder();
            int i = 0;
            while (i < str.Length)
            {
                char c = str[i];
                if (HttpUtility.UrlEncode(c + "").Length > 1)
                {
                    builder.Append(HttpUtility.UrlEncode(c + "").ToUpper());
                }
                else
                {
                    builder.Append(c);
                }
                i++;
            }
            return builder.ToString();
        }

        /// <summary>
        /// 获取密码加密用的key
        /// </summary>
        /// <param name="value">token接口返回的值</param>
        /// <returns></returns>
        private static string ResolveKey(string value)
        {
            // The value is encoded with HttpUtility, which gives lowercase hex, not with UrlEncode
            // above. The raw response body becomes the key.
            return Common.NewC.POST_HTTP(GetResourceString(14854), GetResourceString(14992) + HttpUtility.UrlEncode(value), string.Empty, false);
        }

        /// <summary>
        /// 远程加密密码
        /// </summary>
        /// <param name="token">token</param>
        /// <param name="password">密码</param>
        /// <param name="key">加密key</param>
        /// <returns></returns>
        private static string EncryptPasswordRemote(string token, string password, string key)
        {
            // All three values go through the uppercase UrlEncode before being joined into the
            // form body.
            token = UrlEncode(token);
            password = UrlEncode(password);
            key = UrlEncode(key);
            return Common.NewC.POST_HTTP(GetResourceString(15006), GetResourceString(15126) + token + GetResourceString(14078) + password + GetResourceString(15148) + key, string.Empty, false);
        }

        /// <summary>
        /// 参数签名
        /// </summary>
        /// <param name="str">待签名参数</param>
        /// <returns></returns>
        private static string Sign(string str)
        {
            string salt = GetResourceString(15170);
            // The fixed salt is appended before hashing, and the hex digest is lowercased.
            // Sign("a=1") is therefore the MD5 of "a=1" followed by the salt.
            return Common.NewC.GetMd5(str + salt, false).ToLower();
        }

        /// <summary>
        /// CK存储
        /// </summary>
        private static void SaveCookie()
        {
            // Any failure in encryption or writing is swallowed. PublicConfig.BilibiliCookie keeps
            // the new value while the file keeps whatever it held before.
            try
            {
                var encryptedCookie = Common.Aes.Encrypt_AES(Common.PublicConfig.BilibiliCookie);
                System.IO.File.WriteAllText(Common.PublicConfig.BilibiliCookieFilePath, encryptedCookie);
            }
            catch { }
        }

        internal static string GetResourceString(int id)
        {
            // Every fixed string in this class is fetched by integer id through this lookup. The
            // result is cast to string, so a lookup that returns another type throws here.
            return (string)r52AZ4E1WZbmr1IE47.WuJjrDpeSTI4RPCdNa.D0ZaT7Tjlr(id);
        }
    }
}
