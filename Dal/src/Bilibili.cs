using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Common;
using Mode;

namespace Dal
{
    /// <summary>
    ///     所有的哔哩的内容在这里
    /// </summary>
    public static partial class Bilibili
    {
        /// <summary>
        /// Any response containing one of these keywords counts as a blocked reply, and
        /// GetVideoInfo then falls back to the cookie-based page request.
        /// </summary>
        private static readonly string[] BlockedKeywords =
        {
            GetResourceString(6200), GetResourceString(6218), GetResourceString(6242), GetResourceString(6262),
            GetResourceString(6280), GetResourceString(6298), GetResourceString(6326), GetResourceString(6344)
        };

        /// <summary>
        /// Maps an Av number to the episode cid found for it. GetAnimeCIDForAv only reads this
        /// map, so each lookup goes back to the network.
        /// </summary>
        private static Dictionary<int, int> AnimeCidCache = new Dictionary<int, int>();

        private static readonly string DurlPattern = GetResourceString(970);

        /// <summary>
        /// Every literal in this class (URL templates, regex patterns, JSON keys, keys and secrets)
        /// is looked up by numeric id. Two call sites that pass the same id share the same text.
        /// </summary>
        private static string GetResourceString(int id)
        {
            return (string)r52AZ4E1WZbmr1IE47.WuJjrDpeSTI4RPCdNa.D0ZaT7Tjlr(id);
        }

        /// <summary>
        /// Returns true on the first keyword found. An empty keyword list would never block
        /// anything.
        /// </summary>
        private static bool IsBlockedHost(string text)
        {
            foreach (var keyword in BlockedKeywords)
            {
                if (text.Contains(keyword))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///     从bilibili读取详细信息
        /// </summary>
        /// <param name="Av">视频Av号</param>
        /// <param name="Page">视频Page号</param>
        /// <returns></returns>
        public static BiliVideo GetVideoInfo(int Av, int Page = 1)
        {
            var isApp = true;
            var returnBv = new BiliVideo();
            // The query carries the current Unix time, so the signature below differs on every
            // call and a stored URL cannot be reused later.
            var query = string.Format(GetResourceString(142), Av, NewC.ConvertDateTimeInt(DateTime.Now), Page);
            // The signature is the lower-case MD5 of the query joined to a fixed suffix. The order
            // of the query parameters therefore matters.
            var url = string.Format(GetResourceString(334), query,
                NewC.GetMd5(query + GetResourceString(418), false).ToLower(), PublicConfig.HttpProt);
            var str = NewC.GET_HTTP(url, string.Empty, PublicConfig.Debug);
            if (PublicConfig.Debug)
            {
                // Debug dumps are best effort. A write failure in the temp folder must not stop
                // the lookup.
                try
                {
                    File.WriteAllText(Path.Combine(PublicConfig.TempDir, GetResourceString(486)), url);
                    File.WriteAllText(Path.Combine(PublicConfig.TempDir, GetResourceString(520)), str);
                }
                catch
                {
                }
            }
            // An empty reply and a reply with a blocked keyword are treated the same: both switch
            // to the page request.
            if (str == string.Empty || IsBlockedHost(str))
            {
                isApp = false;
                str = NewC.GET_HTTP(string.Format(GetResourceString(556), PublicConfig.HttpProt, Av), PublicConfig.BilibiliCookie, PublicConfig.Debug);
                if (PublicConfig.Debug)
                {
                    try
                    {
                        File.WriteAllText(Path.Combine(PublicConfig.TempDir, GetResourceString(628)), str);
                    }
                    catch
                    {
                    }
                }
            }
            // The page can point to another Av. That number replaces Av, and the page is fetched
            // again for it. A number that does not parse aborts the call with an exception.
            if (str.Contains(GetResourceString(662)))
            {
                var redirectAvText = NewC.GetString(str.ToLower(), GetResourceString(710), GetResourceString(752), false, 0);
                int redirectAv;
                if (!int.TryParse(redirectAvText, out redirectAv))
                {
                    throw new Exception(GetResourceString(760));
                }
                Av = redirectAv;
                str = NewC.GET_HTTP(string.Format(GetResourceString(556), PublicConfig.HttpProt, Av), PublicConfig.BilibiliCookie, false);
            }
            try
            {
                // If this parse throws on the page format (isApp false), the call returns the
                // empty BiliVideo instead of throwing.
                returnBv = Data.ParseData(str, Av, isApp);
            }
            catch
            {
                if (!isApp)
                {
                    return returnBv;
                }
                isApp = false;
                // The retry repeats the redirect handling above, because the page fetched here may
                // also point to another Av.
                str = NewC.GET_HTTP(string.Format(GetResourceString(556), PublicConfig.HttpProt, Av), PublicConfig.BilibiliCookie, false);
                if (str.Contains(GetResourceString(662)))
                {
                    var redirectAvText = NewC.GetString(str.ToLower(), GetResourceString(710), GetResourceString(752), false, 0);
                    int redirectAv;
                    if (!int.TryParse(redirectAvText, out redirectAv))
                    {
                        throw new Exception(GetResourceString(760));
                    }
                    Av = redirectAv;
                    str = NewC.GET_HTTP(string.Format(GetResourceString(556), PublicConfig.HttpProt, Av), PublicConfig.BilibiliCookie, false);
                }
                // A second parse failure is not caught here and reaches the caller.
                returnBv = Data.ParseData(str, Av, isApp);
            }
            return returnBv;
        }

        /// <summary>
        ///     获取数据
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private static MatchCollection GetDurl(string json, int QuType, out string[] Urls)
        {
            Urls = null;
            // Replies in the JSON form are turned into XML first, so the XML-style patterns below
            // can match both reply kinds.
            if (json.StartsWith(GetResourceString(782)))
            {
                json = JsonToDictionary.Json2Xml(json);
            }
            json = json.Replace(GetResourceString(788), GetResourceString(802));
            json = json.Replace(GetResourceString(816), GetResourceString(830));
            var m = Regex.Matches(json, GetResourceString(844), RegexOptions.IgnoreCase);
            // This second pattern is tried only when the first finds nothing and the marked
            // section holds the expected token. The same pattern is kept as DurlPattern for the
            // signed schemes.
            if (m.Count == 0 && NewC.GetString(json, GetResourceString(890), GetResourceString(926), false, 0).Contains(GetResourceString(964)))
            {
                m = Regex.Matches(json, GetResourceString(970), RegexOptions.IgnoreCase);
            }
            if (m.Count == 0)
            {
                var qualityMatches = Regex.Matches(json, GetResourceString(1142), RegexOptions.IgnoreCase);
                // Takes the matches from each quality block in turn and stops at the block for
                // QuType. If no block names QuType, m holds the last block's matches.
                foreach (Match match in qualityMatches)
                {
                    m = Regex.Matches(match.ToString(), GetResourceString(1192));
                    if (match.ToString().Contains(string.Format(GetResourceString(1204), QuType)))
                    {
                        break;
                    }
                }
            }
            if (m.Count == 0)
            {
                // The last resort looks only at the part after the last section marker.
                var lastPart = NewC.GetLastString(json, GetResourceString(1232), GetResourceString(1250), true, 0);
                m = Regex.Matches(lastPart, GetResourceString(1142), RegexOptions.IgnoreCase);
            }
            // The extra URL list is read only when there were matches and the section marker is
            // present. Otherwise Urls stays null.
            if (m.Count <= 0 || !json.Contains(GetResourceString(1232)))
            {
                return m;
            }
            var myMatches = Regex.Matches(json, GetResourceString(1270), RegexOptions.IgnoreCase);
            try
            {
                if (myMatches.Count > 0)
                {
                    var urlsJson = myMatches[0].ToString();
                    var m2 = Regex.Matches(urlsJson, GetResourceString(1320), RegexOptions.IgnoreCase);
                    Urls = new string[m2.Count];
                    int index = 0;
                    while (index < m2.Count)
                    {
                        // Each extracted URL has the same text replacement applied as the
                        // per-entry URLs in GetDownInfo.
                        Urls[index] = m2[index].Groups[1].ToString().Replace(GetResourceString(1360), GetResourceString(1374));
                        index++;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while building the URL list turns into one generic exception, and
                // the partial Urls array is not returned.
                throw new Exception(GetResourceString(1380));
            }
            return m;
        }

        /// <summary>
        ///     获取下载信息
        /// </summary>
        /// <param name="Av">视频AV号</param>
        /// <param name="Cid">视频cid</param>
        /// <returns></returns>
        public static BiliDownInfo GetDownInfo(int Av, object Cid, bool IsMp4 = true, int Qu = -1,
            string Provinces = "", bool needBigVip = false)
        {
            int cid = 0;
            if (Cid is int)
            {
                cid = Convert.ToInt32(Cid);
            }
            var m = Regex.Matches("", GetResourceString(1416));
            string[] urlArry = null;
            var downinfo = new BiliDownInfo
            {
                CID = cid,
                Durls = new List<DownInfoDurl>()
            };
            var src = "";
            string url;
            // The scheme that worked last for this cid decides the starting stage, so cids that
            // were solved before skip schemes that are known to fail. Stages 1 to 5 run in order.
            // Stage 6 means a scheme found matches.
            var parseType = GetParseTypeValue(cid);
            int stage;
            if (parseType == GetResourceString(1424))
            {
                stage = 2;
            }
            else if (parseType == GetResourceString(1442))
            {
                stage = 1;
            }
            else if (parseType == GetResourceString(1462))
            {
                stage = 3;
            }
            else if (parseType == GetResourceString(1476))
            {
                stage = 4;
            }
            else if (parseType == GetResourceString(1492))
            {
                stage = 5;
            }
            else
            {
                stage = 1;
            }

            // When Provinces is set, the direct request is skipped and only the helper service is
            // asked.
            if (stage == 1)
            {
                if (Cid.GetType() == typeof(int[]))
                {
                    foreach (var itemCid in (int[])Cid)
                    {
                        var itemInfo = GetDownInfo(Av, itemCid, IsMp4, Qu, Provinces, needBigVip);
                        foreach (var durl in itemInfo.Durls)
                        {
                            downinfo.Durls.Add(durl);
                        }
                    }
                    return downinfo;
                }
                url = GetDownUrl_Bvid(Av, cid, Qu, IsMp4);
                if (string.IsNullOrEmpty(Provinces))
                {
                    src = NewC.GET_HTTP(url, PublicConfig.BilibiliCookie, true);
                    m = GetDurl(src, Qu, out urlArry);
                }
                if (m.Count == 0 && PublicConfig.UseHelpClient && SocketClient.IsConnect)
                {
                    src = SocketClient.NeedHelp(url, needBigVip, Provinces);
                    m = GetDurl(src, Qu, out urlArry);
                }
                // Stage 1 always moves to stage 2, and stage 2 checks m to see whether the first
                // scheme found anything.
                stage = 2;
            }

            if (stage == 2)
            {
                stage = 3;
                // Each stage below tries its scheme only when nothing was found yet. If matches
                // already exist, it records the default value for the cid instead.
                if (m.Count == 0)
                {
                    url = GetDownUrl_BvidBackup(Av, cid, Qu, IsMp4);
                    if (string.IsNullOrEmpty(Provinces))
                    {
                        src = NewC.GET_HTTP(url, PublicConfig.BilibiliCookie, true);
                        // These two markers in the reply stop the whole chain with a localized
                        // message, and no later scheme is tried.
                        if (src.Contains(GetResourceString(1502)))
                        {
                            throw new Exception(Common.Language.GetMsg(GetResourceString(1516)));
                        }
                        if (src.Contains(GetResourceString(1554)))
                        {
                            throw new Exception(Common.Language.GetMsg(GetResourceString(1580)));
                        }
                        // This marker skips the rest of stage 2 and stage 3 and goes straight to
                        // the mobile scheme.
                        if (src.Contains(GetResourceString(1630)))
                        {
                            stage = 4;
                        }
                        else
                        {
                            m = GetDurl(src, Qu, out urlArry);
                        }
                    }
                    if (stage == 3)
                    {
                        if (m.Count == 0 && PublicConfig.UseHelpClient && SocketClient.IsConnect)
                        {
                            src = SocketClient.NeedHelp(url, needBigVip, Provinces);
                            m = GetDurl(src, Qu, out urlArry);
                        }
                        if (m.Count > 0)
                        {
                            // Stage 2 success is stored under the same value that makes a later
                            // call start at stage 2.
                            SetParseTypeValue(cid, GetResourceString(1424));
                            stage = 6;
                        }
                    }
                }
                else
                {
                    // The matches came from stage 1, yet the value stored here is the default one,
                    // the same value GetParseTypeValue returns for an unknown cid.
                    SetParseTypeValue(cid, GetResourceString(1646));
                }
            }

            if (stage == 3)
            {
                stage = 4;
                if (m.Count == 0)
                {
                    url = GetDownUrl_Signed(cid, Qu, IsMp4);
                    if (string.IsNullOrEmpty(Provinces))
                    {
                        src = NewC.GET_HTTP(url, "", true);
                        // The signed schemes read stream entries straight with DurlPattern and
                        // skip GetDurl, so urlArry keeps whatever an earlier stage set.
                        m = Regex.Matches(src, DurlPattern);
                    }
                    if (m.Count == 0 && PublicConfig.UseHelpClient && SocketClient.IsConnect)
                    {
                        src = SocketClient.NeedHelp(url, needBigVip, Provinces);
                        m = Regex.Matches(src, DurlPattern);
                    }
                    if (m.Count > 0)
                    {
                        SetParseTypeValue(cid, GetResourceString(1462));
                        stage = 6;
                    }
                }
                else
                {
                    SetParseTypeValue(cid, GetResourceString(1646));
                }
            }

            if (stage == 4)
            {
                stage = 5;
                if (m.Count == 0)
                {
                    url = GetDownUrl_Mobile(Av, cid, Qu, IsMp4);
                    if (string.IsNullOrEmpty(Provinces))
                    {
                        src = NewC.GET_HTTP(url, PublicConfig.BilibiliCookie, true);
                        m = GetDurl(src, Qu, out urlArry);
                    }
                    if (m.Count == 0 && PublicConfig.UseHelpClient && SocketClient.IsConnect)
                    {
                        src = SocketClient.NeedHelp(url, needBigVip, Provinces);
                        m = GetDurl(src, Qu, out urlArry);
                    }
                    if (m.Count > 0)
                    {
                        SetParseTypeValue(cid, GetResourceString(1476));
                        // Only the mobile scheme marks the result as mobile.
                        downinfo.IsMobile = true;
                        stage = 6;
                    }
                }
                else
                {
                    SetParseTypeValue(cid, GetResourceString(1646));
                }
            }

            // This last scheme always sends a direct request, even when Provinces is set, and
            // never asks the helper service.
            if (stage == 5 && m.Count == 0)
            {
                url = GetDownUrl_SignedBackup(cid, Qu, IsMp4);
                src = NewC.GET_HTTP(url, PublicConfig.BilibiliCookie, true);
                m = Regex.Matches(src, DurlPattern);
                if (m.Count > 0)
                {
                    SetParseTypeValue(cid, GetResourceString(1492));
                }
            }

            // Is1080P is checked only in the last reply read, so it reflects whichever scheme ran
            // last.
            downinfo.Is1080P = src.Contains(GetResourceString(1664)) || src.Contains(GetResourceString(1684)) ||
                               src.Contains(GetResourceString(1732)) || src.Contains(GetResourceString(1804)) ||
                               src.Contains(GetResourceString(1854));
            // With no matches, Durls stays empty. The overload that takes BiliPInfo uses an empty
            // list as its signal to try the episode lookup.
            foreach (Match match in m)
            {
                var itemMatches = Regex.Matches(match.ToString(), GetResourceString(1884));
                if (itemMatches.Count == 0)
                {
                    itemMatches = Regex.Matches(match.ToString(), GetResourceString(1940));
                }
                var DurlsStrArray = new string[itemMatches.Count];
                var filteredUrls = new string[0];
                for (var i = 0; i < itemMatches.Count; i++)
                {
                    // Group 1 of each item match is the URL. It gets the same text replacement as
                    // in GetDurl.
                    DurlsStrArray[i] = itemMatches[i].Groups[1].Value.Trim().Replace(GetResourceString(1360), GetResourceString(1374));
                }
                // Every matching URL is dropped. For example, with [a, b, c] and a and b matching,
                // the result is [c].
                var urlList = new List<string>(DurlsStrArray);
                for (var i = 0; i < DurlsStrArray.Length; i++)
                {
                    if (Regex.Matches(DurlsStrArray[i], GetResourceString(1984)).Count != 0)
                    {
                        urlList.Remove(DurlsStrArray[i]);
                    }
                    filteredUrls = urlList.ToArray();
                }
                // A match with groups gives order, length and size. Otherwise the size comes from
                // a request for the first URL's length, and this throws when filteredUrls is
                // empty.
                var groups = match.Groups;
                downinfo.Durls.Add(new DownInfoDurl
                {
                    Order = groups.Count > 1 ? Convert.ToInt32(groups[1].Value) : 0,
                    Length = groups.Count > 1 ? Convert.ToInt64(groups[2].Value) : 0L,
                    Size = groups.Count > 1 ? Convert.ToInt64(groups[3].Value) : NewC.GetFileLength(filteredUrls[0]),
                    VideoAndAudio = urlArry != null,
                    Urls = filteredUrls
                });
            }
            // The separate URL list is added once, after the matches.
            if (urlArry != null && m.Count > 0)
            {
                downinfo.Durls.Add(new DownInfoDurl
                {
                    Order = 0,
                    Length = 0L,
                    Size = NewC.GetFileLength(urlArry[0]),
                    VideoAndAudio = true,
                    Urls = urlArry
                });
            }
            return downinfo;
        }

        /// <summary>
        /// Adds or replaces the value. The shared map is changed without a lock.
        /// </summary>
        private static void SetParseTypeValue(int cid, string value)
        {
            if (PublicVar.ParseType.ContainsKey(cid))
            {
                PublicVar.ParseType[cid] = value;
            }
            else
            {
                PublicVar.ParseType.Add(cid, value);
            }
        }

        private static string GetParseTypeValue(int cid)
        {
            // An unknown cid gets the default value, and GetDownInfo starts that cid at stage 1.
            return PublicVar.ParseType.ContainsKey(cid) ? PublicVar.ParseType[cid] : GetResourceString(1646);
        }

        /// <summary>
        /// Top-level entry. It tries the listed cids first, then the stored episode cid, then an
        /// episode cid looked up from the Av. When no account with 1080P is given, quality 112 is
        /// lowered to 80 first.
        /// </summary>
        public static BiliDownInfo GetDownInfo(BiliPInfo Pinfo, bool is1080P = false)
        {
            var downinfo = new BiliDownInfo();
            // This change is written back to the caller's Pinfo.
            if (Pinfo.Qu == 112 && !is1080P)
            {
                Pinfo.Qu = 80;
            }
            // A non-empty Cids array wins over a single Cid.
            if (Pinfo.Cids != null && Pinfo.Cids.Length != 0)
            {
                downinfo = GetDownInfo(Pinfo.Av, Pinfo.Cids, Pinfo.IsMp4, Pinfo.Qu, Pinfo.Provinces, is1080P);
            }
            else if (Pinfo.Cid > 0)
            {
                downinfo = GetDownInfo(Pinfo.Av, Pinfo.Cid, Pinfo.IsMp4, Pinfo.Qu, Pinfo.Provinces, is1080P);
            }
            if (downinfo.Durls != null && downinfo.Durls.Count != 0)
            {
                return downinfo;
            }
            // A stored AnimeCid is used as it is, and its empty result is returned without a new
            // lookup.
            if (Pinfo.AnimeCid > 0)
            {
                return GetDownInfo(Pinfo.Av, Pinfo.AnimeCid, Pinfo.IsMp4, Pinfo.Qu, Pinfo.Provinces, is1080P);
            }
            // The looked-up value is stored in Pinfo even when it is 0, so a later call goes
            // through this lookup again.
            Pinfo.AnimeCid = GetAnimeCIDForAv(Pinfo.Av);
            if (Pinfo.AnimeCid > 0)
            {
                downinfo = GetDownInfo(Pinfo.Av, Pinfo.AnimeCid, Pinfo.IsMp4, Pinfo.Qu, Pinfo.Provinces, is1080P);
            }
            return downinfo;
        }

        /// <summary>
        ///     获取收藏夹中的视频列表
        /// </summary>
        /// <param name="Mid">收藏夹用户id</param>
        public static Dictionary<string, Dictionary<string, string>> GetFolderList(int Mid = -1)
        {
            // A negative Mid means the logged-in user.
            if (Mid < 0)
            {
                Mid = PublicVar.UserInfo.Mid;
            }
            string url = String.Format(GetResourceString(2022), PublicConfig.HttpProt, Mid);
            string rJson = NewC.GET_HTTP(url, PublicConfig.BilibiliCookie, false);
            Dictionary<string, object> returnJson = JsonToDictionary.JsonToObject<Dictionary<string, object>>(rJson);
            Dictionary<string, Dictionary<string, string>> FolderInfo = new Dictionary<string, Dictionary<string, string>>();
            FolderInfo.Add(GetResourceString(2144), new Dictionary<string, string> { { GetResourceString(2156), Mid.ToString() } });
            // On a non-success code, only the Mid entry is returned.
            if (returnJson[GetResourceString(2166)].ToString() != GetResourceString(2178))
            {
                return FolderInfo;
            }
            ArrayList Folder = returnJson[GetResourceString(2184)] as ArrayList;
            int Count = Folder.Count;
            foreach (Dictionary<string, object> Item in Folder)
            {
                string ItemTit = Item[GetResourceString(2196)].ToString();
                string ItemMax = Item[GetResourceString(2206)].ToString();
                string ItemCount = Item[GetResourceString(2218)].ToString();
                string ItemFid = Item[GetResourceString(2240)].ToString();
                var itemInfo = new Dictionary<string, string>
                    {
                        { GetResourceString(2196), ItemTit },
                        { GetResourceString(2218), ItemCount },
                        { GetResourceString(2240), ItemFid },
                        { GetResourceString(2206), ItemMax }
                    };
                // The first folder gets key Count and the last gets "1", so the keys count down.
                FolderInfo.Add(Count.ToString(), itemInfo);
                Count--;
            }
            return FolderInfo;
        }

        /// <summary>
        ///     获取收藏夹中的视频
        /// </summary>
        /// <param name="FidArry"></param>
        /// <param name="InputCode"></param>
        public static Dictionary<string, Dictionary<string, string>> GetFolderVideo(
            Dictionary<string, Dictionary<string, string>> FidArry, string InputCode, bool filter = false)
        {
            // FidArry.Count includes the Mid entry, so the folders are numbered 1 to Count - 1.
            if (Convert.ToInt32(InputCode) >= FidArry.Count || Convert.ToInt32(InputCode) < 1)
            {
                return null;
            }
            string Fid = FidArry[InputCode][GetResourceString(2240)];
            // 30 items per page, rounded up. For example, 61 items gives 2 + 1 = 3 pages.
            int Page = Convert.ToInt32(FidArry[InputCode][GetResourceString(2218)]) / 30;
            if (Convert.ToInt32(FidArry[InputCode][GetResourceString(2218)]) % 30 > 0)
                Page += 1;
            int ItemIndex = 1;
            Dictionary<string, Dictionary<string, string>> VideoInfo = new Dictionary<string, Dictionary<string, string>>();
            // Pages are read from the last to the first, so the ItemIndex keys follow that order.
            while (Page > 0)
            {
                string FolderUrl = string.Format(GetResourceString(2262),
                    PublicConfig.HttpProt, FidArry[GetResourceString(2144)][GetResourceString(2156)], Fid, Page);
                string rjson = NewC.GET_HTTP(FolderUrl, PublicConfig.BilibiliCookie, false);
                Dictionary<string, object> returnJson = JsonToDictionary.JsonToObject<Dictionary<string, object>>(rjson);
                if (returnJson[GetResourceString(2166)].ToString() == GetResourceString(2178))
                {
                    Dictionary<string, object> data = returnJson[GetResourceString(2184)] as Dictionary<string, object>;
                    ArrayList videoArry = data[GetResourceString(2484)] as ArrayList;
                    foreach (Dictionary<string, object> items in videoArry)
                    {
                        string ItemFid = items[GetResourceString(2504)].ToString();
                        string ItemTitle = items[GetResourceString(2514)].ToString();
                        string ItemCover = items[GetResourceString(2530)].ToString();
                        string ItemState = items[GetResourceString(2544)].ToString();
                        Dictionary<string, object> upperInfo = items[GetResourceString(2558)] as Dictionary<string, object>;
                        var itemInfo = new Dictionary<string, string>
                            {
                                { GetResourceString(2504), ItemFid },
                                { GetResourceString(2514), ItemTitle },
                                { GetResourceString(2530), ItemCover },
                                { GetResourceString(2544), ItemState },
                                { GetResourceString(2572), upperInfo[GetResourceString(2572)].ToString() }
                            };
                        // With filter set, only items whose state is 0 are kept. ItemIndex still
                        // advances, so the kept keys can have gaps.
                        if (filter)
                        {
                            if (Convert.ToInt32(ItemState) == 0)
                            {
                                VideoInfo.Add(ItemIndex.ToString(), itemInfo);
                            }
                        }
                        else VideoInfo.Add(ItemIndex.ToString(), itemInfo);
                        ItemIndex += 1;
                    }
                }
                Page--;
            }
            return VideoInfo;
        }

        /// <summary>
        ///     获取关注的人的投稿
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> GetUpVideoList(int Mid = -1)
        {
            if (Mid < 0)
            {
                Mid = PublicVar.UserInfo.Mid;
            }
            int CID = 0;
            string Url = String.Format(GetResourceString(2582), PublicConfig.HttpProt, Mid);
            string rJson = NewC.GET_HTTP(Url, PublicConfig.BilibiliCookie, false);
            Dictionary<string, object> json = JsonToDictionary.JsonToObject<Dictionary<string, object>>(rJson);
            if (json[GetResourceString(2802)].ToString() == GetResourceString(2818))
            {
                Dictionary<string, object> data = json[GetResourceString(2184)] as Dictionary<string, object>;
                CID = Convert.ToInt32(data[GetResourceString(2830)]);
            }
            int ItemIndex = 1;
            Dictionary<string, Dictionary<string, string>> VideoInfo = new Dictionary<string, Dictionary<string, string>>();
            while (CID > 0)
            {
                string Url2 = string.Format(GetResourceString(2844), PublicConfig.HttpProt, Mid, CID);
                string vJsonStr = NewC.GET_HTTP(Url2, PublicConfig.BilibiliCookie, false);
                Dictionary<string, object> vjson = JsonToDictionary.JsonToObject<Dictionary<string, object>>(vJsonStr);
                if (vjson[GetResourceString(2802)].ToString() == GetResourceString(2818))
                {
                    Dictionary<string, object> vdata = vjson[GetResourceString(2184)] as Dictionary<string, object>;
                    ArrayList VideoArry = vdata[GetResourceString(3068)] as ArrayList;
                    foreach (Dictionary<string, object> item in VideoArry)
                    {
                        string ItemTitle = item[GetResourceString(2504)].ToString();
                        string ItemCover = item[GetResourceString(2530)].ToString();
                        string ItemCURL = item[GetResourceString(3082)].ToString();
                        var itemInfo = new Dictionary<string, string>
                            {
                                { GetResourceString(2504), ItemTitle },
                                { GetResourceString(2530), ItemCover },
                                { GetResourceString(3082), ItemCURL }
                            };
                        VideoInfo.Add(ItemIndex.ToString(), itemInfo);
                        ItemIndex += 1;
                    }
                }
                // A failed page is skipped, and the loop still moves on to the next one.
                CID--;
            }
            return VideoInfo;
        }

        /// <summary>
        ///     通过EpID获取影视的AnimeID
        /// </summary>
        /// <param name="EpID">EpID号</param>
        /// <param name="typeCode">类型号</param>
        /// <returns></returns>
        public static int EpToAnimeID(int EpID, out CheckResult.CheckType typeCode)
        {
            typeCode = CheckResult.CheckType.Pass;
            var url = string.Format(GetResourceString(3098), PublicConfig.HttpProt, EpID);
            var result = NewC.GET_HTTP(url, PublicConfig.BilibiliCookie, false);
            if (result == string.Empty)
            {
                return -1;
            }
            var matches = Regex.Matches(result, GetResourceString(3184));
            if (matches.Count == 0)
            {
                matches = Regex.Matches(result, GetResourceString(3212));
                typeCode = CheckResult.CheckType._18;
            }
            if (matches.Count == 0)
            {
                matches = Regex.Matches(result, GetResourceString(3260));
            }
            if (matches.Count == 0)
            {
                matches = Regex.Matches(result, GetResourceString(3290));
            }
            if (matches.Count == 0)
            {
                matches = Regex.Matches(result, GetResourceString(3320));
            }
            if (matches.Count == 0)
            {
                return -2;
            }
            return Convert.ToInt32(matches[0].Groups[1].Value);
        }

        /// <summary>
        ///     获取动漫的信息
        /// </summary>
        /// <param name="AnimeID">AnimeID号</param>
        /// <param name="CRType">已在EpToAnimeID中获取CheckResult结果</param>
        private static Dictionary<string, object> GetAnimeDic(int AnimeID, CheckResult.CheckType CRType)
        {
            var url = string.Format(GetResourceString(3360), AnimeID, PublicConfig.HttpProt);
            var result = NewC.GET_HTTP(url, "", false);
            result = result.Replace(GetResourceString(3472), string.Empty)
                .Replace(GetResourceString(3514), GetResourceString(3526));
            // Throws when the reply has no data object. In that case the null check in
            // GetAnimeDownString is never reached.
            return (Dictionary<string, object>)JsonToDictionary.JsonToObject<Dictionary<string, object>>(result)[GetResourceString(3534)];
        }

        private static int ResolveSeasonId(int mediaId)
        {
            var url = string.Format(GetResourceString(3360), mediaId, PublicConfig.HttpProt);
            var Strs = NewC.GET_HTTP(url, "", false);
            var JsonDic = (Dictionary<string, object>)JsonToDictionary.JsonToObject<Dictionary<string, object>>(Strs)[GetResourceString(3534)];
            return Convert.ToInt32(JsonDic[GetResourceString(3550)]);
        }

        private static int ResolveMediaAid(int seasonId)
        {
            var url = string.Format(GetResourceString(3572), seasonId, PublicConfig.HttpProt);
            var result = NewC.GET_HTTP(url, "", false);
            return Convert.ToInt32(NewC.GetString(result, GetResourceString(3658), GetResourceString(3678), false, 0));
        }

        /// <summary>
        ///     获取动漫的信息
        /// </summary>
        /// <param name="AnimeID">AnimeID号</param>
        /// <param name="CRType">已在EpToAnimeID中获取CheckResult结果</param>
        public static BiliSP GetAnimeDownString(int AnimeID, CheckResult.CheckType CRType)
        {
            int spId;
            int meId;
            if (CRType == CheckResult.CheckType._18)
            {
                meId = AnimeID;
                spId = ResolveSeasonId(meId);
            }
            else
            {
                spId = AnimeID;
                meId = ResolveMediaAid(spId);
            }
            var animeDic = GetAnimeDic(meId, CRType);
            if (animeDic == null)
            {
                return null;
            }
            var returnDic = new BiliSP
            {
                SpID = spId,
                MeID = meId,
                Title = NewC.GetDicValue(animeDic, GetResourceString(2530)).ToString(),
                Cover = NewC.GetDicValue(animeDic, GetResourceString(3686)).ToString(),
                Description = NewC.GetDicValue(animeDic, GetResourceString(3700)).ToString()
                    .Replace(Environment.NewLine, "")
                    .Replace(GetResourceString(3720), "")
                    .Replace(GetResourceString(3726), ""),
                IsFinish = animeDic.ContainsKey(GetResourceString(3732)) ? Convert.ToInt32(animeDic[GetResourceString(3732)]) : 0,
                IsStared = animeDic.ContainsKey(GetResourceString(3754)) ? Convert.ToInt32(animeDic[GetResourceString(3754)]) : 0,
                Weekday = NewC.GetDicValue(animeDic, GetResourceString(3778)).ToString() == "" ? 0 : Convert.ToInt32(NewC.GetDicValue(animeDic, GetResourceString(3778))),
                CreateTime = NewC.GetDicValue(animeDic, GetResourceString(3796)).ToString(),
                Season = !animeDic.ContainsKey(GetResourceString(3816))
                    ? null
                    : (animeDic[GetResourceString(3816)] != null && animeDic[GetResourceString(3816)].GetType() == typeof(ArrayList)
                        ? (ArrayList)animeDic[GetResourceString(3816)]
                        : null)
            };
            // An empty title falls back to a second key. The province list is worked out from the
            // final title.
            if (returnDic.Title == "")
            {
                returnDic.Title = NewC.GetDicValue(animeDic, GetResourceString(3834)).ToString();
            }
            returnDic.Provinces = NewC.GetProvinces(returnDic.Title);
            returnDic = GetAnimeEp(returnDic);
            return returnDic;
        }

        /// <summary>
        /// Fills in missing key aliases for each episode, builds a display field, and adds the
        /// episode cid from the full list when the episode has no cid above 0.
        /// </summary>
        private static BiliSP GetAnimeEp(BiliSP sp)
        {
            var url = string.Format(GetResourceString(3864), PublicConfig.HttpProt, sp.SpID);
            var result = NewC.GET_HTTP(url, "", false);
            var data = (Dictionary<string, object>)JsonToDictionary.JsonToObject<Dictionary<string, object>>(result)[GetResourceString(3534)];
            data = data[GetResourceString(3986)] as Dictionary<string, object>;
            sp.Episodes = data[GetResourceString(4014)] as ArrayList;
            url = string.Format(GetResourceString(4034), PublicConfig.HttpProt, sp.SpID);
            result = NewC.GET_HTTP(url, "", false);
            var allEpisodes = JsonToDictionary.JsonToObject<Dictionary<string, object>>(result);
            foreach (var item in sp.Episodes)
            {
                var episode = item as Dictionary<string, object>;
                if (!episode.ContainsKey(GetResourceString(4158)) && episode.ContainsKey(GetResourceString(2504)))
                {
                    episode.Add(GetResourceString(4158), episode[GetResourceString(2504)]);
                }
                if (!episode.ContainsKey(GetResourceString(4172)) && episode.ContainsKey(GetResourceString(4196)))
                {
                    episode.Add(GetResourceString(4172), episode[GetResourceString(4196)]);
                }
                episode[GetResourceString(4210)] = string.Format(GetResourceString(4236), episode[GetResourceString(2530)], episode[GetResourceString(4254)]);
                if (episode.ContainsKey(GetResourceString(4278)) && Convert.ToInt64(episode[GetResourceString(4278)]) > 0L)
                {
                    continue;
                }
                // Returns 0 when no entry in the full list has this index. 0 is then stored as the
                // cid.
                var cid = GetEpisodeCid(allEpisodes, episode[GetResourceString(4172)].ToString());
                episode[GetResourceString(4278)] = cid;
            }
            return sp;
        }

        private static int GetEpisodeCid(Dictionary<string, object> allEpisodes, string episodeIndex)
        {
            foreach (Dictionary<string, object> episode in (ArrayList)allEpisodes[GetResourceString(3534)])
            {
                if (episode[GetResourceString(4172)].ToString() == episodeIndex)
                {
                    return Convert.ToInt32(episode[GetResourceString(4278)]);
                }
            }
            return 0;
        }

        /// <summary>
        ///     获取动漫AV
        /// </summary>
        /// <param name="movieId"></param>
        /// <returns></returns>
        public static int GetAvForMovieID(int movieId)
        {
            int av;
            try
            {
                var result = NewC.GET_HTTP(string.Format(GetResourceString(4288), PublicConfig.HttpProt, movieId), "", false);
                av = Convert.ToInt32(NewC.GetString(result, GetResourceString(4364), GetResourceString(4378), false, 0));
            }
            catch
            {
                av = 0;
            }
            return av;
        }

        private static string GetDownUrl_SignedBackup(int cid, int quality, bool IsMp4 = true)
        {
            var appKey = GetResourceString(4386);
            var appSecret = GetResourceString(4422);
            var postData = new Dictionary<string, string>
            {
                { GetResourceString(4490), appKey },
                { GetResourceString(4278), cid.ToString() },
                { GetResourceString(4506), GetResourceString(4520) },
                { GetResourceString(4530), GetResourceString(1424) },
                { GetResourceString(4546), GetResourceString(4572) },
                { GetResourceString(4578), "" }
            };
            if (quality != -1)
            {
                postData.Add(GetResourceString(4590), quality.ToString());
                postData.Add(GetResourceString(4624), quality.ToString());
            }
            else
            {
                postData.Add(GetResourceString(4590), IsMp4 ? GetResourceString(4616) : (PublicVar.UserInfo.VipStatus == 1 && PublicConfig._1080P ? GetResourceString(4606) : GetResourceString(4598)));
                postData.Add(GetResourceString(4624), IsMp4 ? GetResourceString(4616) : (PublicVar.UserInfo.VipStatus == 1 && PublicConfig._1080P ? GetResourceString(4606) : GetResourceString(4598)));
            }
            // Parameters are sorted by key before signing, so the order they were added in does
            // not change the signature.
            var scheme = from objDic in postData orderby objDic.Key ascending select objDic;
            var build = new StringBuilder();
            foreach (var item in scheme)
            {
                build.Append(item.Key + GetResourceString(4642) + item.Value + GetResourceString(1374));
            }
            // Removes the trailing separator added after the last pair. An empty dictionary would
            // make Substring throw, but this one always has entries.
            var query = build.ToString().Substring(0, build.Length - 1);
            var md5 = HashBytesToString(Encoding.UTF8.GetBytes(query + appSecret)).ToLower();
            return PublicConfig.HttpProt + GetResourceString(4648) + query + GetResourceString(4726) + md5;
        }

        private static string GetDownUrl_Bvid(int avid, int cid, int quality, bool IsMp4 = true)
        {
            // -1 means no preference, and the highest level, 112, is asked for.
            if (quality == -1)
            {
                quality = 112;
            }
            // The last argument is the MD5 of the local short date string, so it changes daily and
            // depends on the culture.
            return PublicConfig.HttpProt + string.Format(GetResourceString(4742),
                ABConvert.ToBVString((ulong)avid), cid, quality, NewC.GetMd5(DateTime.Now.ToShortDateString(), false));
        }

        private static string GetDownUrl_BvidBackup(int avid, int cid, int quality, bool IsMp4 = true)
        {
            if (quality == -1)
            {
                quality = 112;
            }
            return PublicConfig.HttpProt + string.Format(GetResourceString(4956),
                ABConvert.ToBVString((ulong)avid), cid, quality, NewC.GetMd5(DateTime.Now.ToShortDateString(), false));
        }

        private static string GetDownUrl_Signed(int cid, int quality, bool IsMp4 = true)
        {
            var appKey = GetResourceString(4386);
            var appSecret = GetResourceString(4422);
            var postData = new Dictionary<string, string>
            {
                { GetResourceString(4490), appKey },
                { GetResourceString(4278), cid.ToString() },
                { GetResourceString(4506), GetResourceString(4520) },
                { GetResourceString(4530), GetResourceString(1462) },
                { GetResourceString(4546), GetResourceString(4572) },
                { GetResourceString(4578), "" }
            };
            if (quality != -1)
            {
                postData.Add(GetResourceString(4590), quality.ToString());
                postData.Add(GetResourceString(4624), quality.ToString());
            }
            else
            {
                postData.Add(GetResourceString(4590), IsMp4 ? GetResourceString(4616) : (PublicVar.UserInfo.VipStatus == 1 && PublicConfig._1080P ? GetResourceString(4606) : GetResourceString(4598)));
                postData.Add(GetResourceString(4624), IsMp4 ? GetResourceString(4616) : (PublicVar.UserInfo.VipStatus == 1 && PublicConfig._1080P ? GetResourceString(4606) : GetResourceString(4598)));
            }
            var scheme = from objDic in postData orderby objDic.Key ascending select objDic;
            var build = new StringBuilder();
            foreach (var item in scheme)
            {
                build.Append(item.Key + GetResourceString(4642) + item.Value + GetResourceString(1374));
            }
            var query = build.ToString().Substring(0, build.Length - 1);
            var md5 = HashBytesToString(Encoding.UTF8.GetBytes(query + appSecret)).ToLower();
            var url = PublicConfig.HttpProt + GetResourceString(5166) + query + GetResourceString(4726) + md5;
            return url;
        }

        /// <summary>
        /// The signed mobile request. Its parameters are sorted by key like the other signed
        /// schemes, and it is signed with its own key pair through NewC.GetMd5.
        /// </summary>
        public static string GetDownUrl_Mobile(int Av, int CID, int Qu, bool IsMp4 = true)
        {
            string appKey = GetResourceString(5270);
            string appSecret = GetResourceString(5306);
            var postData = new Dictionary<string, string>
            {
                { GetResourceString(4490), appKey },
                { GetResourceString(4278), CID.ToString() },
                { GetResourceString(4506), GetResourceString(5374) }
            };
            postData.Add(GetResourceString(5386), NewC.ConvertDateTimeInt(DateTime.Now).ToString());
            postData.Add(GetResourceString(5394), GetResourceString(5410));
            postData.Add(GetResourceString(5428), GetResourceString(2178));
            postData.Add(GetResourceString(5444), GetResourceString(2178));
            postData.Add(GetResourceString(5468), GetResourceString(5410));
            postData.Add(GetResourceString(2572), GetResourceString(2178));
            postData.Add(GetResourceString(5488), GetResourceString(2178));
            postData.Add(GetResourceString(5504), GetResourceString(4490));
            postData.Add(GetResourceString(5526), GetResourceString(2178));
            postData.Add(GetResourceString(5540), GetResourceString(5410));
            postData.Add(GetResourceString(5560), GetResourceString(5574));
            postData.Add(GetResourceString(5592), GetResourceString(2178));
            postData.Add(GetResourceString(2504), Av.ToString());
            if (Qu != -1)
            {
                postData.Add(GetResourceString(4590), Qu.ToString());
                postData.Add(GetResourceString(5606), Qu.ToString());
                postData.Add(GetResourceString(4624), Qu.ToString());
            }
            else
            {
                postData.Add(GetResourceString(4590), IsMp4 ? GetResourceString(4616) : (PublicVar.UserInfo.VipStatus == 1 && PublicConfig._1080P ? GetResourceString(4606) : GetResourceString(4598)));
                postData.Add(GetResourceString(5606), IsMp4 ? GetResourceString(4616) : (PublicVar.UserInfo.VipStatus == 1 && PublicConfig._1080P ? GetResourceString(4606) : GetResourceString(4598)));
                postData.Add(GetResourceString(4624), IsMp4 ? GetResourceString(5626) : GetResourceString(5620));
            }
            var scheme = from objDic in postData orderby objDic.Key ascending select objDic;
            var build = new StringBuilder();
            foreach (var item in scheme)
            {
                build.Append(item.Key + GetResourceString(4642) + item.Value + GetResourceString(1374));
            }
            var query = build.ToString().Substring(0, build.Length - 1);
            var md5 = NewC.GetMd5(query + appSecret, false).ToLower();
            var url = PublicConfig.HttpProt + GetResourceString(5632) + query + GetResourceString(4726) + md5;
            return url;
        }

        /// <summary>
        ///     MD5
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string HashBytesToString(byte[] data)
        {
            // Each byte is written as two hex digits. For example, bytes 10 and 255 give "0aff".
            var md5 = MD5.Create();
            var hash = md5.ComputeHash(data);
            return hash.Aggregate(string.Empty, (current, item) => current + item.ToString("x2"));
        }

        /// <summary>
        /// Gets the season id from the Av page, then returns the cid of the episode whose Av field
        /// equals Av. Any failure, or no match, gives 0.
        /// </summary>
        public static int GetAnimeCIDForAv(int Av)
        {
            try
            {
                if (AnimeCidCache.ContainsKey(Av))
                {
                    return AnimeCidCache[Av];
                }
                string api = string.Format(GetResourceString(556), PublicConfig.HttpProt, Av);
                string html = NewC.GET_HTTP(api, PublicConfig.BilibiliCookie, false);
                html = html.Replace(GetResourceString(5864), "");
                string o = NewC.GetString(html, GetResourceString(5870), GetResourceString(5896), false, 0);
                int AnimeID;
                if (!string.IsNullOrEmpty(o))
                {
                    AnimeID = Convert.ToInt32(o);
                }
                else
                {
                    return 0;
                }
                api = string.Format(GetResourceString(5904), PublicConfig.HttpProt, AnimeID, NewC.ConvertDateTimeInt(DateTime.Now));
                html = NewC.GET_HTTP(api, PublicConfig.BilibiliCookie, false);
                html = NewC.GetString(html, GetResourceString(6102), GetResourceString(6142), false, 0);
                Dictionary<string, object> json = JsonToDictionary.JsonToObject<Dictionary<string, object>>(html);
                Dictionary<string, object> data = json[GetResourceString(3534)] as Dictionary<string, object>;
                ArrayList ep_list = data[GetResourceString(4014)] as ArrayList;
                foreach (Dictionary<string, object> ep in ep_list)
                {
                    if (ep[GetResourceString(4158)].ToString() == Av.ToString())
                    {
                        return Convert.ToInt32(ep[GetResourceString(4278)]);
                    }
                }
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Retries up to three times, one second apart, when an exception is thrown. A reply that
        /// parses but has no matching episode returns 0 straight away, without a retry.
        /// </summary>
        public static int GetAnimeCIDForAnimeIDAndEpisodeID(int AnimeID, int EpisodeID)
        {
            int retryTimes = 0;
            while (true)
            {
                try
                {
                    string result = NewC.GET_HTTP(string.Format(GetResourceString(4034), PublicConfig.HttpProt, AnimeID), PublicConfig.BilibiliCookie, false);
                    var JsonDic = JsonToDictionary.JsonToObject<Dictionary<string, object>>(result);
                    var episodes = (ArrayList)JsonDic[GetResourceString(3534)];
                    foreach (Dictionary<string, object> episode in episodes)
                    {
                        if (episode[GetResourceString(4172)].ToString() == EpisodeID.ToString())
                        {
                            return Convert.ToInt32(episode[GetResourceString(4278)]);
                        }
                    }
                    return 0;
                }
                catch
                {
                    if (!(retryTimes++ < 3))
                    {
                        return 0;
                    }
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
