namespace Mode {
    /// <summary>
    /// One segment of a download, with the mirror addresses that serve it.
    /// </summary>
    public class DownInfoDurl {
        public int Order {
            get;
            set;
        }
        public long Length {
            get;
            set;
        }
        public long Size {
            get;
            set;
        }
        public bool VideoAndAudio {
            get;
            set;
        }
        public string[] Urls {
            get;
            set;
        }
    }
}
