using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Mode;

namespace Common
{
    /// <summary>
    /// Process-wide state, filled at start. Random comes first: PublicConfig's static constructor
    /// reads it part-way through, and the history below reads PublicConfig's paths.
    /// </summary>
    public static class PublicVar
    {
        public static Random Random = new Random();

        public static bool IsExit = false;

        /// <summary>
        /// cid to the parse scheme that last worked for it
        /// </summary>
        public static Dictionary<int, string> ParseType = new Dictionary<int, string>();

        public static BiliUserInfo UserInfo = new BiliUserInfo();

        /// <summary>
        /// Bytes read by all downloads in the current second; the speed limit waits while it is
        /// over the limit, and the timer below sets it back to zero every second.
        /// </summary>
        public static long DownLength = 0;

        private static readonly Timer DownLengthReset = new Timer(state => DownLength = 0, null, 1000, 1000);

        /// <summary>
        /// History key to value, as History.SaveHistory writes it to PublicConfig.HistoryPath
        /// </summary>
        public static Dictionary<string, string> Histroy = Load<Dictionary<string, string>>(PublicConfig.HistoryPath);

        /// <summary>
        /// History keys, newest first, as History.SaveHistory writes them to PublicConfig.HistoryListPath
        /// </summary>
        public static List<string> HistoryList = Load<List<string>>(PublicConfig.HistoryListPath);

        private static T Load<T>(string path) where T : class, new()
        {
            try
            {
                if (File.Exists(path))
                    return JsonToDictionary.JsonToObject<T>(File.ReadAllText(path, Encoding.UTF8)) ?? new T();
            }
            catch
            {
            }
            return new T();
        }
    }
}
