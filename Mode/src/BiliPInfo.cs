namespace Mode {
    /// <summary>
    /// One part (P) of a video: the item that a download task carries and that DownListInfo
    /// matches by its JSON.
    /// </summary>
    public class BiliPInfo {
        public int Av {
            get;
            set;
        }
        public int Cid {
            get;
            set;
        }
        /// <summary>
        /// When not empty, these cids are fetched instead of Cid.
        /// </summary>
        public int[] Cids {
            get;
            set;
        }
        public int AnimeCid {
            get;
            set;
        }
        public int P {
            get;
            set;
        }
        public string PName {
            get;
            set;
        }
        public string Name {
            get;
            set;
        }
        public string Provinces {
            get;
            set;
        }
        public int Qu {
            get;
            set;
        }
        public bool IsMp4 {
            get;
            set;
        }
        public DownType Type {
            get;
            set;
        }
    }
}
