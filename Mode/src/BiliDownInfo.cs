using System.Collections.Generic;
namespace Mode {
    /// <summary>
    /// The download addresses found for one cid.
    /// </summary>
    public class BiliDownInfo {
        public int CID {
            get;
            set;
        }
        public List<DownInfoDurl> Durls {
            get;
            set;
        }
        public bool IsMobile {
            get;
            set;
        }
        public bool Is1080P {
            get;
            set;
        }
    }
}
