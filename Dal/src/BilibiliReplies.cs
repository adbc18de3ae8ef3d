using System.Collections.Generic;

namespace Dal
{
    /// <summary>
    /// The reply shapes that Data reads, filled by JsonToDictionary.JsonToObject (names match the
    /// JSON keys, case aside).
    /// </summary>
    public static partial class Bilibili
    {
        /// <summary>
        /// The video view reply; List holds the parts by their index.
        /// </summary>
        public class BiliVideoView
        {
            public string Title { get; set; }
            public string Description { get; set; }
            public string Author { get; set; }
            public string Face { get; set; }
            public string Pic { get; set; }
            public string TypeName { get; set; }
            public Dictionary<string, BiliVideoPage> List { get; set; }
        }

        public class BiliVideoPage
        {
            public long CID { get; set; }
            public int Page { get; set; }
            public string Part { get; set; }
        }

        /// <summary>
        /// The initial state that a video page carries as JSON.
        /// </summary>
        public class BiliHtmlInitialState
        {
            public BiliVideoData VideoData { get; set; }
        }

        public class BiliVideoData
        {
            public List<BiliVideoPage> Pages { get; set; }
        }

        /// <summary>
        /// The uploader lookup reply.
        /// </summary>
        public class BiliUpInfo
        {
            public BiliUpData Data { get; set; }
        }

        public class BiliUpData
        {
            public string Face { get; set; }
        }
    }
}
