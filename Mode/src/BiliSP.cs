using System.Collections;
namespace Mode {
    /// <summary>
    /// A bangumi season; Season and Episodes hold the parsed JSON lists as they came.
    /// </summary>
    public class BiliSP {
        public int SpID {
            get;
            set;
        }
        public int MeID {
            get;
            set;
        }
        public string Title {
            get;
            set;
        }
        public string Cover {
            get;
            set;
        }
        public string Description {
            get;
            set;
        }
        public int IsFinish {
            get;
            set;
        }
        public int IsStared {
            get;
            set;
        }
        public int Weekday {
            get;
            set;
        }
        /// <summary>
        /// Kept as text. Nothing in this class parses it into a date.
        /// </summary>
        public string CreateTime {
            get;
            set;
        }
        /// <summary>
        /// Each element is the Dictionary&lt;string, object&gt; that JsonToDictionary makes of a
        /// JSON object, so elements must be cast to that type.
        /// </summary>
        public ArrayList Season {
            get;
            set;
        }
        public ArrayList Episodes {
            get;
            set;
        }
        public string Provinces {
            get;
            set;
        }
    }
}
