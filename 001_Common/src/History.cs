using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Common
{
    /// <summary>
    /// Keeps PublicVar.Histroy (key to value) and PublicVar.HistoryList (keys, newest first) in
    /// step and writes both to disk after every change.
    /// </summary>
    public static class History
    {
        public static void AddHistory(int av, string type, string value)
        {
            try
            {
                // Builds the key as "[type][av]", so one entry exists per type and av pair and a
                // repeat overwrites its value.
                string b = string.Format("[{0}][{1}]", type, av);

                bool createKey = !PublicVar.Histroy.ContainsKey(b);

                if (createKey)
                {
                    PublicVar.Histroy.Add(b, value);
                }
                else PublicVar.Histroy[b] = value;

                // Removes every copy of the key before putting it back at the front, so a re-added
                // entry moves to position 0.
                bool existsKey = PublicVar.HistoryList.Remove(b);

                while (existsKey)
                {
                    existsKey = PublicVar.HistoryList.Remove(b);
                }

                PublicVar.HistoryList.Insert(0, b);

                var existsValue = PublicVar.HistoryList.Contains(value);

                if (existsValue)
                {
                    PublicVar.HistoryList.Remove(value);
                }

                // At most one entry is dropped per call, so the list stays capped at 100 only when
                // it was at or under 100 before.
                bool overCount = PublicVar.HistoryList.Count > 100;

                if (overCount)
                {
                    // Removes the oldest key from both collections so the dictionary never keeps a
                    // value for a key no longer listed.
                    string removeB = PublicVar.HistoryList[PublicVar.HistoryList.Count - 1];
                    PublicVar.Histroy.Remove(removeB);
                    PublicVar.HistoryList.Remove(removeB);
                }

                SaveHistory();
            }
            catch { }
            
        }

        public static void DeleteAllHistory()
        {
            PublicVar.Histroy.Clear();

            PublicVar.HistoryList.Clear();

            SaveHistory();
        }

        public static void DeleteHistory(string Key)
        {
            PublicVar.Histroy.Remove(Key);

            PublicVar.HistoryList.Remove(Key);

            SaveHistory();
        }


        public static void SaveHistory()
        {
            try
            {
                string json1 = JsonToDictionary.ObjectToJson(PublicVar.Histroy);

                // Writes the values file and then the order file; if the first write fails, the
                // second is skipped too.
                System.IO.File.WriteAllText(PublicConfig.HistoryPath, json1, Encoding.UTF8);

                string json = JsonToDictionary.ObjectToJson(PublicVar.HistoryList);

                System.IO.File.WriteAllText(PublicConfig.HistoryListPath, json, Encoding.UTF8);
            }
            catch { }
        }
    }
}
