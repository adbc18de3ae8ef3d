/*
 * Holds one user's account details as a plain data object. It has only public auto-implemented
 * get/set properties, with no constructor and no logic, so the code that fills it decides every
 * value.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
namespace Mode {
    public class BiliUserInfo {
        /// <summary>
        /// Stored as an int here, while BiliVideo keeps its Mid as a string, so comparing the two
        /// needs a conversion first.
        /// </summary>
        public int Mid {
            get;
            set;//用户Mid
        }
        /// <summary>
        /// With no constructor, every string property such as this one starts as null and every int
        /// starts at 0 until it is assigned.
        /// </summary>
        public string UName {
            get;
            set;//用户名称
        }
        public string Face {
            get;
            set;//用户头像
        }
        public int Scores {
            get;
            set;//Bili账户积分
        }
        public int Coins {
            get;
            set;//用户硬币
        }
        public int BCoins {
            get;
            set;//BCoins
        }
        public string Sign {
            get;
            set;//用户签名
        }
        /// <summary>
        /// Kept as a long rather than an int, so it can hold values above 2,147,483,647 without
        /// overflow.
        /// </summary>
        public long Jointime {
            get;
            set;//用户加入稿件日期
        }
        public int Level_Info_Next_EXP {
            get;
            set;//用户到下一等级的经验值
        }
        public int Level_Info_Current_Level {
            get;
            set;//用户账户等级
        }
        public int Level_Info_Current_Min {
            get;
            set;//达到这个账户等级需要的经验值
        }
        public int Level_Info_Current_EXP {
            get;
            set;//用户当前经验值
        }
        public int VipType {
            get;
            set;//是否是Vip账户 0非会员 1月大会员 2年度大会员 
        }
        public int VipStatus {
            get;
            set;//会员状态 0正常
        }
        public int Nameplate_Nid {
            get;
            set;//勋章对应的ID
        }
        public string Nameplate_Name {
            get;
            set;//勋章的名称
        }
        public string Nameplate_Image {
            get;
            set;//勋章的图片 大
        }
        public string Nameplate_Image_Small {
            get;
            set;//勋章的图片 小
        }
        /// <summary>
        /// A string even though the Level_Info fields are ints, so numeric comparisons need parsing
        /// first.
        /// </summary>
        public string Nameplate_Level {
            get;
            set;//勋章等级
        }
        public string Nameplate_Condition {
            get;
            set;//取得勋章的方法
        }
        public string UserStatus {
            get;
            set;//账户状态
        }
        public int Official_Verify_Type {
            get;
            set;//账号形态的分类 -1非个人 0个人
        }
        public string Official_Verify_Desc {
            get; 
            set;
        }
    }
}
