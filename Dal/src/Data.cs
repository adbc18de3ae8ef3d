/*
 * Builds a BiliVideo record for one av number, either from a JSON view response (ApiData true) or
 * from a page's HTML, and fills in its list of downloadable parts. ParseData first fetches one
 * page for the av with the stored cookie to read GraphVersion, and builds the part list only when
 * that value is empty, through GetViewPages or GetHtmlPages. GetHtmlPages tries several sources in
 * turn and, as a last step, uses GetCid, which may fetch more pages or call two remote endpoints.
 * GetUpImage fills the uploader image with a separate POST. FormatCID can later swap a cid for one
 * looked up from two ids.
 */
using Mode;
using Common;
using System;
using System.Net;
using System.Linq;
using System.Web;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Text;

namespace Dal
{
    public static class Data
    {
        public static BiliVideo ParseData(string HtmlCode, int Av, bool ApiData = false)
        {
            var videoInfo = new BiliVideo();
            videoInfo.Av = Av;
            // This request runs on every call, including the API path, so each parse costs at
            // least one network round trip before HtmlCode is even inspected.
            var pageHtml = NewC.GET_HTTP(ResolveStringId(6418) + Av, PublicConfig.BilibiliCookie, false);
            // An empty GraphVersion is the only case that builds DownLoadData below; otherwise the
            // API path keeps the empty list and the HTML path leaves the field unassigned here.
            videoInfo.GraphVersion = NewC.GetString(pageHtml, ResolveStringId(6522), ResolveStringId(964), false, 0);

            if (ApiData)
            {
                videoInfo.DownLoadData = new List<BiliPInfo>();
                // The JSON is deserialized before the marker checks, and jso is only read after
                // both early returns.
                var jso = JsonToDictionary.JsonToObject<Bilibili.BiliVideoView>(HtmlCode);
                if (HtmlCode.Contains(ResolveStringId(6298)))
                {
                    // The message depends only on whether a cookie is configured: one text when
                    // BilibiliCookie is empty, another when it is set.
                    videoInfo.Title = PublicConfig.BilibiliCookie == "" ? ResolveStringId(6612) : ResolveStringId(6558);
                    return videoInfo;
                }
                if (HtmlCode.Contains(ResolveStringId(6280)) || HtmlCode.Contains(ResolveStringId(6666)))
                {
                    videoInfo.Title = ResolveStringId(6684);
                    return videoInfo;
                }
                videoInfo.Title = HttpUtility.HtmlDecode(jso.Title);
                videoInfo.Title = NewC.FormatFileName(videoInfo.Title);
                videoInfo.Title = Regex.Replace(videoInfo.Title, ResolveStringId(6714), "");
                // If HtmlDecode throws, the assignment never happens and Title keeps the value
                // from the regex step above.
                try
                {
                    videoInfo.Title = HttpUtility.HtmlDecode(videoInfo.Title);
                }
                catch
                {
                }
                videoInfo.Description = HttpUtility.HtmlDecode(jso.Description);
                videoInfo.Description = Regex.Replace(videoInfo.Description, ResolveStringId(6714), "");
                videoInfo.Up = HttpUtility.HtmlDecode(jso.Author);
                videoInfo.UpImage = jso.Face;
                // AddTime and LastUpdateTime are both set to the current time, and the API
                // response supplies no upload time.
                videoInfo.AddTime = NewC.ConvertDateTimeInt(DateTime.Now);
                videoInfo.LastUpdateTime = NewC.ConvertDateTimeInt(DateTime.Now);
                videoInfo.Img = jso.Pic.ToString();
                videoInfo.SubSort = jso.TypeName;

                var subSort = videoInfo.SubSort;
                // Maps the sub-category text to a parent category. For example, if subSort equals
                // ResolveStringId(6878), the second group matches and Sort becomes
                // ResolveStringId(7754).
                var sortGroups = new[]
                {
                    new { Sort = 7746, SubSorts = new[] { 6738, 6756, 6774, 6790, 6806, 6818, 6838, 6858 } },
                    new { Sort = 7754, SubSorts = new[] { 6866, 6878, 6890, 6898, 6910, 6922, 6930 } },
                    new { Sort = 7762, SubSorts = new[] { 6948, 6956, 6968, 6998, 7028, 7054, 7062, 7076, 7088, 7110 } },
                    new { Sort = 7770, SubSorts = new[] { 7122, 7140, 7148, 7162 } },
                    new { Sort = 7778, SubSorts = new[] { 7174, 7186, 7198, 7210, 7222, 7230, 7244, 7258, 7272 } },
                    new { Sort = 7786, SubSorts = new[] { 7282, 7292, 7308, 7324, 7340, 7356, 7364, 7372, 7380 } },
                    new { Sort = 7794, SubSorts = new[] { 7388, 7396, 7404, 7414, 7424, 7432, 7440 } },
                    new { Sort = 7802, SubSorts = new[] { 7448, 7456, 7464, 7474 } },
                    new { Sort = 7810, SubSorts = new[] { 7492, 7506, 7520, 7532, 7544, 7568 } },
                    new { Sort = 7818, SubSorts = new[] { 7580, 7592, 7604, 7616, 7628, 7636, 7648 } },
                    new { Sort = 7826, SubSorts = new[] { 7656, 7668, 7680, 7694, 7708 } },
                    new { Sort = 7836, SubSorts = new[] { 7722, 7730, 7738 } }
                };
                // This is the default when no group lists subSort. The loop stops at the first
                // matching group, so an id listed in two groups takes the earlier group.
                videoInfo.Sort = ResolveStringId(7844);
                foreach (var group in sortGroups)
                {
                    if (group.SubSorts.Any(id => subSort == ResolveStringId(id)))
                    {
                        videoInfo.Sort = ResolveStringId(group.Sort);
                        break;
                    }
                }

                if (videoInfo.GraphVersion == "")
                {
                    videoInfo.DownLoadData = GetViewPages(jso, videoInfo);
                }
                return videoInfo;
            }

            // The HTML path checks every configured key, and any one found marks the page as
            // needing a login. DownLoadData is then set to an empty list so callers never see it
            // unset on this return.
            if (PublicConfig.NeedLoginKeys.Any(HtmlCode.Contains))
            {
                videoInfo.Title = PublicConfig.BilibiliCookie == "" ? ResolveStringId(6612) : ResolveStringId(6558);
                videoInfo.DownLoadData = new List<BiliPInfo>();
                return videoInfo;
            }
            if (HtmlCode.StartsWith(ResolveStringId(7852)))
            {
                // The whole response becomes the exception message, and it propagates to the
                // caller uncaught.
                throw new Exception(HtmlCode);
            }
            videoInfo.Title = NewC.GetString(HtmlCode, ResolveStringId(7878), ResolveStringId(7896), false, 0);
            if (videoInfo.Title == "")
            {
                // If the first start marker finds nothing, a second start marker is tried with the
                // same end marker.
                videoInfo.Title = NewC.GetString(HtmlCode, ResolveStringId(7916), ResolveStringId(7896), false, 0);
            }
            // The title is cut at the terminator from id 7976 when it is present, otherwise at the
            // one from id 7982.
            var titleEnd = videoInfo.Title.Contains(ResolveStringId(7976)) ? ResolveStringId(7976) : ResolveStringId(7982);
            videoInfo.Title = NewC.GetString(videoInfo.Title, "", titleEnd, false, 0);
            videoInfo.Title = videoInfo.Title
                .Replace(ResolveStringId(7988), ResolveStringId(7994))
                .Replace(ResolveStringId(8000), ResolveStringId(8006))
                .Replace(ResolveStringId(8012), ResolveStringId(8018))
                .Trim();
            videoInfo.Title = Regex.Replace(videoInfo.Title, ResolveStringId(6714), "");
            try
            {
                videoInfo.Title = HttpUtility.HtmlDecode(videoInfo.Title);
            }
            catch
            {
            }
            videoInfo.Title = NewC.FormatFileName(videoInfo.Title);
            videoInfo.Description = NewC.GetString(HtmlCode, ResolveStringId(8024), ResolveStringId(8084), false, 0);
            videoInfo.Description = Regex.Replace(videoInfo.Description, ResolveStringId(6714), "");
            videoInfo.UpSign = NewC.GetString(HtmlCode, ResolveStringId(8094), ResolveStringId(8148), false, 0);
            videoInfo.UpSign = Regex.Replace(videoInfo.UpSign, ResolveStringId(6714), "");
            videoInfo.Key = NewC.GetString(HtmlCode, ResolveStringId(8164), ResolveStringId(8218), false, 0);
            videoInfo.Up = NewC.GetString(HtmlCode, ResolveStringId(8230), ResolveStringId(8084), false, 0);
            try
            {
                // If extraction throws, Mid keeps whatever BiliVideo held before. Its value later
                // decides whether GetUpImage runs.
                videoInfo.Mid = NewC.GetString(HtmlCode, ResolveStringId(8280), ResolveStringId(964), false, 0);
            }
            catch
            {
            }
            // An Up value containing this marker is discarded, so it falls through to the default
            // name below, just as an empty one does.
            if (videoInfo.Up.Contains(ResolveStringId(8296)))
            {
                videoInfo.Up = "";
            }
            if (videoInfo.Up == string.Empty)
            {
                videoInfo.Up = ResolveStringId(8320);
            }
            try
            {
                // A missing or non-numeric timestamp makes Convert throw, and the current time is
                // used instead.
                videoInfo.BilibiliTime = Convert.ToInt64(NewC.GetString(HtmlCode, ResolveStringId(8328), ResolveStringId(964), false, 0));
            }
            catch
            {
                videoInfo.BilibiliTime = NewC.ConvertDateTimeInt(DateTime.Now);
            }
            videoInfo.LastUpdateTime = NewC.ConvertDateTimeInt(DateTime.Now);

            // The first match is skipped: Sort comes from the second match and SubSort from the
            // third. With only two matches, Sort is set and SubSort stays unchanged. With fewer
            // than two, both stay unchanged.
            var sortMatches = Regex.Matches(HtmlCode, ResolveStringId(8348));
            try
            {
                videoInfo.Sort = sortMatches[1].Groups[1].Value;
                videoInfo.SubSort = sortMatches[2].Groups[1].Value;
            }
            catch
            {
            }
            try
            {
                // Convert.ToInt32 returns 0 for a null string, so a missing Mid skips the lookup.
                // A non-numeric or overflowing Mid throws here, which clears UpSign and UpImage.
                // GetUpImage catches its own failures.
                if (Convert.ToInt32(videoInfo.Mid) > 0)
                {
                    GetUpImage(ref videoInfo);
                }
            }
            catch
            {
                videoInfo.UpSign = "";
                videoInfo.UpImage = "";
            }
            // The extracted image text has one substring replaced before it is stored.
            videoInfo.Img = NewC.GetString(HtmlCode, ResolveStringId(8418), ResolveStringId(8434), false, 0)
                .Replace(ResolveStringId(8442), ResolveStringId(8458));

            if (videoInfo.GraphVersion == "")
            {
                videoInfo.DownLoadData = GetHtmlPages(HtmlCode, videoInfo);
            }
            return videoInfo;
        }

        private static object GetValueOrEmpty(Dictionary<string, object> values, string key)
        {
            return values.ContainsKey(key) ? values[key] : string.Empty;
        }

        private static List<BiliPInfo> GetViewPages(Bilibili.BiliVideoView view, BiliVideo videoInfo)
        {
            // Yields one part per value in view.List, in that collection's enumeration order.
            // PName is formatted from the page number and part name, and every part shares the
            // video title and its provinces.
            return (from d in view.List select d.Value).Select(value => new BiliPInfo
            {
                Av = videoInfo.Av,
                Cid = Convert.ToInt32(value.CID),
                PName = string.Format(ResolveStringId(4236), value.Page, value.Part),
                Name = videoInfo.Title,
                Provinces = NewC.GetProvinces(videoInfo.Title),
                P = value.Page
            }).ToList();
        }

        private static List<BiliPInfo> GetHtmlPages(string html, BiliVideo videoInfo)
        {
            var videos = new List<BiliPInfo>();
            // The suffix is appended even when extraction finds nothing, so a string equal to the
            // suffix alone means no embedded JSON, and parsing is skipped.
            var HtmlJsonStr = NewC.GetString(html, ResolveStringId(8464), ResolveStringId(8518), false, 0) + ResolveStringId(8528);
            Bilibili.BiliHtmlInitialState HtmlJson = null;
            if (HtmlJsonStr != ResolveStringId(8528))
                HtmlJson = JsonToDictionary.JsonToObject<Bilibili.BiliHtmlInitialState>(HtmlJsonStr);
            // When structured page data is present, it alone supplies the parts, and the method
            // returns without trying the other sources.
            if (HtmlJson?.VideoData != null)
            {
                videos.AddRange(HtmlJson.VideoData.Pages.Select(item => new BiliPInfo
                {
                    Av = videoInfo.Av,
                    Cid = Convert.ToInt32(item.CID),
                    PName = string.Concat(item.Page, ResolveStringId(15824), item.Part.ToString()),
                    Name = videoInfo.Title,
                    Provinces = NewC.GetProvinces(videoInfo.Title),
                    P = item.Page
                }));
                return videos;
            }
            // Without structured data, the same JSON is read as a dictionary list and these parts
            // are kept, then regex matches below are added after them. A page without that JSON
            // or that list goes straight to the regex matches.
            var HtmlJsonDic = HtmlJson == null ? null : JsonToDictionary.JsonToObject<Dictionary<string, object>>(HtmlJsonStr);
            var jsonList = HtmlJsonDic == null ? null : GetValueOrEmpty(HtmlJsonDic, ResolveStringId(8534)) as System.Collections.ArrayList;
            if (jsonList != null)
            {
                videos.AddRange(jsonList.Cast<Dictionary<string, object>>().Select(item => new BiliPInfo
                {
                    Av = videoInfo.Av,
                    Cid = Convert.ToInt32(item[ResolveStringId(4278)]),
                    PName = string.Concat(item[ResolveStringId(15830)], ResolveStringId(15824), item[ResolveStringId(4210)]),
                    Name = videoInfo.Title,
                    Provinces = NewC.GetProvinces(videoInfo.Title),
                    P = Convert.ToInt32(item[ResolveStringId(15830)])
                }));
            }
            // Each match gives the name in group 1 and the cid in group 2. P counts from 1 in
            // match order, because AddRange enumerates the sequence once. Any dictionary-list
            // parts added above come before these.
            var rt = Regex.Matches(html, ResolveStringId(8550));
            if (rt.Count > 0)
            {
                var P_ = 1;
                videos.AddRange(rt.Cast<Match>().Select(item => new BiliPInfo
                {
                    Av = videoInfo.Av,
                    Cid = Convert.ToInt32(item.Groups[2].Value),
                    PName = HttpUtility.HtmlDecode(item.Groups[1].Value),
                    Name = videoInfo.Title,
                    Provinces = NewC.GetProvinces(videoInfo.Title),
                    P = P_++
                }));
                return videos;
            }
            // In this pattern the cid is in group 3. In the initializer PName is built before P_++
            // runs, so both use the same number: the first match gets PName formatted with 1 and P
            // = 1, the next gets 2.
            rt = Regex.Matches(html, ResolveStringId(8696));
            if (rt.Count > 0)
            {
                var P_ = 1;
                videos.AddRange(rt.Cast<Match>().Select(item => new BiliPInfo
                {
                    Av = videoInfo.Av,
                    Cid = Convert.ToInt32(item.Groups[3].Value),
                    PName = HttpUtility.HtmlDecode(string.Format(ResolveStringId(4236), P_, NewC.ToGB2312(item.Groups[2].Value))),
                    Name = videoInfo.Title,
                    Provinces = NewC.GetProvinces(videoInfo.Title),
                    P = P_++
                }));
                return videos;
            }

            // With no matches, the whole page is handed to GetCid as a single part. Otherwise each
            // match becomes a part whose cid comes from GetCid.
            rt = Regex.Matches(html, ResolveStringId(8786));
            if (rt.Count == 0)
            {
                string PName;
                int cid = GetCid(html, videoInfo.Av, out PName);
                videos.Add(new BiliPInfo()
                {
                    Av = videoInfo.Av,
                    Cid = cid,
                    PName = PName,
                    Name = videoInfo.Title,
                    Provinces = NewC.GetProvinces(videoInfo.Title),
                    P = 1
                });
            }
            else
            {
                var p = 1;
                foreach (Match item in rt)
                {
                    string PName;
                    // The prefixed group value goes to GetCid as its source. If it starts with the
                    // text GetCid checks for, GetCid downloads it. The part name from GetCid wins,
                    // and the converted group 2 text is used only when GetCid returns an empty
                    // name.
                    int cid = GetCid(ResolveStringId(8862) + item.Groups[1].Value, videoInfo.Av, out PName);
                    videos.Add(new BiliPInfo()
                    {
                        Av = videoInfo.Av,
                        Cid = cid,
                        PName = PName == "" ? NewC.ToGB2312(item.Groups[2].Value) : PName,
                        Name = videoInfo.Title,
                        Provinces = NewC.GetProvinces(videoInfo.Title),
                        P = p++
                    });
                }
            }
            return videos;
        }

        private static int GetCid(string source, int av, out string pName)
        {
            // Every failure is swallowed by the outer catch, so callers get cid 0 and an empty
            // pName unless a step succeeded. pName can still hold a name while cid is 0 if the
            // final POST fails.
            pName = "";
            int cid = 0;
            try
            {
                try { cid = Convert.ToInt32(NewC.GetString(source, ResolveStringId(8912), "", false, 0)); } catch { }
                // A positive cid found directly in the source returns at once, with no network
                // request.
                if (cid > 0) { return cid; }
                if (source.StartsWith(ResolveStringId(8926)))
                {
                    // The source is replaced by the fetched response, so the searches below read
                    // that response instead of the text passed in.
                    source = NewC.GET_HTTP(source, PublicConfig.BilibiliCookie, false);
                }
                // Only the search text is lowercased. TryParse writes 0 on failure, so each later
                // marker pair is tried only while cid is still 0.
                int.TryParse(NewC.GetString(source.ToLower(), ResolveStringId(8938), ResolveStringId(1374), false, 0), out cid);
                if (cid == 0)
                    int.TryParse(NewC.GetString(source.ToLower(), ResolveStringId(8950), ResolveStringId(964), false, 0), out cid);
                if (cid == 0)
                    int.TryParse(NewC.GetString(source.ToLower(), ResolveStringId(8966), ResolveStringId(4378), false, 0), out cid);
                if (cid == 0)
                {
                    // Last resort: follow the redirect for av, read the name from one service and
                    // the cid from another.
                    var RedirectUrl = NewC.Get302Url(string.Format(ResolveStringId(8980), PublicConfig.HttpProt, av));
                    // An empty redirect result leaves cid at 0 and pName empty.
                    if (RedirectUrl != "")
                    {
                        var UrlCode = NewC.GetString(RedirectUrl, ResolveStringId(9054), "", false, 0);
                        var Json = NewC.GET_HTTP(PublicConfig.HttpProt + ResolveStringId(9060) + UrlCode + ResolveStringId(9144), "", false);
                        var nameJson = JsonToDictionary.JsonToObject<Dictionary<string, object>>(Json);
                        // Reads the name from two nested dictionaries. A missing key or a
                        // non-dictionary value throws, and the outer catch absorbs it.
                        pName = ((Dictionary<string, object>)((Dictionary<string, object>)nameJson[ResolveStringId(3534)])[ResolveStringId(9158)])[ResolveStringId(9190)].ToString();
                        pName = HttpUtility.HtmlDecode(pName);
                        // The cid comes from a POST that carries the same code taken from the
                        // redirect URL.
                        Json = NewC.POST_HTTP(PublicConfig.HttpProt + ResolveStringId(9212), ResolveStringId(9300) + UrlCode, "", false);
                        var cidJson = JsonToDictionary.JsonToObject<Dictionary<string, object>>(Json);
                        cid = Convert.ToInt32(((Dictionary<string, object>)cidJson[ResolveStringId(3534)])[ResolveStringId(4278)]);
                    }
                }
            }
            catch
            {
            }
            return cid;
        }

        public static void GetUpImage(ref BiliVideo VideoInfo)
        {
            string HtmlCode;
            Bilibili.BiliUpInfo upInfo;
            try
            {
                // The request is a POST with three fixed headers and a body ending in
                // VideoInfo.Mid. Only UpImage is written, taken from the reply's Data.Face, so any
                // network or parse failure leaves UpImage unchanged.
                using (var client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers.Set(ResolveStringId(9326), PublicConfig.Accept_Language);
                    client.Headers.Set(ResolveStringId(9360), ResolveStringId(9388));
                    client.Headers.Set(ResolveStringId(9488), ResolveStringId(9506));
                    HtmlCode = client.UploadString(PublicConfig.HttpProt + ResolveStringId(9576), ResolveStringId(9662), ResolveStringId(9674) + VideoInfo.Mid);
                }
                upInfo = JsonToDictionary.JsonToObject<Bilibili.BiliUpInfo>(HtmlCode);
                VideoInfo.UpImage = upInfo.Data.Face;
            }
            catch
            {

            }
        }

        public static int FormatCID(int cid, BiliVideo videoInfo, Dictionary<string, object> temp)
        {
            int OldCID = cid;
            // Both keys must be present, otherwise the input cid is returned untouched. Conversion
            // failures for these values are not caught and reach the caller.
            if (!temp.ContainsKey(ResolveStringId(9686)) || !temp.ContainsKey(ResolveStringId(4172))) return cid;
            cid = Bilibili.GetAnimeCIDForAnimeIDAndEpisodeID(Convert.ToInt32(temp[ResolveStringId(9686)]), Convert.ToInt32(temp[ResolveStringId(4172)]));
            // Falls back in order: the looked-up cid, then the first part's cid, then the
            // original. For example, a lookup of 0 with a first part cid of 555 gives 555, and a
            // lookup of 0 with no parts gives back the cid passed in.
            if (cid == 0 && videoInfo.DownLoadData.Count > 0)
            {
                cid = videoInfo.DownLoadData[0].Cid;
            }
            if (cid == 0) cid = OldCID;
            return cid;
        }

        /// <summary>
        /// Every marker, pattern, key, header and message text in this class is obtained here by
        /// numeric id, so changing an id at a call site changes which text that step uses.
        /// </summary>
        internal static string ResolveStringId(int a)
        {
            return (string)r52AZ4E1WZbmr1IE47.WuJjrDpeSTI4RPCdNa.D0ZaT7Tjlr(a);
        }
    }
}
