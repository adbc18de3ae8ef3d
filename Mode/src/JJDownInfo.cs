namespace Mode {
    /// <summary>
    /// A download task: the part to fetch and how. DownListInfo keeps the list of them and
    /// MulitThreadDownload downloads one.
    /// </summary>
    public class JJDownInfo {
        public BiliPInfo Pinfo {
            get;
            set;
        }
        public DownType Type {
            get;
            set;
        }
        public bool Have1080P {
            get;
            set;
        }
        public bool Is1080P {
            get;
            set;
        }
    }
}
