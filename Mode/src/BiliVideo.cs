/*
 * Holds one video's listing data as public get/set properties, including a list of BiliPInfo
 * download entries, and its only logic is the constructor's starting values.
 */
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
namespace Mode {
    public class BiliVideo {
        public string SubSort {
            get;
            set;
        }
        public string Sort {
            get;
            set;
        }
        public string GraphVersion {
            get;
            set;
        }
        public int SqStatus {
            get;
            set;
        }
        public string UpSign {
            get;
            set;
        }
        /// <summary>
        /// Stored as a string, unlike the int Mid on BiliUserInfo.
        /// </summary>
        public string Mid {
            get;
            set;
        }
        public string UpImage {
            get;
            set;
        }
        /// <summary>
        /// The constructor does not set this, so it stays null until a list is assigned, and adding
        /// to it before then throws a NullReferenceException.
        /// </summary>
        public List<BiliPInfo> DownLoadData {
            get;
            set;
        }
        public int LastUpdateTime {
            get;
            set;
        }
        public string Key {
            get;
            set;
        }
        public int Av {
            get;
            set;
        }
        public int MovieID {
            get;
            set;
        }
        public int Cid {
            get;
            set;
        }
        public bool Top {
            get;
            set;
        }
        public int TopTime {
            get;
            set;
        }
        public string Img_Two {
            get;
            set;
        }
        public string Img {
            get;
            set;
        }
        public int AddTime {
            get;
            set;
        }
        public long BilibiliTime {
            get;
            set;//发布时间
        }
        public string Up {
            get;
            set;
        }
        public string Description {
            get;
            set;
        }
        public string Title {
            get;
            set;
        }

        /// <summary>
        /// Sets the five strings Img_Two, Img, Up, Description and Title to empty, so a read such
        /// as Title.Length gives 0 instead of throwing. It also sets the numeric and bool fields to
        /// the values they would hold anyway. SubSort, Sort, GraphVersion, UpSign, Mid, UpImage and
        /// Key stay null.
        /// </summary>
        public BiliVideo() {
            Cid = 0;
            Top = false;
            TopTime = 0;
            Img_Two = "";
            Img = "";
            AddTime = 0;
            BilibiliTime = 0;
            Up = "";
            Description = "";
            Title = "";
        }
    }
}
