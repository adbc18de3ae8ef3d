/*
 * Loads a saved Bilibili cookie and uses it to fetch account details. The constructor decrypts the
 * cookie file into PublicConfig.BilibiliCookie and sets IsLogin from it. GetUserInfo then calls
 * the coin and account endpoints with that cookie, or with one passed in, and builds a
 * BiliUserInfo. On success or after repeated failures, it updates both IsLogin and
 * PublicConfig.BilibiliIsLogin.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Mode;

namespace Dal.bi
{
    /// <summary>
    /// B站账号操作
    /// </summary>
    public class User
    {
        /// <summary>
        /// B站登录状态
        /// </summary>
        public bool IsLogin = false;

        /// <summary>
        /// 加载B站账号信息
        /// </summary>
        public User()
        {
            IsLogin = false;
            if (File.Exists(PublicConfig.BilibiliCookieFilePath))
            {
                // The file holds AES-encrypted text, so the shared cookie is only set when the
                // file exists. Otherwise PublicConfig.BilibiliCookie keeps whatever value it
                // already had.
                PublicConfig.BilibiliCookie = Aes.Decrypt_AES(File.ReadAllText(PublicConfig.BilibiliCookieFilePath));
                // A cookie that decrypts to null or empty counts as logged out.
                IsLogin = !string.IsNullOrEmpty(PublicConfig.BilibiliCookie);
            }
        }

        /// <summary>
        /// B站账号登录
        /// </summary>
        public BiliUserInfo GetUserInfo(string cookie = "")
        {
            try
            {
                // Counts failed rounds. Each round sends both HTTP requests again.
                int count = 0;
                int todayMaxExp = 0;
                while (true)
                {
                    // An empty argument falls back to the shared cookie, re-read on every round.
                    if (cookie == "")
                    {
                        cookie = PublicConfig.BilibiliCookie;
                    }
                    string coinReply = NewC.GET_HTTP("https://account.bilibili.com/site/getCoin", cookie, false);
                    var coinJson = JsonToDictionary.JsonToObject<Dictionary<string, object>>(coinReply);
                    string UInfo = NewC.GET_HTTP(PublicConfig.HttpProt + "api.bilibili.com/x/member/web/account", cookie, false);
                    var jsonO = JsonToDictionary.JsonToObject<Dictionary<string, object>>(UInfo);
                    var rep = new BiliUserInfo();
                    var data = jsonO["data"] as Dictionary<string, object>;
                    // Success requires a non-null data object whose own "data" entry casts to
                    // true; a missing key or a non-bool value throws and ends in the catch.
                    if (data != null && (bool)data["data"])
                    {
                        var coinData = coinJson["data"] as Dictionary<string, object>;
                        var levelInfo = data["level"] as Dictionary<string, object>;
                        // If the level or coin objects are missing, the default BiliUserInfo is
                        // still returned as a successful login.
                        if (levelInfo != null)
                        {
                            int.TryParse(levelInfo["todayMaxExp"].ToString(), out todayMaxExp);
                            if (coinData != null)
                            {
                                rep = new BiliUserInfo()
                                {
                                    Mid = Convert.ToInt32(data["mid"]),
                                    UName = data["name"].ToString(),
                                    Face = data["face"].ToString(),
                                    Scores = Convert.ToInt32(data["rank"]),
                                    Coins = -1,
                                    BCoins = Convert.ToInt32(coinData["bCoin"]),
                                    Sign = "",
                                    Level_Info_Next_EXP = todayMaxExp,
                                    Level_Info_Current_Level = Convert.ToInt32(levelInfo["level"]),
                                    Level_Info_Current_Min = Convert.ToInt32(levelInfo["level"]),
                                    Level_Info_Current_EXP = Convert.ToInt32(levelInfo["level"]),
                                    VipType = Convert.ToInt32(coinData["vipType"]),
                                    VipStatus = Convert.ToInt32(coinData["vipStatus"]),
                                    UserStatus = coinData["tips"].ToString(),
                                };
                            }
                        }
                        Common.PublicConfig.BilibiliIsLogin = true;
                        IsLogin = true;
                        return rep;
                    }
                    // Post-increment means the check fails for count values 0 through 3 and passes
                    // at 4, so the method gives up after five rounds.
                    if (count++ > 3)
                    {
                        Common.PublicConfig.BilibiliIsLogin = false;
                        IsLogin = false;
                        return new BiliUserInfo() { UName = "未登录" };
                    }
                }
            }
            catch
            {
                // Any exception, such as a missing JSON key or a failed conversion, returns the
                // logged-out result without changing IsLogin or PublicConfig.BilibiliIsLogin.
                return new BiliUserInfo() { UName = "未登录" };
            }
        }
    }
}
