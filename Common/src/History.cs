/*
 * Keeps a most-recent-first history of string values keyed by type and number in two shared
 * PublicVar collections: Histroy maps each key to its value and HistoryList orders the keys.
 * AddHistory, DeleteHistory and DeleteAllHistory each end by writing both collections to disk
 * through SaveHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Common
{
    public static class History
    {
        public static void AddHistory(int av, string type, string value)
        {
            // Any failure here, including one while saving, is swallowed, and the caller gets no
            // signal.
            try
            {
                // For type "Movie" and av 3 this gives "[Movie][3]", so adding the same pair again
                // overwrites the earlier value.
                string key = string.Format("[{0}][{1}]", type, av);

                if (!PublicVar.Histroy.ContainsKey(key))
                {
                    PublicVar.Histroy.Add(key, value);
                }
                else PublicVar.Histroy[key] = value;

                // Removes every earlier copy of the key, so after the insert below it appears
                // once, at the front.
                bool existsKey = PublicVar.HistoryList.Remove(key);

                while (existsKey)
                {
                    existsKey = PublicVar.HistoryList.Remove(key);
                }

                PublicVar.HistoryList.Insert(0, key);

                if (PublicVar.HistoryList.Contains(value))
                {
                    PublicVar.HistoryList.Remove(value);
                }

                // Only one entry is dropped per call, which holds the list at 100 when it grows by
                // one key at a time.
                if (PublicVar.HistoryList.Count > 100)
                {
                    string oldestKey = PublicVar.HistoryList[PublicVar.HistoryList.Count - 1];
                    PublicVar.Histroy.Remove(oldestKey);
                    PublicVar.HistoryList.Remove(oldestKey);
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
                string historyJson = JsonToDictionary.ObjectToJson(PublicVar.Histroy);

                // The dictionary and the key order go to separate files, and each file is fully
                // rewritten on every save.
                System.IO.File.WriteAllText(PublicConfig.HistoryPath, historyJson, Encoding.UTF8);

                string listJson = JsonToDictionary.ObjectToJson(PublicVar.HistoryList);

                System.IO.File.WriteAllText(PublicConfig.HistoryListPath, listJson, Encoding.UTF8);
            }
            catch { }
        }
    }
}
