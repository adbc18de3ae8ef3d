/*
 * Looks up UI strings by key for the language code in PublicConfig.Language, using built-in tables
 * that JSON files in the language directory can extend or override. The first GetMsg call runs
 * LanguageDBLoad, which reads the saved language code, merges the files into dcAll and writes the
 * zh-cn table back out. Later calls only look up.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using Common.lang;
using Common;
using System.IO;

namespace Common
{
    public static class Language
    {
        static Dictionary<string, string> dcZhCn = Zh_cn.Default;

        static Dictionary<string, string> dcEnUs = En_us.Default;

        static Dictionary<string, string> dcZhHK = Zh_hk.Default;

        static Dictionary<string, string> dcJaJP = Ja_jp.Default;

        static Dictionary<string, string> dcZhTW = Zh_tw.Default;



        static Dictionary<string, Dictionary<string, string>> dcAll = new Dictionary<string, Dictionary<string, string>>
        {
            {"zh-cn", dcZhCn },
            {"zh-hk", dcZhHK },
            {"zh-tw", dcZhTW },
            {"en-us", dcEnUs },
            {"ja-jp", dcJaJP },
        };

        /// <summary>
        /// Cleared at the start of the first load, so loading runs at most once, even if it fails
        /// partway.
        /// </summary>
        static bool isSave = true;


        public static string GetMsg( string Key ) {
            try
            {
                if (isSave) LanguageDBLoad();

                // Every lookup falls back to the zh-cn table.
                string fallback = "zh-cn";

                // A key missing from zh-cn throws here, and the catch returns an empty string.
                // Stored literal \r\n sequences become real line breaks.
                if (!dcAll.ContainsKey(PublicConfig.Language)) return dcAll[fallback][Key].Replace("\\r\\n", "\r\n");

                if (dcAll[PublicConfig.Language].ContainsKey(Key)) return dcAll[PublicConfig.Language][Key].Replace("\\r\\n", "\r\n");

                return dcAll[fallback][Key].Replace("\\r\\n", "\r\n");
            }
            catch {
                return "";
            }
        }

        private static void LanguageDBLoad()
        {
            try
            {
                isSave = false;

                if (File.Exists(PublicConfig.LanguageSaveFile))
                {
                    PublicConfig.Language = File.ReadAllText(PublicConfig.LanguageSaveFile, Encoding.UTF8);
                }

                DirectoryInfo tmpDir = new DirectoryInfo(PublicConfig.LanguageDir);

                if (!tmpDir.Exists)
                {
                    tmpDir.Create();
                    // A newly created directory has no files, so nothing is merged and no zh-cn
                    // file is written on this run.
                    return;
                }

                foreach (var tmpFile in tmpDir.GetFiles())
                {
                    if (tmpFile.Extension.ToLower() != ".json" || tmpFile.Name == @"_readme.json") continue;
                    try
                    {
                        // A file named "EN-US.json" becomes "en-us", which matches the built-in
                        // keys.
                        string lang = tmpFile.Name.Replace(tmpFile.Extension, "").ToLower();

                        string json = File.ReadAllText(tmpFile.FullName, Encoding.UTF8);
                        if (dcAll.ContainsKey(lang))
                        {
                            Dictionary<string, string> tmpDic = JsonToDictionary.JsonToObject<Dictionary<string, string>>(json);
                            foreach (string tmpKey in tmpDic.Keys)
                            {
                                // A file for a built-in language can only replace keys that
                                // already exist, and its other keys are ignored. A file for an
                                // unknown language is added whole.
                                if (!dcAll[lang].ContainsKey(tmpKey)) continue;
                                dcAll[lang][tmpKey] = tmpDic[tmpKey];
                            }
                        }
                        else dcAll.Add(lang, JsonToDictionary.JsonToObject<Dictionary<string, string>>(json));
                    }
                    catch
                    {
                    }
                }


                foreach (string lang in dcAll.Keys)
                {
                    // Only the zh-cn table is exported. It serves as a template holding every key,
                    // after any overrides from its own file.
                    if (lang != @"zh-cn") continue;
                    string langJson = JsonToDictionary.ObjectToJson(dcAll[lang]);
                    // Line breaks are escaped back to literal \r\n, so the written file
                    // round-trips through the replacement in GetMsg.
                    langJson = langJson.Replace("\r\n", "\\r\\n");
                    File.WriteAllText(PublicConfig.LanguageDir + @"\" + lang + @".json", langJson, Encoding.UTF8);
                }
            }
            catch { }
        }
    }
}
