/*
 * Holds the program's shared settings as static members of PublicConfig. These include folder and
 * file paths under the startup folder, service URLs, download limits, feature switches and
 * user-agent strings. The static constructor fills them all in one pass, taking each text value
 * from a string looked up by integer id through DecryptString. Many URLs also get a time string
 * from RandomMinute, which is fixed at that moment. Many values are plain mutable fields other
 * code may overwrite, while a few are properties with cached state: the checksum is fetched on
 * first read, the cookie is read from and written to a file, and LogData hands one pending log
 * text at a time from writers to a reader.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// Used only through its static members. The static constructor below assigns them once, after
    /// static field initializers such as _logDataLock have already run.
    /// </summary>
    public struct PublicConfig
    {
        /// <summary>
        /// 配置文件夹路径
        /// </summary>
        public readonly static string ConfigDir;
        /// <summary>
        /// 指令存储路径
        /// </summary>
        public readonly static string OrderExeDir;
        /// <summary>
        /// 软件更新时文件下载文件夹路径
        /// </summary>
        public readonly static string UpdateDir;
        /// <summary>
        /// 语言包文件夹路径
        /// </summary>
        public readonly static string LanguageDir;
        /// <summary>
        /// 语言配置文件存储路径
        /// </summary>
        public readonly static string LanguageSaveFile;
        /// <summary>
        /// log.txt存储文件地址
        /// </summary>
        public readonly static string LogDir;
        /// <summary>
        /// 调试模式标识
        /// </summary>
        public readonly static bool Debug;
        /// <summary>
        /// 显示日志
        /// </summary>
        public readonly static bool ShowLog;
        /// <summary>
        /// Http协议
        /// </summary>
        public readonly static string HttpProt;

        /// <summary>
        /// 下载文件存储位置
        /// </summary>
        public static string DownloadDir;

        /// <summary>
        /// 临时文件存储路径
        /// </summary>
        public readonly static string TempDir;

        /// <summary>
        /// 临时图片保存文件夹
        /// </summary>
        public readonly static string ImgTempDir;

        /// <summary>
        /// 是否下载高清音质的音乐
        /// </summary>
        public const bool HighQualityAudio = true;

        #region[ 更新模块 ]

        /// <summary>
        /// 更新地址
        /// </summary>
        public readonly static string UpdateUrl;

        /// <summary>
        /// 状态控制中心地址
        /// </summary>
        public static string ControlUrl;

        /// <summary>
        /// Both flags are set to true in the static constructor; nothing in this type reads them.
        /// </summary>
        public static bool AnimeDownload;
        public static bool _1080Download;

        /// <summary>
        /// 允许使用下载功能
        /// </summary>
        public static bool Download;

        /// <summary>
        /// 更新批处理路径
        /// </summary>
        public static string UpdateBatFilePath;

        /// <summary>
        /// 下载地址接口
        /// </summary>
        public static string DownloadUrlStart;

        /// <summary>
        /// 自动更新xml索引文件路
        /// </summary>
        public readonly static string AutoUpInfo;
        /// <summary>
        /// ffmpeg文件路径
        /// </summary>
        public readonly static string FFMPEGFilePath;
        /// <summary>
        /// FFMPEG自动更新文件路径
        /// </summary>
        public static string FFMPEGAutoUpdate;
        /// <summary>
        /// FFMPEG更新地址
        /// </summary>
        public static string FFMPEGUpdateUrlPath;
        /// <summary>
        /// 解压组件路径
        /// </summary>
        public readonly static string UnzipFilePath;
        /// <summary>
        /// 解压组件地址
        /// </summary>
        public readonly static string UnzipUrlPath;

        /// <summary>
        /// Backing store for FFMPEGFileMD5. The static constructor sets it to string.Empty, which
        /// the getter treats as not fetched yet.
        /// </summary>
        private static string _ffmpegFileMD5;

        /// <summary>
        /// FFmpeg文件MD5获取地址
        /// </summary>
        public readonly static string FFMPEGFileMD5Url;

        /// <summary>
        /// FFmpeg文件MD5
        /// </summary>
        public static string FFMPEGFileMD5
        {
            // The first read calls NewC.GET_HTTP with FFMPEGFileMD5Url and caches the reply, and
            // later reads return the cached text. If the reply is itself empty, the cache still
            // equals string.Empty, so the next read fetches again.
            get
            {
                if (_ffmpegFileMD5 == string.Empty)
                {
                    // The URL carries the time suffix taken when the type was initialized, not the
                    // time of this request.
                    _ffmpegFileMD5 = NewC.GET_HTTP(FFMPEGFileMD5Url, "", false);
                }

                return _ffmpegFileMD5;
            }

            // Assigning string.Empty makes the next read fetch again. Null is returned as it is,
            // because it does not equal string.Empty.
            set
            {
                _ffmpegFileMD5 = value;
            }
        }
        #endregion

        #region[ 直播间弹幕功能 ]
        /// <summary>
        /// Danmu2Ass文件路径
        /// </summary>
        public readonly static string Danmu2AssFilePath;
        #endregion

        /// <summary>
        /// IronPython模块
        /// </summary>
        public static readonly string IronPythonModules;

        /// <summary>
        /// Like its neighbours, this is OrderExeDir followed by a looked-up name.
        /// MicrosoftScriptingMetadataUrlPath beside it is a looked-up string with the init-time
        /// suffix.
        /// </summary>
        public static readonly string MicrosoftDynamic;

        public static readonly string MicrosoftScriptingAspNet;

        public static readonly string MicrosoftScripting;

        public static readonly string MicrosoftScriptingMetadata;

        public static string MicrosoftScriptingMetadataUrlPath;

        /// <summary>
        /// 获取背景信息地址
        /// </summary>
        public readonly static string BgInfoUrl;

        /// <summary>
        /// 加入我们链接
        /// </summary>
        public readonly static string JoinUsUrl;

        /// <summary>
        /// 广告页面加载接口
        /// </summary>
        public readonly static string AdJsonUrl;

        /// <summary>
        /// 加载背景图片json路径
        /// </summary>
        public readonly static string BgConfigPath;

        /// <summary>
        /// 动态背景图风景目录
        /// </summary>
        public readonly static string BgImagePath;
        public readonly static string DIYBgPath;

        #region[ 启动CNZZ的自动更踪 ]
        /// <summary>
        /// CNZZ自动跟踪接口
        /// </summary>
        public readonly static string CNZZUrl;
        #endregion


        /// <summary>
        /// 长度标识
        /// </summary>
        public readonly static double DLength;

        /// <summary>
        /// 本地配置文件路径
        /// </summary>
        public readonly static string ConfigFilePath;

        /// <summary>
        /// 我的下载地址前缀
        /// </summary>
        public readonly static string ShowFilepath;

        /// <summary>
        /// 是否任务清空
        /// </summary>
        public static bool TaskBlank;


        /// <summary>
        /// 获取弹幕
        /// </summary>
        public static bool GetBarrage;

        /// <summary>
        /// curl下载工具路径
        /// </summary>
        public readonly static string CurlPath;
        /// <summary>
        /// curlMD5
        /// </summary>
        public static string CurlMd5;
        /// <summary>
        /// curlSSL下载工具路径
        /// </summary>
        public readonly static string CurlSSLPath;
        /// <summary>
        /// curlSSL下载工具MD5
        /// </summary>
        public static string CurlSSLMd5;
        /// <summary>
        /// curl下载地址
        /// </summary>
        public static string CurlDownUrl;
        /// <summary>
        /// curlSSL下载地址
        /// </summary>
        public static string CurlSSLDownUrl;
        /// <summary>
        /// curl下载类型
        /// </summary>
        public static bool CurlDownType;

        /// <summary>
        /// 是否强制开启下载
        /// </summary>
        public static bool ForcedEnabled;
        /// <summary>
        /// 最大下载任务数
        /// </summary>
        public static int MaxTask;

        /// <summary>
        /// 同步锁，给NowTask枷锁
        /// </summary>
        public static object NowTask_lock;
        /// <summary>
        /// 当前开启的线程个数
        /// </summary>
        public static int NowTask ;

        /// <summary>
        /// 最大下载线程数
        /// </summary>
        public static int MaxDownThreadNum ;

        /// <summary>
        /// 是否启用速度模式
        /// </summary>
        public static bool speedMode;
        /// <summary>
        /// 速度模式下最大速度
        /// </summary>
        public static float MaxSpeed;

        /// <summary>
        /// 一次性完成最大下载错误次数
        /// </summary>
        public static int MaxDownloadErrorNum ;

        /// <summary>
        /// 下载速度
        /// </summary>
        public static float NewMaxSpeed;

        /// <summary>
        /// 展示下载提示消息
        /// </summary>
        public static bool ShowDownTips;

        /// <summary>
        /// 完成下载时是否播放声音提示
        /// </summary>
        public static bool PlayDownedSound;

        /// <summary>
        /// 下载任务表保存路径，xml
        /// </summary>
        public static string HistoryPath;

        /// <summary>
        /// 下载任务列表，json
        /// </summary>
        public static string HistoryListPath;

        /// <summary>
        /// 监视剪贴板
        /// </summary>
        public static bool MonitorClip;

        /// <summary>
        /// 监视剪贴板，打开主窗口
        /// </summary>
        public static bool MonitorClip_AutoOpen;

        /// <summary>
        /// PPS轻量模式，无广告
        /// </summary>
        public static bool LowProfile;


        /// <summary>
        /// CloseFIPS.exe文件路径
        /// </summary>
        public static string CloseFIPSPath;

        /// <summary>
        /// CloseFIPS.exe文件大小
        /// </summary>
        public static int CloseFIPSFileLength;

        /// <summary>
        /// CloseFIPS.exe文件地址
        /// </summary>
        public static string CloseFIPSUrl;

        /// <summary>
        /// Bilibili文件路径
        /// </summary>
        public static string BilibiliCookieFilePath;

        /// <summary>
        /// Cache for BilibiliCookie. It starts as the empty string, which the getter uses to decide
        /// whether to load from BilibiliCookieFilePath.
        /// </summary>
        private static string _bilibiliCookie;

        /// <summary>
        /// Bilibili cookie
        /// </summary>
        public static string BilibiliCookie
        {
            // Loads once: when the cache is empty and the file exists, the file's UTF-8 text goes
            // through Aes.Decrypt_AES and the result is cached. Any exception from reading or
            // decrypting is swallowed. In that case the getter returns the cache unchanged,
            // usually the empty string, and the next read tries again.
            get
            {
                try
                {
                    if (_bilibiliCookie == "" && File.Exists(BilibiliCookieFilePath))
                    {
                        _bilibiliCookie = Aes.Decrypt_AES(File.ReadAllText(BilibiliCookieFilePath, Encoding.UTF8));
                    }
                }
                catch
                {
                }

                return _bilibiliCookie;
            }

            set
            {
                // The cache is updated before the file write. If the write fails, the new value is
                // still used for the rest of this run but is not there at the next start.
                _bilibiliCookie = value;
                try
                {
                    // Written through Aes.Encrypt_AES as UTF-8, mirroring the getter, so a later
                    // run reads it back through Aes.Decrypt_AES.
                    File.WriteAllText(BilibiliCookieFilePath, Aes.Encrypt_AES(value), Encoding.UTF8);
                }
                catch
                {
                }
            }
        }

        #region[ bilibili直播连接地址解析及网络连接 ]
        /// <summary>
        /// 是否登录(bliveproxy接口)
        /// </summary>
        public static bool BilibiliIsLogin;

        #region[ bilbili开放直播平台 ]
        /// <summary>
        /// 开放直播平台申请的AppId
        /// </summary>
        public static string AppID;
        /// <summary>
        /// 开放直播平台申请的SK
        /// </summary>
        public static string SK;
        /// <summary>
        /// 下载任务列表，json
        /// </summary>
        public static string DownInfoPath;
        /// <summary>
        /// 下载任务列表-备份文件，json
        /// </summary>
        public static string DownInfoPathBak;
        /// <summary>
        /// live.fm音频格式
        /// </summary>
        public static string AudioFormat;

        /// <summary>
        /// extractAudio文件路径
        /// </summary>
        public static string ExtractAudioFilePath;
        /// <summary>
        /// extractMp4文件路径
        /// </summary>
        public static string ExtractMp4FilePath;
        #endregion
        #endregion

        /// <summary>
        /// 需要登录才出的key
        /// </summary>
        public static string[] NeedLoginKeys ;

        /// <summary>
        /// 协议注册配置文件路径
        /// </summary>
        public static string RegProtocolConfigPath;
        /// <summary>
        /// 协议注册配置文件是否存在
        /// </summary>
        public static bool RegProtocolExists;
        /// <summary>
        /// 点击解析次数记录
        /// </summary>
        public static List<string> analysisClickList;

        /// <summary>
        /// 当前选择的语言(CN/EN...)
        /// </summary>
        public static string Language;

        /// <summary>
        /// 是否支持JJ_Get函数
        /// </summary>
        public static bool JJ_Get;

        /// <summary>
        /// PC端UserAgent
        /// </summary>
        public static string HTTP_UserAgent;

        /// <summary>
        /// 移动端端UserAgent
        /// </summary>
        public static string HTTP_UserAgentMobile;

        /// <summary>
        ///客户端端登录UserAgent
        /// </summary>
        public static string HTTP_UserAgentLogin;

        /// <summary>
        /// 语言
        /// </summary>
        public static string Accept_Language;

        public static bool FileNameAppendSource;


        public static string SocketAddress;
        public static int SocketPort;

        /// <summary>
        /// 使用我们的代理服务器
        /// </summary>
        public static bool UseHelpClient;

        /// <summary>
        /// 下载完成后自动将flv格式转为mp4
        /// </summary>
        public static bool AutoFlvToMp4;

        /// <summary>
        /// Single-slot buffer behind LogData; the empty string means no entry is waiting.
        /// </summary>
        private static string _logData;

        /// <summary>
        /// Its field initializer runs before the static constructor body, so the lock object exists
        /// before LogData can be set.
        /// </summary>
        private static readonly object _logDataLock = new object();

        /// <summary>
        /// The three repair collections use the same two keys. QA_AutoRepair maps each key to a
        /// path under OrderExeDir, and QA_AutoRepairDown maps it to a looked-up string plus a
        /// Random suffix.
        /// </summary>
        public static Dictionary<string, string> QA_AutoRepair;
        public static Dictionary<string, string> QA_AutoRepairDown;
        /// <summary>
        /// Holds only the second of the two keys used by the dictionaries above.
        /// </summary>
        public static List<string> QA_AutoRepairRestart;

        public static bool LiveAutoGetAward;
        public static bool LiveAutoSign;

        /// <summary>
        /// Filled with four looked-up strings in the static constructor.
        /// </summary>
        public static string[] NetworkTestErrorKey;

        public static bool MinWindowAutoHide;

        public static bool AllowToShutdownWhenFinished;
        public static string WhatAboutShutdownWhenFinished;

        public static bool _1080P;

        public static bool NotShowAD;

        /// <summary>
        /// 随机数字串
        /// </summary>
        public static string Random
        {
            get
            {
                // Builds a digit string from PublicVar.Random. The invariant culture writes '.' as
                // the decimal mark, so for a value such as 0.4821 the text "0.4821" becomes "4821"
                // after Substring(2). Each read draws a new number.
                return PublicVar.Random.NextDouble().ToString(CultureInfo.InvariantCulture).Substring(2);
            }
        }

        /// <summary>
        /// 按当前时间生成的时间串
        /// </summary>
        public static string RandomMinute
        {
            get
            {
                // Formats the current local time with a looked-up format string. The constructor
                // reads it while setting each URL, so every suffix is frozen at type
                // initialization rather than refreshed per request.
                return DateTime.Now.ToString(DecryptString(27162));
            }
        }

        /// <summary>
        /// A one-entry mailbox between code that assigns it and code that reads it.
        /// </summary>
        public static string LogData
        {
            get
            {
                string data = _logData;
                // Reading hands back the waiting text and empties the slot, so each entry is
                // returned once. With nothing waiting, it returns the empty string.
                _logData = "";
                return data;
            }

            set
            {
                // When ShowLog is false, assigned text is dropped without waiting. ShowLog is
                // fixed at startup by whether a file exists.
                if (!ShowLog)
                {
                    return;
                }

                // Writers take turns, so two of them never fill the slot at once.
                lock (_logDataLock)
                {
                    // Waits in 10 ms steps until a read has taken the previous entry. The lock is
                    // held meanwhile, so if nothing reads, this writer and every later one stay
                    // here.
                    while (_logData != "")
                    {
                        Thread.Sleep(10);
                    }

                    // Assigning the empty string leaves the slot looking empty, so it queues
                    // nothing and does not block the next writer.
                    _logData = value;
                }
            }
        }

        /// <summary>
        /// Assigns every static field in one pass, and the order matters because several values are
        /// built from ones set earlier: ConfigDir, OrderExeDir, TempDir and LanguageDir. An
        /// unassigned static string is still null, and null plus a string yields just that string.
        /// Moving a dependent line above its base would therefore quietly give a path without its
        /// base folder instead of throwing.
        /// </summary>
        static PublicConfig()
        {
            // Called first, before any DecryptString lookup or field assignment in this
            // constructor.
            YiXFJwlx5CFIL8qJAp.x4MdXmsWAHBM5QlwE3.rUqH5DgzZn4cS();

            // Application.StartupPath has no trailing separator, and none is inserted here, so
            // each path is the startup folder followed directly by its looked-up suffix.
            ConfigDir = Application.StartupPath + DecryptString(27190);
            OrderExeDir = Application.StartupPath + DecryptString(27208);
            UpdateDir = Application.StartupPath + DecryptString(27230);
            LanguageDir = Application.StartupPath + DecryptString(27248);
            LanguageSaveFile = LanguageDir + DecryptString(27270);
            LogDir = Application.StartupPath + DecryptString(25882);
            // Debug and ShowLog depend only on whether a file exists under the startup folder,
            // checked once here. Creating or deleting that file later has no effect until the next
            // start.
            Debug = File.Exists(Application.StartupPath + DecryptString(27292));
            ShowLog = File.Exists(Application.StartupPath + DecryptString(27314));
            // Major version 6 and later means Windows Vista onward; older systems get the other
            // looked-up string.
            HttpProt = Environment.OSVersion.Version.Major >= 6 ? DecryptString(23384) : DecryptString(23398);
            DownloadDir = Application.StartupPath + DecryptString(27342);
            TempDir = Application.StartupPath + DecryptString(27364);
            ImgTempDir = TempDir + DecryptString(27378);

            // Readonly URL fields such as UpdateUrl cannot change after this constructor.
            // ControlUrl and the other plain static fields can be overwritten by other code.
            UpdateUrl = DecryptString(27390) + RandomMinute;
            ControlUrl = DecryptString(27486) + RandomMinute;
            AnimeDownload = true;
            _1080Download = true;
            Download = true;
            UpdateBatFilePath = Application.StartupPath + DecryptString(27588);
            DownloadUrlStart = DecryptString(27614);
            AutoUpInfo = DecryptString(27682) + RandomMinute;
            FFMPEGFilePath = OrderExeDir + DecryptString(27782);
            FFMPEGAutoUpdate = OrderExeDir + DecryptString(27808);
            FFMPEGUpdateUrlPath = DecryptString(27848) + RandomMinute;
            UnzipFilePath = Application.StartupPath + DecryptString(27962);
            UnzipUrlPath = DecryptString(27986) + RandomMinute;
            // Setting string.Empty here makes the first read of FFMPEGFileMD5 fetch the checksum.
            _ffmpegFileMD5 = string.Empty;
            FFMPEGFileMD5Url = DecryptString(28084) + RandomMinute;

            Danmu2AssFilePath = OrderExeDir + DecryptString(28182);

            IronPythonModules = OrderExeDir + DecryptString(28228);
            MicrosoftDynamic = OrderExeDir + DecryptString(28278);
            MicrosoftScriptingAspNet = OrderExeDir + DecryptString(28326);
            MicrosoftScripting = OrderExeDir + DecryptString(28392);
            MicrosoftScriptingMetadata = OrderExeDir + DecryptString(28444);
            MicrosoftScriptingMetadataUrlPath = DecryptString(28514) + RandomMinute;

            BgInfoUrl = DecryptString(28652) + RandomMinute;
            JoinUsUrl = DecryptString(28750) + RandomMinute;
            AdJsonUrl = DecryptString(28848) + RandomMinute;
            BgConfigPath = ConfigDir + DecryptString(28940);
            BgImagePath = ConfigDir + DecryptString(28962);
            DIYBgPath = ConfigDir + DecryptString(28982);
            CNZZUrl = DecryptString(29016) + Assembly.GetExecutingAssembly().GetName().Version.ToString(3);

            DLength = 5d;
            ConfigFilePath = ConfigDir + DecryptString(29124);
            ShowFilepath = Application.StartupPath + DecryptString(29150);
            TaskBlank = true;
            GetBarrage = false;

            CurlPath = OrderExeDir + DecryptString(29164);
            CurlMd5 = DecryptString(29186);
            CurlSSLPath = OrderExeDir + DecryptString(29254);
            CurlSSLMd5 = DecryptString(29286);
            CurlDownUrl = DecryptString(29354) + RandomMinute;
            CurlSSLDownUrl = DecryptString(29442) + RandomMinute;
            CurlDownType = false;

            ForcedEnabled = false;
            // Download defaults: one task at a time, three threads, speed mode on with MaxSpeed
            // 1.5, and up to 60 download errors. NewMaxSpeed starts at 0.
            MaxTask = 1;
            // A plain object created here so that it exists once the type is initialized; NowTask
            // starts at 0 alongside it.
            NowTask_lock = new object();
            NowTask = 0;
            MaxDownThreadNum = 3;
            speedMode = true;
            MaxSpeed = 1.5f;
            MaxDownloadErrorNum = 60;
            NewMaxSpeed = 0f;
            ShowDownTips = true;
            PlayDownedSound = false;
            HistoryPath = ConfigDir + DecryptString(29540);
            HistoryListPath = ConfigDir + DecryptString(29570);
            MonitorClip = true;
            MonitorClip_AutoOpen = false;
            LowProfile = false;

            CloseFIPSPath = OrderExeDir + DecryptString(29608);
            CloseFIPSFileLength = 11264;
            // The suffix here is a fresh System.Random value, not the PublicVar.Random used by the
            // Random property.
            CloseFIPSUrl = DecryptString(29640) + new System.Random().NextDouble();

            BilibiliCookieFilePath = ConfigDir + DecryptString(29738);
            // Starting empty makes the first read of BilibiliCookie try the file at
            // BilibiliCookieFilePath.
            _bilibiliCookie = "";
            BilibiliIsLogin = false;
            AppID = DecryptString(29760);
            SK = DecryptString(29800);
            DownInfoPath = ConfigDir + DecryptString(29868);
            DownInfoPathBak = ConfigDir + DecryptString(29888);
            AudioFormat = DecryptString(29916);
            ExtractAudioFilePath = Application.StartupPath + DecryptString(29926);
            ExtractMp4FilePath = Application.StartupPath + DecryptString(29976);

            NeedLoginKeys = new string[] { DecryptString(30022), DecryptString(30104), DecryptString(30126) };
            RegProtocolConfigPath = ConfigDir + DecryptString(30200);
            // Checked once here, so a file written at RegProtocolConfigPath later is not reflected
            // until the next start.
            RegProtocolExists = File.Exists(RegProtocolConfigPath);
            // Starts as an empty list that other code may add to.
            analysisClickList = new List<string>();
            Language = "";
            JJ_Get = false;
            HTTP_UserAgent = DecryptString(30228);
            HTTP_UserAgentMobile = DecryptString(30462);
            HTTP_UserAgentLogin = DecryptString(30522);
            Accept_Language = DecryptString(30624);
            FileNameAppendSource = true;
            SocketAddress = DecryptString(30638);
            SocketPort = 10010;
            UseHelpClient = false;
            AutoFlvToMp4 = true;
            // Starting with an empty slot lets the first LogData assignment go through without
            // waiting.
            _logData = "";

            // The second entry uses the same lookup id after OrderExeDir as CloseFIPSPath, so its
            // value is that same path.
            QA_AutoRepair = new Dictionary<string, string>()
            {
                { DecryptString(30670), OrderExeDir + DecryptString(30732) },
                { DecryptString(30770), OrderExeDir + DecryptString(29608) }
            };
            // Random is read once per entry here, so each stored string keeps the digits drawn at
            // initialization, and the two entries get separate draws. The second entry's base
            // string uses the same lookup id as CloseFIPSUrl.
            QA_AutoRepairDown = new Dictionary<string, string>()
            {
                { DecryptString(30670), DecryptString(30818) + Random },
                { DecryptString(30770), DecryptString(29640) + Random }
            };
            // Lists only the key of the entry that points at the CloseFIPSPath file.
            QA_AutoRepairRestart = new List<string>() { DecryptString(30770) };

            LiveAutoGetAward = true;
            LiveAutoSign = true;
            // Filled with four looked-up strings; nothing in this type reads them.
            NetworkTestErrorKey = new string[] { DecryptString(30952), DecryptString(31022), DecryptString(31086), DecryptString(31160) };
            MinWindowAutoHide = true;
            // Shutdown after finishing starts off, and its chosen action starts as the empty
            // string.
            AllowToShutdownWhenFinished = false;
            WhatAboutShutdownWhenFinished = "";
            _1080P = true;
            NotShowAD = true;
        }

        /// <summary>
        /// Every text value in this type is looked up here by integer id. Ids 29608 and 29640 are
        /// used twice, which ties the second QA_AutoRepair and QA_AutoRepairDown entries to
        /// CloseFIPSPath and CloseFIPSUrl.
        /// </summary>
        private static string DecryptString(int id)
        {
            // The cast throws InvalidCastException if the lookup returns a non-string object; a
            // null result passes through as null.
            return (string)r52AZ4E1WZbmr1IE47.WuJjrDpeSTI4RPCdNa.D0ZaT7Tjlr(id);
        }
    }
}
