/*
 * Keeps a list of JJDownInfo entries in memory, loaded from the JSON file at
 * PublicConfig.DownInfoPath the first time the list is read while empty. Set and Del change only
 * the entries already in memory, and each change rewrites the whole file. Both do nothing until
 * Start is true.
 */
using Mode;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Common
{
    public static class DownListInfo
    {
        public static bool Start = false;

        private readonly static object lockObj =new object();

        private static List<JJDownInfo> _DownListInfo = new List<JJDownInfo>();
        public static List<JJDownInfo> DownListInfoList
        {
            get
            {
                // An empty list triggers a reload on every read, so a missing file or deleting the
                // last entry makes each later read try the file again.
                if (_DownListInfo.Count == 0)
                    try
                    {
                        if (File.Exists(PublicConfig.DownInfoPath))
                        {
                            _DownListInfo = JsonToDictionary.JsonToObject<List<JJDownInfo>>(File.ReadAllText(PublicConfig.DownInfoPath, Encoding.UTF8));
                            // Deserialization can yield null, so an empty list is kept instead.
                            if (_DownListInfo == null)
                                _DownListInfo = new List<JJDownInfo>();
                        }
                    }
                    catch
                    {
                    }
                return _DownListInfo;
            }
        }

        public static void Set(JJDownInfo Info)
        {
            if (!Start) return;
            lock (lockObj)
            {
                // Entries match when their Pinfo serializes to identical JSON, and the first match
                // is replaced in place.
                var n = _DownListInfo.FindIndex(d=>JsonToDictionary.ObjectToJson(d.Pinfo) == JsonToDictionary.ObjectToJson(Info.Pinfo));
                if (n >= 0)
                    _DownListInfo[n] = Info;
                else
                    _DownListInfo.Add(Info);

                // Writing inside the lock keeps concurrent saves from interleaving.
                RefreshToFile();
            }
        }

        public static void Del(JJDownInfo Info)
        {
            if (!Start) return;
            lock (lockObj)
            {
                try
                {
                    var n = _DownListInfo.FindIndex(d => JsonToDictionary.ObjectToJson(d.Pinfo) == JsonToDictionary.ObjectToJson(Info.Pinfo));
                    if (n < 0)
                        return;
                    _DownListInfo.RemoveAt(n);
                    RefreshToFile();
                }
                catch
                {
                }
            }
        }

        static void RefreshToFile()
        {
            // A failed write is ignored, so the file can lag behind the in-memory list.
            try
            {
                var json = JsonToDictionary.ObjectToJson(_DownListInfo);
                File.WriteAllText(PublicConfig.DownInfoPath, json, Encoding.UTF8);
            }
            catch
            {
            }
        }
    }
}
