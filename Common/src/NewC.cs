/*
 * Static helpers shared across the program: HTTP GET and POST through RestSharp with cookie
 * strings parsed into name/value pairs, marker-based text extraction, Unix-time conversion,
 * MD5/SHA1 hashing and TripleDES wrappers, resumable downloads, file-name and size formatting,
 * image loading for WPF, registry setup, and disk and process utilities. The only state kept
 * between calls is _dicFileLengths, which caches response lengths per URL path; the other settings
 * come from PublicConfig and PublicVar. Many methods catch every exception and return "", 0, null
 * or int.MaxValue instead of throwing, so callers must test for those values. DownFile and
 * GetFileImage call CheckDownloadDir first, so the target folder exists before anything is
 * written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Net;
using System.Security.Cryptography;
using System.Drawing;
using System.Windows.Media;
using System.Windows;
using Microsoft.Win32;
using RestSharp;
using Mode;
using System.Windows.Interop;
using System.Web;
using System.Globalization;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Common
{
    public static class NewC
    {
        #region HTTP

        /// <summary>
        /// Sends a GET with 15-second timeouts and returns the response body text. On any exception
        /// it returns "" or, when retError is true, "HTTP Over Time" followed by the exception
        /// text. A caller can tell a failure from an empty body only by passing retError.
        /// </summary>
        public static string GET_HTTP(string url, string cookie="", bool retError=false)
        {
            // The start time is taken before the try so the finally block can log the elapsed time
            // on both success and failure.
            var now = DateTime.Now;
            try
            {
                RestClient rClient = new RestClient(url);
                rClient.UserAgent = PublicConfig.HTTP_UserAgent;
                rClient.ReadWriteTimeout = 15 * 1000;
                rClient.Timeout = 15 * 1000;

                // Parsing the URL here also validates it, since a malformed URL throws and ends in
                // the catch. The Referer keeps only scheme and host, dropping the path and query.
                var protocol = new Uri(url);
                RestRequest rRequest = new RestRequest(Method.GET);

                #region HTTP Protocol
                {
                    rRequest.AddHeader("Origin", "https://passport.bilibili.com");
                    rRequest.AddHeader("referer", protocol.Scheme + "://" + protocol.Host);
                }
                #endregion

                // The cookie string has the form "a=1; b=2; expires=...". Each piece is split at
                // its first '=' only, so "sid=ab=c" keeps the value "ab=c". Pieces whose name
                // contains "expires" are skipped. A piece with no '=' throws on data[1], and the
                // empty catch drops it.
                if (cookie != "")
                {
                    var item = cookie.Split(';');
                    foreach (var i in item)
                    {
                        try
                        {
                            var data = i.Split(new[] { '=' }, 2);
                            if (!data[0].Contains("expires"))
                            {
                                rRequest.AddCookie(data[0].Trim(), data[1].Trim());
                            }

                        }
                        catch { }
                    }
                }
                // The status code is not checked, so the body of an error page comes back like any
                // other content.
                IRestResponse rResponse = rClient.Execute(rRequest);
                return rResponse.Content;
            }
            catch (Exception error)
            {
                var mess = error.ToString();
                if (retError)
                {
                    return "HTTP Over Time" + mess;
                }
                return string.Empty;
            }
            finally
            {
                // This runs from the finally block, so the timing line is written whether the
                // request succeeded or threw, but only when PublicConfig.Debug is on.
                if (PublicConfig.Debug)
                {
                    Debug.WriteLine(string.Format("获取页面：{0} 用时：{1}秒", url, (DateTime.Now - now).TotalSeconds));
                }
            }
        }

        /// <summary>
        /// Posts PostData as a raw form-urlencoded body with cookies taken from Cookie. Errors
        /// follow the same return convention as GET_HTTP, but this method sets no timeout or user
        /// agent. A null Cookie throws inside the lambda and ends in the catch result.
        /// </summary>
        public static string POST_HTTP(string url, string PostData, string Cookie,bool retError)
        {
            try
            {
                #region 内置方法

                // The request is built in a local lambda that takes objects and casts them back to
                // string. It is invoked once, below, and any exception it throws reaches the outer
                // catch.
                Func<object, object, object, string> POST = (link, cookies, body) =>
                {

                    #region 初始化
                    //初始化RestSharp的RestClien对象

                    RestClient rClient = new RestClient((string)link);

                    //初始化RestSharp的RestRequest对象
                    RestRequest rRequest = new RestRequest(Method.POST);


                    #endregion

                    #region 添加HTTP协议头

                    rRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                    rRequest.AddHeader("Origin", "https://passport.bilibili.com");

                    #endregion

                    // Unlike GET_HTTP there is no "expires" filter, so every piece with an '='
                    // becomes a cookie. An empty Cookie yields one empty piece, which throws on
                    // a[1] and is skipped.
                    string[] cks = ((string)cookies).Split(';');
                    #region 添加Cookie
                    foreach(string item in cks)
                    {
                        try
                        {
                            string[] a = item.Split(new[] { '=' }, 2);
                            rRequest.AddCookie(a[0].Trim(), a[1].Trim());
                        }
                        catch
                        {

                        }
                    }

                    #endregion


                    #region 添加POST数据

                    // The body is sent exactly as given, with nothing encoded here, so the caller
                    // must pass an already encoded string such as "a=1&b=2".
                    rRequest.AddParameter("application/x-www-form-urlencoded", body, ParameterType.RequestBody);

                    #endregion

                    IRestResponse rResponse = rClient.Execute(rRequest);
                    return rResponse.Content;
                };

                #endregion

                return POST(url, Cookie, PostData);
            }
            catch (Exception error)
            {
                var mess = error.ToString();
                if (retError)
                {
                    return "HTTP Over Time" + mess;
                }
                return string.Empty;
            }
        }

        #endregion

        #region 文本

        /// <summary>
        /// Returns the text from the first occurrence of tou through the first wei after it. An
        /// empty tou or wei is replaced by a sentinel that is also wrapped around the data, so an
        /// empty start means "from the beginning" and an empty end means "to the end". When pd is
        /// true the markers are kept. weiyi moves the cut point by that many characters, and a
        /// negative value shortens the result.
        /// </summary>
        public static string GetString(string shuju, string tou, string wei, bool pd, int weiyi = 0)
        {
            try
            {
                string Res;
                if (tou == string.Empty)
                {
                    tou = "<!DOCTYPE";
                }
                if (wei == string.Empty)
                {
                    wei = "</div>";
                }
                //shuju将要截取的数据。
                //tou要截取文本的开始部分。类似<\div>
                //wei要截取文本的结束部分
                shuju = "<!DOCTYPE" + shuju + "</div>";
                // Example: shuju "a[b]c", tou "[", wei "]". The wrapped text is
                // "<!DOCTYPEa[b]c</div>", x is "[b]c</div>" and Res is "[b]". With pd false the
                // result is "b". If tou or wei is missing, IndexOf returns -1, Substring throws
                // and the method returns "".
                var x = shuju.Substring(shuju.IndexOf(tou, StringComparison.Ordinal), shuju.Length - shuju.IndexOf(tou, StringComparison.Ordinal));
                Res = x.Substring(0, x.IndexOf(wei, StringComparison.Ordinal) + weiyi + wei.Length);
                if (!pd)
                {
                    // The longer marker is removed first, so a shorter marker that occurs inside
                    // it cannot split it. Replace removes every occurrence inside Res, not only
                    // those at the ends, and Trim then strips surrounding whitespace.
                    if (tou.Length >= wei.Length)
                    {
                        Res = Res.Replace(tou, "").Replace(wei, "").Trim();
                    }
                    else
                    {
                        Res = Res.Replace(wei, "").Replace(tou, "").Trim();
                    }
                }

                // This removes the sentinels added around the data. It also removes any genuine
                // "</div>" or "<!DOCTYPE" text inside the result.
                return Res.Replace("</div>","").Replace("<!DOCTYPE","");
            }
            catch { return ""; }

        }

        /// <summary>
        /// Works like GetString, but starts at the last occurrence of tou and then ends at the
        /// first wei after it. For "x[1]y[2]z" with "[" and "]", the result is "2". weiyi has no
        /// default here.
        /// </summary>
        public static string GetLastString(string data, string tou, string wei,bool pd,int weiyi)
        {
                try
                {
                    if (tou == string.Empty) { tou = "<!DOCTYPE"; }
                    if (wei == string.Empty) { wei = "</div>"; }
                    string Res;

                    data = "<!DOCTYPE" + data + "</div>";
                    var a = data.Substring(data.LastIndexOf(tou, StringComparison.Ordinal), data.Length - data.LastIndexOf(tou, StringComparison.Ordinal));
                    Res = a.Substring(0, a.IndexOf(wei, StringComparison.Ordinal) + weiyi + wei.Length);

                    if (!pd)
                    {
                        if (tou.Length >= wei.Length)
                        {
                            Res = Res.Replace(tou, "").Replace(wei, "").Trim();
                        }
                        else
                        {
                            Res = Res.Replace(wei, "").Replace(tou, "").Trim();
                        }

                    }
                    return Res.Replace("</div>", "").Replace("<!DOCTYPE", "");
                }
                catch { return ""; }

        }
        #endregion

        #region B站专用
        /// <summary>
        /// Returns whole Unix seconds for a local time. The epoch is converted to local time; a
        /// Kind-unspecified value such as 1970-01-01 is taken as UTC. Subtracting the two local
        /// times removes the zone offset. Example: in UTC+8 the origin is 1970-01-01 08:00, so a
        /// local time of 08:01:00 gives 60. The cast to int drops any fraction.
        /// </summary>
        public static int ConvertDateTimeInt(DateTime time)
        {

            var orginTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            var timeSpan = time - orginTime;
            return (int)timeSpan.TotalSeconds;
        }

        /// <summary>
        /// This is the inverse of ConvertDateTimeInt. Appending seven zeros multiplies the seconds
        /// by 10^7, which converts them to 100-ns ticks: "60" becomes 600000000 ticks, or 60 s.
        /// Non-numeric input makes long.Parse throw, and nothing here catches it.
        /// </summary>
        public static DateTime GetTime(string timeStamp)
        {
            var time = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            var Ticks = long.Parse(timeStamp + "0000000");
            var timeSpan = new TimeSpan(Ticks);
            return time.Add(timeSpan);
        }
        #endregion

        #region 获得版本号

        public static int GetVer(string FilePath)
        {

            try
            {
                // The major and minor parts are concatenated as digits, not added. Version 1.12
                // becomes "112", so the method returns 112, and 2.3 returns 23.
                var str = $"{FileVersionInfo.GetVersionInfo(FilePath).FileMajorPart}{FileVersionInfo.GetVersionInfo(FilePath).FileMinorPart}";
                return Convert.ToInt32(str);
            }
            catch
            {
                // Any failure, such as a missing file or no version resource, gives int.MaxValue.
                return int.MaxValue;
            }
        }

        #endregion

        #region MD5

        /// <summary>
        /// Returns the file's MD5 as 32 lowercase hex characters. FileShare.ReadWrite lets it read
        /// a file another process still has open for writing. When retError is true, the filter
        /// lets the exception propagate; otherwise the method returns "".
        /// </summary>
        public static string GetMD5HashFromFile(string fileName, bool retError = false)
        {
            try
            {
                FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch when (!retError)
            {
                return string.Empty;
            }
        }



        public static string GetMd5(string str, bool code)
        {
            // Both forms are uppercase. With code set, the method returns the 16 characters
            // starting at index 8, the middle half of the 32-character digest.
            return code ? GetMd5Hex(str).ToUpper().Substring(8, 16) : GetMd5Hex(str).ToUpper();
        }

        private static string GetMd5Hex(string cnt)
        {
            // The string is hashed as UTF-8 bytes, and each byte is appended as two lowercase hex
            // digits.
            byte[] bytes = Encoding.GetEncoding("utf-8").GetBytes(cnt);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(bytes);
            return hash.Aggregate(string.Empty, (current, item) => current + item.ToString("x2"));
        }
        #endregion

        #region 杀死进程
        /// <summary>
        /// Kills every process whose name contains Name, ignoring case, so "note" matches any
        /// process name containing it. An empty Name matches all names. Per-process errors such as
        /// denied access or an already-exited process are ignored.
        /// </summary>
        public static void KillProcess(string Name)
        {
            var processes = Process.GetProcesses();
            for (int i = 0; i < processes.Length; i++)
            {
                var process = processes[i];
                try
                {
                    if (process.ProcessName.ToLower().Contains(Name.ToLower()))
                    {

                        process.Kill();

                    }
                }
                catch { }
            }
        }
        #endregion

        #region 设置日志

        /// <summary>
        /// Appends one timestamped line to Log\{Av}_{Type}_{P}.log under the startup folder; for Av
        /// 123, Type 1 and P 2 the file is "123_1_2.log". On any error it sleeps one second and
        /// retries. It stops only on success or once PublicVar.IsExit is set, so a locked file
        /// blocks the calling thread.
        /// </summary>
        public static void SetLog(int Av, double P, int Type, string Data)
        {
            while (!PublicVar.IsExit)
            {
                try
                {

                    string LOGDIR = System.Windows.Forms.Application.StartupPath + "\\Log";

                    string TEXT;

                    if (!Directory.Exists(LOGDIR)){
                    Directory.CreateDirectory(LOGDIR);
                    }
                    string LOGFILE = LOGDIR + string.Format("\\{0}_{1}_{2}.log", Av, Type, P);
                    // Argument {1} is the time and {2} the data, and {0} puts the newline at the
                    // end of the line.
                    TEXT = string.Format("{1}: {2}{0}", Environment.NewLine, DateTime.Now, Data);

                    File.AppendAllText(LOGFILE, TEXT);

                    break;

                }
                catch
                {
                    Thread.Sleep(1000);
                }
            }
        }
        #endregion

        #region 下载文件

        /// <summary>
        /// Downloads into filePath plus ".td" and resumes from that file's current length. When the
        /// download completes, the temp file is copied over filePath and deleted. There are up to
        /// maxError + 1 attempts, with errorSleepTime ms between them. With maxError 2, attempts
        /// run at error 0, 1 and 2, and the third failure rethrows.
        /// </summary>
        public static void DownFile(string url, string filePath, int maxError = 0, int errorSleepTime = 0)
        {
            int error = 0;
            CheckDownloadDir(filePath);
            var tempPath = filePath + ".td";
            while (error <= maxError)
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "GET";
                    request.Headers.Set("Accept-Language", PublicConfig.Accept_Language);
                    request.UserAgent = PublicConfig.HTTP_UserAgent;
                    request.Referer = url;
                    request.CookieContainer = new CookieContainer();
                    request.ReadWriteTimeout = 120 * 1000;
                    if (File.Exists(tempPath))
                    {
                        // This asks the server for the bytes from the temp file's length onward. A
                        // server that ignores the range answers with the whole file, and the
                        // Create branch below then starts the temp file over.
                        request.AddRange(new FileInfo(tempPath).Length);
                    }
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        FileStream fs = null;
                        // Only a partial answer continues the temp file; a whole file replaces it.
                        if (File.Exists(tempPath) && response.StatusCode == HttpStatusCode.PartialContent)
                        {
                            fs = new FileStream(tempPath, FileMode.Append);
                        }
                        else
                        {
                            fs = new FileStream(tempPath, FileMode.Create);
                        }
                        Stream stream = response.GetResponseStream();
                        int readCount;
                        // The response is copied in chunks of 10 KB.
                        int bufferSize = 1024 * 10;
                        var buffer = new byte[bufferSize];
                        try
                        {
                            if (stream != null)
                            {
                                while ((readCount = stream.Read(buffer, 0, bufferSize)) > 0)
                                {
                                    fs.Write(buffer, 0, readCount);

                                }
                            }
                        }
                        finally
                        {
                            // A failed read must not leave the temp file open for the next try.
                            fs.Close();
                        }
                        if (stream != null)
                        {
                            stream.Close();
                        }
                        response.Close();
                        request.Abort();
                    }
                    // File.Copy with overwrite set replaces an existing target; the temp file is
                    // deleted only after the copy succeeds.
                    File.Copy(tempPath, filePath, true);
                    File.Delete(tempPath);
                    return;
                }
                catch (Exception)
                {
                    error++;
                    // After the last try the caller learns of the failure instead of a missing file.
                    if (error > maxError)
                    {
                        throw;
                    }
                    Thread.Sleep(errorSleepTime);
                }
            }
        }
        #endregion

        #region 转换

        public static string ToGB2312(string str)
        {

            // Replaces numeric character references of one to five digits, such as "&#20013;",
            // with the UTF-16 character of that code.
            MatchCollection matches = Regex.Matches(str, @"&#(\d{1,5});", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            byte[] tmp = new byte[2];
            foreach (Match match in matches)
            {
                // The code is split into bytes in little-endian order, as Encoding.Unicode
                // expects. 20013 is 0x4E2D, which gives tmp {0x2D, 0x4E} and so U+4E2D. Codes
                // above 65535 keep only their low 16 bits.
                tmp[1] = (byte)(int.Parse(match.Groups[1].Value) >> 8);
                tmp[0] = (byte)int.Parse(match.Groups[1].Value);

                // Replace swaps every identical reference at once, so later matches of the same
                // text find nothing left to replace.
                str = str.Replace(match.ToString(), Encoding.Unicode.GetString(tmp));
            }

            // "&nbsp;" is deleted outright, not turned into a space.
            str = str.Replace("&nbsp;", string.Empty);

            return str;

        }

        /// <summary>
        /// With redirects disabled, returns the Location header of the first response. It returns
        /// "" when there is no header or when the request throws, as an error status does.
        /// </summary>
        public static string Get302Url(string Url)
        {
            try
            {
                var Request = (HttpWebRequest)WebRequest.Create(Url);
                Request.Referer = Url;
                Request.AllowAutoRedirect = false;
                using (var Response = Request.GetResponse())
                {
                    var TURL = Response.Headers["Location"];
                    return TURL ?? string.Empty;
                }
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        #region 加密

        /// <summary>
        /// The 16-byte MD5 digest is used as a 128-bit (two-key) TripleDES key by Encrypt and
        /// Decrypt.
        /// </summary>
        public static byte[] MakeMD5(byte[] original)
        {
            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();

            return hashmd5.ComputeHash(original);
        }

        /// <summary>
        /// Encrypts with TripleDES in ECB mode under the MD5 of key, using the provider's default
        /// PKCS7 padding. Output is rounded up to whole 8-byte blocks: 5 bytes become 8 and 8 bytes
        /// become 16.
        /// </summary>
        public static byte[] Encrypt(byte[] original, byte[] key)
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider
            {
                Key = MakeMD5(key),
                Mode = CipherMode.ECB
            };

            return des.CreateEncryptor().TransformFinalBlock(original, 0, original.Length);
        }

        /// <summary>
        /// The key bytes must match those used by Encrypt. A wrong key normally fails the padding
        /// check and throws a CryptographicException.
        /// </summary>
        public static byte[] Decrypt(byte[] encrypted, byte[] key)
        {

            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider
            {
                Key = MakeMD5(key),
                Mode = CipherMode.ECB
            };

            return des.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);

        }

        #region byte[],string

        public static byte[] Encrypt(byte[] original)
        {
            // This overload uses the built-in default key, converted through Encoding.Default, the
            // system ANSI code page.
            var y = Encoding.Default.GetBytes("key");
            return Encrypt(original, y);
        }

        public static byte[] Decrypt(byte[] encrypted)
        {

            var y = Encoding.Default.GetBytes("key");

            return Decrypt(encrypted, y);


        }
        #endregion
        #region string
        public static string Encrypt(string original)
        {
            try
            {
                // On failure the method returns the exception text instead of throwing, so callers
                // cannot tell an error from cipher text by type alone.
                byte[] e = Encrypt(Encoding.Default.GetBytes(original), Encoding.Default.GetBytes("key"));

                return Convert.ToBase64String(e);
            }
            catch (Exception error)
            {
                return error.ToString();
            }
        }

        /// <summary>
        /// This overload and the next two forward to the three-argument Decrypt, filling in the
        /// default key and/or Encoding.Default.
        /// </summary>
        public static string Decrypt(string original)
        {

            return Decrypt(original, "key", Encoding.Default);

        }
        public static string Decrypt(string original, string key)
        {

            return Decrypt(original, key, Encoding.Default);

        }
        public static string Decrypt(string original, Encoding encoding)
        {
            return Decrypt(original, "key", encoding);

        }
        public static string Encrypt(string original, string key)
        {
            try
            {
                byte[] d = Encrypt(Encoding.Default.GetBytes(original), Encoding.Default.GetBytes(key));

                return Convert.ToBase64String(d);
            }
            catch (Exception error)
            {
                return error.ToString();
            }
        }
        /// <summary>
        /// Key bytes always come from Encoding.Default, while the plaintext is decoded with
        /// encoding. Text from Encrypt, which encodes with Default, comes back intact only when
        /// encoding matches Default. Bad Base64 or a wrong key returns "".
        /// </summary>
        public static string Decrypt(string encrypted, string key, Encoding encoding)
        {
            try
            {
                byte[] d = Convert.FromBase64String(encrypted);

                byte[] r = Decrypt(d, Encoding.Default.GetBytes(key));

                return encoding.GetString(r);

            }
            catch { return ""; }
        }
        #endregion
        #endregion

        #region 格式化

        /// <summary>
        /// Divides by 1024 until the value is below 1024 or the unit reaches G, then prints two
        /// decimals. 1536 gives "1.50K", and 5 TB stays in G as "5120.00G".
        /// </summary>
        public static string FormatSize(double len)
        {

            string[] UNITS = { "B", "K", "M", "G" };

            int i = 0;

            while (len >= 1024)
            {
                if ((i + 1) >= UNITS.Length)
                    break;
                len /= 1024;
                i++;
            }

            return string.Format("{0:f2}{1}", len, UNITS[i]);
        }

        public static string FormatFileName(string Name)
        {
            // The name is HTML-decoded before and after the removals, so a double-encoded
            // "&amp;lt;" ends up as "<".
            Name = HttpUtility.HtmlDecode(Name);

            var InvalidfileName = new[] { @"\", @"video", @"kankanwu", @"bilibilijj", @"bilibili", "\"", @"bili", @"wwwbilibili", @"bilibiliqqcom$", @"://.flv", @"://.mp4", @"b哩b哩", @"乐视", @"腾讯", @"优酷" };

            // Each listed substring is removed everywhere with plain string Replace, in list
            // order; "$" and "://" are literal text, not patterns. "myvideos" becomes "mys".
            Name = InvalidfileName.Aggregate(Name, (current, item) => current.Replace(item, ""));

            Name = HttpUtility.HtmlDecode(Name);

            return Name;
        }

        /// <summary>
        /// Builds dir + separator + GetFileName(P, Name, PName) + Av + P + Extension, using
        /// PublicConfig.DownloadDir when dirPath is empty. For "D:\dl", P 2, "Show", "Intro", Av
        /// 100 and ".mp4", the result is "D:\dl\Show-Intro1002.mp4".
        /// </summary>
        public static string GetFilePath(double P, string Name, string PName, int Av, string Extension, string dirPath = "")
        {
            // A part name like "P3 ..." is cleared. Then GetFileName sees an empty pName, and
            // "Show" becomes "2PShow", giving "D:\dl\2PShow1002.mp4".
            if (Regex.IsMatch(PName, @"^(P[0-9]+).*"))
            {
                PName = "";
            }
            if (Name != null && Name.Length > 50)
            {
                Name = Name.Substring(0, 50);
            }
            // When the folder path already contains the title, the title is dropped so it does not
            // appear twice.
            if (dirPath != null && dirPath.Contains(Name))
            {
                Name = "";
            }
            Name = FormatFileName(Name);

            if (PName.Length > 40)
            {
                PName = PName.Substring(0, 40);
            }
            return String.Format("{0}{5}{1}{2}{3}{4}", string.IsNullOrEmpty(dirPath) ? PublicConfig.DownloadDir : dirPath, GetFileName(P, Name, PName), Av, P, Extension, Path.DirectorySeparatorChar);

        }
        #endregion

        #region B站专用-获得文件大小
        /// <summary>
        /// Cached lengths are keyed by the URL's local path, so URLs differing only in query string
        /// share one entry. Only successful lookups are stored.
        /// </summary>
        private static readonly Dictionary<string, long> _dicFileLengths = new Dictionary<string, long>();

        /// <summary>
        /// Returns the Content-Length from a GET response without reading the body. Any error gives
        /// 0. A response without that header has ContentLength -1, which is cached and returned.
        /// </summary>
        public static long GetFileLength(string Url)
        {
            try
            {
                var unit = new Uri(Url);

                long length;
                if (_dicFileLengths.ContainsKey(unit.LocalPath))
                {
                    length = _dicFileLengths[unit.LocalPath];
                    return length;
                }
                var request = (HttpWebRequest)WebRequest.Create(Url);
                request.Referer = "https://space.bilibili.com/?jumpfrom=article";
                request.Headers.Add("Accept-Language", PublicConfig.Accept_Language);
                request.UserAgent = PublicConfig.HTTP_UserAgent;
                request.Timeout = 5000;
                request.ReadWriteTimeout = 5000;

                var response = request.GetResponse();
                length = response.ContentLength;
                // Aborting the request drops the connection instead of downloading the body.
                request.Abort();
                response.Close();
                _dicFileLengths.Add(unit.LocalPath, length);
                return length;
            }
            catch
            {
                return 0;
            }

        }
        #endregion


        #region 注册协议

        /// <summary>
        /// Registers a custom URL scheme under HKEY_CLASSES_ROOT. It sets an empty "URL Protocol"
        /// value and a shell\open\command of the quoted executable path followed by "%1", so the
        /// shell starts this program with the whole link as its first argument. Any registry error
        /// returns false.
        /// </summary>
        public static bool RegProtocol()
        {
            try
            {

                var root = Registry.ClassesRoot.CreateSubKey("bilivip");
                var key = root?.CreateSubKey("shell");
                key = key?.CreateSubKey("open");
                key = key?.CreateSubKey("command");
                root.SetValue("URL Protocol", "");
                var path = System.Windows.Forms.Application.ExecutablePath;

                key?.SetValue("", String.Format("\"{0}\" \"%1\"", path));

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region 检查FFmpeg完整性
        public static bool FfmpegIsReady()
        {

            // GetMD5HashFromFile returns "" when it cannot read the file, which the comparison
            // below rejects. Both sides are uppercased so hex case does not matter.
            string md5 = GetMD5HashFromFile(PublicConfig.FFMPEGFilePath).ToUpper();
            if (!File.Exists(PublicConfig.FFMPEGFilePath))
            {

                return false;
            }
            else
            {
                return md5 != string.Empty && md5 == PublicConfig.FFMPEGFileMD5.ToUpper();
            }
        }
        #endregion

        #region 获得文件夹大小


        public static long GetDirLength(string dirPath)
        {

            return GetFileSize.GetDirectorySpace(dirPath);

        }

        /// <summary>
        /// Uses 1024-based thresholds and prints two decimals, except for bytes. 1572864 gives
        /// "1.50MB" and 1023 gives "1023B". A negative size throws.
        /// </summary>
        public static string FormatFileSize(long fileSize)
        {
            if (fileSize < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(fileSize));
            }
            else if (fileSize >= 1024 * 1024 * 1024)
            {
                return $"{fileSize / (1024.0 * 1024 * 1024):0.00}GB";
            }
            else if (fileSize >= 1024 * 1024)
            {
                return $"{fileSize / (1024.0 * 1024):0.00}MB";
            }
            else if (fileSize >= 1024)
            {
                return $"{fileSize / 1024.0:0.00}KB";
            }
            else
            {
                return $"{fileSize:0}B";
            }
        }
        #endregion

        #region 随机

        public static int Get_Rand_Int(int startInt, int endInt)
        {
            // Each call seeds a new Random from a fresh Guid's hash, so calls made in quick
            // succession do not share a seed. endInt is exclusive, and startInt greater than
            // endInt throws.
            Random rnd = new Random(Guid.NewGuid().GetHashCode());
            return rnd.Next(startInt, endInt);//得到随机数 
        }
        #endregion

        #region 处理文件名称函数


        /// <summary>
        /// If Name lacks PName, returns "Name-PName". If Name contains it and already starts with,
        /// say, "3P", Name is returned as is; otherwise the "3P" prefix is added, so "Song"/"Song"
        /// with P 3 gives "3PSong". Unlike the other overload, nothing is passed through
        /// FormatFileName.
        /// </summary>
        public static string GetFileName(BiliPInfo Info)
        {
            if (!Info.Name.Contains(Info.PName))
            {
                return (Info.Name + "-" + Info.PName);
            }
            else if( Info.Name.StartsWith(Info.P.ToString() + "P"))
            {
                return Info.Name;
            }
            else
            {
               return string.Format("{0}P{1}", Info.P, Info.Name);
            }
        }


        /// <summary>
        /// Makes the same choice as the overload above but cleans each piece with FormatFileName.
        /// An empty name returns the cleaned pName alone. p.ToString() follows the current culture,
        /// so 2.5 may print as "2,5".
        /// </summary>
        public static string GetFileName(double p, string name, string pName)
        {
            if (name.Contains(pName))
            {
                if (name.StartsWith(p.ToString() + "P"))
                {
                    return FormatFileName(name);
                }
                else
                {
                    return string.Format("{0}P{1}", p, FormatFileName(name));
                }
            }
            return name == "" ? (FormatFileName(pName) ?? "") : (FormatFileName(name) + "-" + FormatFileName(pName));
        }


        #endregion

        #region 获得合成文件夹
        public static string GetTempFilePath(BiliPInfo Pinfo)
        {
            // Example: TempDir "C:\t", Av 1, P 2, Cid 3 and Type X give "C:\t\AV1.P2.3.x"; the
            // enum name is lowercased.
            return string.Format(@"{0}\AV{1}.P{2}.{3}.{4}", PublicConfig.TempDir, Pinfo.Av, Pinfo.P, Pinfo.Cid, Pinfo.Type.ToString().ToLower());
        }
        #endregion

        #region 获得地区

        /// <summary>
        /// Keywords are tested in order, and the first one found picks a fixed word that is
        /// converted to pinyin; no match gives "". A name containing two keywords maps by the
        /// earlier test.
        /// </summary>
        public static string GetProvinces(string name)
        {
            string Res;
            if (name.Contains("台湾"))
            {
                Res = PinYinConverter.Get("台湾");
            }
            else if (name.Contains("港"))
            {
                Res = PinYinConverter.Get("香港");
            }
            else if (name.Contains("海外"))
            {
                Res = PinYinConverter.Get("海外");
            }
            else if (name.Contains("电影"))
            {
                Res = PinYinConverter.Get("电视");
            }
            else
            {
                Res = string.Empty;
            }
            return Res;
        }


        #endregion

        #region 壁纸


        public static ImageBrush ImageFileToImageBrush(string filePath, Stretch Stretch = Stretch.UniformToFill)
        {
            FileStream fs = new FileStream(filePath, FileMode.Open);
            try
            {
                var cachedBitmap = new BitmapImage();
                cachedBitmap.BeginInit();
                // With OnLoad, EndInit reads the whole image, which is what allows the finally
                // block to close the stream. Freeze then makes the bitmap usable from other
                // threads.
                cachedBitmap.CacheOption = BitmapCacheOption.OnLoad;
                cachedBitmap.StreamSource = fs;
                cachedBitmap.EndInit();
                cachedBitmap.Freeze();

                ImageBrush ib = new ImageBrush();
                ib.ImageSource = cachedBitmap;
                ib.Stretch = Stretch;
                return ib;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }
        #endregion

        #region 解决"用来查找字典值的 key 字典中不存在"异常

        public static object GetDicValue(Dictionary<string, object> dic, string key)
        {
            // A missing key gives string.Empty, typed as object, never null. A null key still
            // throws from ContainsKey.
            return dic.ContainsKey(key) ? dic[key] : string.Empty;
        }
        #endregion

        #region 进制转换

        /// <summary>
        /// Frees the GDI bitmap handles created by GetHbitmap, which the garbage collector does not
        /// reclaim.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Any failure returns null. The source Bitmap is not disposed here; it stays with the
        /// caller.
        /// </summary>
        public static ImageSource ChangeBitmapToImageSource(Bitmap bitmap)
        {
            try
            {
                var hBitmap = bitmap.GetHbitmap();
                var wpfBitmap = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
                // The WPF image holds its own copy, so the GDI handle is released.
                DeleteObject(hBitmap);
                return wpfBitmap;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 高内存占用！
        /// </summary>
        public static ImageSource ChangeBitmapToImageSource(string filePath, bool delFile = true)
        {
            // The file is decoded through GDI+, copied into a WPF bitmap, and the GDI+ bitmap is
            // disposed, releasing its lock on the file before the optional delete; a failed delete
            // is ignored. Unlike the overload above, errors here propagate.
            var bitmap = System.Drawing.Image.FromFile(filePath) as System.Drawing.Bitmap;

            var hBitmap = bitmap.GetHbitmap();
            var wpfBitmap = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hBitmap);
            bitmap.Dispose();
            if (delFile)
            {
                try
                {
                    File.Delete(filePath);
                }
                catch { }
            }
            return wpfBitmap;
        }
        #endregion

        #region Win XP

        public static bool IsWinXPSystem()
        {
            // Returns true whatever the system.
            return true;
        }
        #endregion

        #region 格式化秒

        public static string FormatSecondToHHmmss(int second)
        {
            var res = string.Empty;
            // TimeSpan normalises the seconds, and days are never shown. 3725 gives "1时2分5秒", 65
            // gives "1分 5秒", and 90000 (one day and one hour) gives "1时0分0秒".
            var time = new TimeSpan(0, 0, second);

            if (time.Hours == 0 && time.Minutes == 0)
            {
                res = $"{time.Seconds}秒";
            }
            else if (time.Hours == 0 && time.Minutes > 0)
            {
                res = $"{time.Minutes}分 {time.Seconds}秒";
            }
            else if (time.Hours > 0)
            {
                res = $"{time.Hours}时{time.Minutes}分{time.Seconds}秒";
            }
            return res;
        }
        #endregion

        #region 获得链接图片

        /// <summary>
        /// Downloads an image with a fixed Referer and 15-second timeouts; any exception returns
        /// null. The MemoryStream is not disposed, because a GDI+ image built from a stream needs
        /// it open while the image is in use.
        /// </summary>
        public static Bitmap GetBytesImage(string Url, bool CutEllipse = false)
        {
            try
            {
                var Client = new RestClient(Url);
                Client.UserAgent = PublicConfig.HTTP_UserAgent;
                Client.ReadWriteTimeout = 15 * 1000;
                Client.Timeout = 15 * 1000;
                var Request = new RestRequest(Method.GET);
                Request.AddHeader("referer", "https://space.bilibili.com/?jumpfrom=article");
                var Response = Client.Execute(Request);
                var Buff = Response.RawBytes;
                if (Buff == null)
                {
                    return new Bitmap(0, 0);
                }
                var Ms = new MemoryStream(Buff);
                var SourceImage = Image.FromStream(Ms);
                // The source is painted through a texture brush into an inscribed ellipse with
                // anti-aliasing. The scale factors are 1, since both sizes match. The new bitmap
                // starts fully transparent, so the corners stay clear.
                if (CutEllipse)
                {
                    var Size = new System.Drawing.Size(SourceImage.Width, SourceImage.Height);
                    Rectangle rect = new Rectangle(0, 0, SourceImage.Width, SourceImage.Height);
                    var TitleBitmap = new Bitmap(Size.Width, Size.Height);
                    using (Graphics g = Graphics.FromImage(TitleBitmap))
                    {
                        using (TextureBrush tb = new TextureBrush(SourceImage, WrapMode.Clamp, rect))
                        {
                            tb.ScaleTransform((float)TitleBitmap.Width / rect.Width,
                                (float)TitleBitmap.Height / rect.Height);
                            g.SmoothingMode = SmoothingMode.AntiAlias;
                            g.FillEllipse(tb, new Rectangle(System.Drawing.Point.Empty, Size));
                        }
                    }
                    return TitleBitmap;
                }
                return new Bitmap(Ms);

            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Does the same as GetBytesImage but sends no Referer. It saves the image to TempDir plus
        /// PublicConfig.Random and returns that path, or null when there are no bytes. Exceptions
        /// are not caught here.
        /// </summary>
        public static string GetFileImage(string Url, bool CutEllipse = false)
        {
            var Client = new RestClient(Url);
            Client.UserAgent = PublicConfig.HTTP_UserAgent;
            Client.ReadWriteTimeout = 15 * 1000;
            Client.Timeout = 15 * 1000;
            var Path = PublicConfig.TempDir + System.IO.Path.DirectorySeparatorChar + PublicConfig.Random;
            // CheckDownloadDir creates only the parent of the path it is given, here TempDir.
            CheckDownloadDir(Path);
            var Request = new RestRequest(Method.GET);
            var Response = Client.Execute(Request);
            var Buff = Response.RawBytes;
            if (Buff == null)
            {
                return null;
            }

            var Ms = new MemoryStream(Buff);
            var SourceImage = Image.FromStream(Ms);
            if (CutEllipse)
            {
                var Size = new System.Drawing.Size(SourceImage.Width, SourceImage.Height);
                Rectangle rect = new Rectangle(0, 0, SourceImage.Width, SourceImage.Height);
                var TitleBitmap = new Bitmap(Size.Width, Size.Height);
                using (Graphics g = Graphics.FromImage(TitleBitmap))
                {
                    using (TextureBrush tb = new TextureBrush(SourceImage, WrapMode.Clamp, rect))
                    {
                        tb.ScaleTransform((float)TitleBitmap.Width / rect.Width,
                            (float)TitleBitmap.Height / rect.Height);
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.FillEllipse(tb, new Rectangle(System.Drawing.Point.Empty, Size));
                    }
                }
                TitleBitmap.Save(Path);
                return Path;
            }
            // Image.Save with only a path writes in the image's RawFormat, so the saved file keeps
            // the downloaded format.
            SourceImage.Save(Path);
            return Path;

        }
        #endregion

        #region 获得剩余空间

        /// <summary>
        /// Only the first character is used and uppercased with ":\" added, so "d:\games" matches
        /// drive "D:\". An unknown drive returns int.MaxValue. A drive that is not ready makes
        /// TotalSize throw, and nothing here catches it.
        /// </summary>
        public static long GetHardDiskSpace(string str_HardDiskName)
        {
            if (str_HardDiskName.Length > 1)
            {
                str_HardDiskName = str_HardDiskName.Substring(0, 1);
            }
            long totalSize = int.MaxValue;
            str_HardDiskName = str_HardDiskName.ToUpper() + ":\\";
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (System.IO.DriveInfo drive in drives)
            {
                if (drive.Name == str_HardDiskName)
                {
                    totalSize = drive.TotalSize;
                }
            }
            return totalSize;
        }

        /// <summary>
        /// Same lookup as GetHardDiskSpace, but returns TotalFreeSpace, which ignores per-user
        /// quotas.
        /// </summary>
        public static long GetHardDiskFreeSpace(string str_HardDiskName)
        {
            if (str_HardDiskName.Length > 1)
            {
                str_HardDiskName = str_HardDiskName.Substring(0, 1);
            }
            long freeSpace = int.MaxValue;
            str_HardDiskName = str_HardDiskName.ToUpper() + ":\\";
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (System.IO.DriveInfo drive in drives)
            {
                if (drive.Name == str_HardDiskName)
                {
                    freeSpace = drive.TotalFreeSpace;
                }
            }
            return freeSpace;
        }
        #endregion

        #region 判断保存目录是否合法

        /// <summary>
        /// Creates the parent folder of a file path. Given "C:\t\abc" it creates "C:\t", not "abc".
        /// Errors such as an invalid path are swallowed, so a later write fails instead.
        /// </summary>
        public static void CheckDownloadDir(string filePath)
        {
            try
            {
                FileInfo info = new FileInfo(filePath);
                if (!info.Directory.Exists)
                {
                    info.Directory.Create();
                }
            }
            catch { }
        }
        #endregion

        #region 获得IE版本号


        /// <summary>
        /// Writes a DWORD value named after this executable under the per-user
        /// FEATURE_BROWSER_EMULATION key, which sets the rendering mode of the browser control
        /// hosted in this process. If that key does not exist, nothing is written.
        /// </summary>
        public static void SetIEVer()
        {
            try
            {
                string subKey = Process.GetCurrentProcess().ProcessName + ".exe";
                RegistryKey localKey = Registry.CurrentUser;
                RegistryKey registryKey = localKey.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (registryKey == null)
                {
                    return;
                }
                try
                {
                    registryKey.SetValue(subKey, 0x270f);
                    localKey.Close();
                }
                catch (Exception exception)
                {
                    Console.Write(exception.Message);
                }
            }
            catch { }
        }
        #endregion

        #region Base64

        /// <summary>
        /// JPEG-encodes the bitmap and returns it as Base64. Any failure is rethrown as a plain
        /// Exception with a fixed message, and the original exception is not attached.
        /// </summary>
        public static string GetBase64FromImage(Bitmap bmp)
        {

            try
            {
                MemoryStream ms = new MemoryStream();
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                byte[] arr = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(arr, 0, (int)ms.Length);
                ms.Close();
                return Convert.ToBase64String(arr);
            }
            catch (Exception)
            {
                throw new Exception("GetBase64FromImage out of memory error.");
            }
        }
        #endregion

        #region 解压
        /// <summary>
        /// Runs the external tool at UnzipFilePath with the quoted archive, "-d" and the quoted
        /// target folder, so paths may contain spaces. It blocks until the tool exits and does not
        /// check the exit code; a failure to start is swallowed.
        /// </summary>
        public static void Unzip(string zipPath, string toPath)
        {

            try
            {
                Process process = new Process();
                process.StartInfo.FileName = PublicConfig.UnzipFilePath;
                process.StartInfo.Arguments = "\"" + zipPath + "\"" + " -d " + "\"" + toPath + "\"";
                process.Start();
                process.WaitForExit();
            }
            catch
            {

            }
        }
        #endregion

        #region 其他

        /// <summary>
        /// Double quotes are stripped from the path so a quoted path opens. The hash is returned as
        /// 40 uppercase hex characters, with the dashes from BitConverter.ToString removed. On
        /// error the message is written to the console and "" is returned.
        /// </summary>
        public static string GetSHA1Hash(string pathName)
        {
            string strResult = "";
            string strHashData = "";

            SHA1CryptoServiceProvider hashSHA1 = new SHA1CryptoServiceProvider();
            try
            {
                FileStream fsInput = new FileStream(
                    pathName.Replace("\"", ""), FileMode.Open,
                    FileAccess.Read, FileShare.ReadWrite);

                byte[] bytesHashValue = hashSHA1.ComputeHash(fsInput);
                strHashData = BitConverter.ToString(bytesHashValue);
                strHashData = strHashData.Replace("-", "");
                strResult = strHashData;

                fsInput.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return strResult;
        }


        #endregion
    }
}
