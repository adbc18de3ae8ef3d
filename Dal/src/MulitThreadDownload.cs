/*
 * Downloads one entry of a video's download info to a file by splitting it into byte ranges that
 * are fetched on parallel threads. Start launches a speed-reset loop and DownloadThread.
 * DownloadThread resolves mirror URLs through GetDownUrls, which also sets fileSize via
 * FilterUrls, then checks for an existing file and for disk space, and starts one DownloadPart
 * thread per range. Each DownloadPart fetches its range in pieces through DownloadRange, joins the
 * pieces with MergeFiles and reports to PartCompleted, where the last thread to finish merges the
 * part files into filePath. Callers read progress and outcome from the public flags and counters,
 * and StopDownload closes every registered stream and aborts the part threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Common;
using Mode;
using RestSharp;
using Method = RestSharp.Method;
using Interlocked = System.Threading.Interlocked;
using Thread = System.Threading.Thread;

namespace Dal
{
    public class MulitThreadDownload
    {
        #region 变量

        /// <summary>
        /// Checked by DownloadPart, DownloadRange and the response writer. Once it is true they
        /// stop reading and return, and DownloadPart then runs StopDownload.
        /// </summary>
        public bool isPause;

        public bool isMerge;

        /// <summary>
        /// Set together with errorMsg when URLs, disk space or a piece fail. A piece failure seen
        /// while already paused leaves it false, so a user pause is not reported as an error.
        /// </summary>
        public bool isError;

        /// <summary>
        /// Set when the target file already has the expected size, or after the final merge in
        /// PartCompleted.
        /// </summary>
        public bool isComplete;

        /// <summary>
        /// Ends the SpeedResetThread loop. It is set by StopDownload, on an already complete file,
        /// and after the final merge.
        /// </summary>
        public bool isExit;

        /// <summary>
        /// Bytes added across all threads. Retries subtract what they had counted.
        /// </summary>
        public long allDownloadSize;

        /// <summary>
        /// Taken from the Content-Length of the first candidate URL in FilterUrls and zero until
        /// then, which keeps Progress at 0.
        /// </summary>
        public long fileSize;

        /// <summary>
        /// Index into the Durls list returned for the video; it selects which entry this instance
        /// fetches.
        /// </summary>
        public readonly int partIndex;

        public string errorMsg;

        /// <summary>
        /// Status text shown while MergeFiles runs, such as which piece of how many is being
        /// merged.
        /// </summary>
        public string moreMsg;

        private readonly Random r = new Random();

        private readonly JJDownInfo dInfo;

        private readonly string filePath;

        /// <summary>
        ///     日志文件的路径
        /// </summary>
        private readonly string logPath;

        /// <summary>
        /// Part-file paths in range order. The final merge concatenates them in this order, so
        /// entry i must hold the bytes of range i.
        /// </summary>
        private readonly List<string> tempList;

        private readonly List<Thread> threads;

        /// <summary>
        /// Last non-empty filtered URL list. GetDownUrls falls back to it when a new filter pass
        /// keeps nothing or an exception occurs.
        /// </summary>
        private List<string> downUrls;

        private readonly int threadNum;

        /// <summary>
        /// Count of finished part threads. It is changed only under exitLock and compared with
        /// threadNum.
        /// </summary>
        private int threadExitNum;

        private readonly object exitLock;

        /// <summary>
        /// Zeroed every second by SpeedResetThread; the response writer waits while it is above its
        /// threshold.
        /// </summary>
        private long oldAllDownloadSize;

        /// <summary>
        /// Taken from the download info in GetDownUrls. When true, requests use the mobile user
        /// agent and send no Referer; otherwise they use the desktop agent plus a video-page
        /// Referer.
        /// </summary>
        private bool isMobile;

        public float Progress
        {
            get
            {
                // A zero size on either side gives 0, which also avoids dividing by a fileSize
                // that is not known yet.
                if (allDownloadSize == 0 || fileSize == 0)
                {
                    return 0.0f;
                }
                // Percentage of bytes received: for example, 250 of 1000 bytes gives 25.
                return
                    (float)allDownloadSize / fileSize * 100;
            }
        }

        /// <summary>
        /// Every piece stream opened by DownloadRange, locked on itself, so that StopDownload can
        /// close them from another thread and make writes in progress fail.
        /// </summary>
        private readonly List<FileStream> fileStreams;

        public delegate void SystemDelegateFilterUrl(List<string> tempUrl, List<string> downUrls);

        /// <summary>
        /// Static, so it is shared by all instances; GetDownUrls points it at this instance's
        /// FilterUrls just before each call.
        /// </summary>
        private static SystemDelegateFilterUrl filterUrlDelegate;

        #endregion

        #region 构造

        /// <summary>
        ///     构造
        /// </summary>
        public MulitThreadDownload(string _savePath, JJDownInfo DInfo, int _partIndex = 0)
        {
            isMerge = false;
            errorMsg = string.Empty;
            moreMsg = string.Empty;
            tempList = new List<string>();
            threads = new List<Thread>();
            downUrls = new List<string>();
            // Fixed at construction; it sets both the number of ranges and the number of part
            // threads.
            threadNum = PublicConfig.MaxDownThreadNum;
            threadExitNum = 0;
            exitLock = new object();
            isMobile = false;
            fileStreams = new List<FileStream>();
            partIndex = _partIndex;
            dInfo = DInfo;
            filePath = _savePath;
            // 输出日志
            logPath = PublicConfig.LogDir +
                      new FileInfo(_savePath).Name +
                      @".log"; //日志文本存放路径
            // Process-wide: it raises the per-host connection cap of ServicePointManager so that
            // many range requests to one host can be open at once.
            ServicePointManager.DefaultConnectionLimit = 1024;
        }

        #endregion 构造

        #region 写入日志

        /// <summary>
        ///     写入日志
        /// </summary>
        private void WriteLog(string msg)
        {
            try
            {
                // Writes a timestamp banner line followed by the message. Any failure is
                // swallowed, so logging never interrupts a download.
                File.AppendAllText(logPath,
                    string.Format("============={0}============={2}{1}{2}", DateTime.Now, msg,
                        Environment.NewLine));
            }
            catch
            {
            }
        }

        #endregion 写入日志

        #region 开始

        /// <summary>
        ///     开始下载
        /// </summary>
        public void Start()
        {
            WriteLog(@"开始下载" + filePath);
            // Both threads are background threads, so they do not keep the process alive; Start
            // returns at once.
            new Thread(SpeedResetThread) { IsBackground = true }.Start();
            new Thread(DownloadThread) { IsBackground = true }.Start();
        }

        #endregion 开始

        #region 停止下载

        /// <summary>
        ///     关闭所有文件流并终止下载线程
        /// </summary>
        private void StopDownload()
        {
            // Closing the streams first makes any write in progress throw, which ends the response
            // writers. The finally block sets isExit even if anything before it throws.
            try
            {
                try
                {
                    // Same lock that DownloadRange takes when it registers a stream, so the list
                    // is not changed during the loop.
                    lock (fileStreams)
                    {
                        foreach (FileStream item in fileStreams)
                        {
                            try
                            {
                                item.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                    foreach (Thread item in threads)
                    {
                        try
                        {
                            item.Abort();
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            finally
            {
                // 标记退出
                isExit = true;
            }
        }

        #endregion 停止下载

        #region 速度计数清零

        /// <summary>
        ///     每秒清零速度计数
        /// </summary>
        private void SpeedResetThread()
        {
            // Ends with the download, or with the program.
            while (!PublicVar.IsExit && !isExit)
            {
                try
                {
                    Thread.Sleep(1000);
                    // Resets the per-second counter that the response writer compares against its
                    // threshold.
                    oldAllDownloadSize = 0;
                }
                catch
                {
                }
            }
        }

        #endregion 速度计数清零

        #region 下载主线程

        /// <summary>
        ///     获取地址，检查文件和磁盘空间，按线程数分段启动下载
        /// </summary>
        private void DownloadThread()
        {
            // Cleared so that FilterUrls takes the size from the first URL it probes.
            fileSize = 0;
            List<string> urls = GetDownUrls();
            StringBuilder sb = new StringBuilder();
            foreach (string url in urls)
            {
                sb.Append(url + Environment.NewLine);
            }
            WriteLog(@"下载地址:" + sb.ToString());
            FileInfo file = new FileInfo(filePath);
            // An existing file whose length equals the reported size counts as finished, and no
            // threads are started.
            if (file.Exists && file.Length == fileSize)
            {
                allDownloadSize = fileSize;
                Thread.Sleep(1100);
                isComplete = true;
                isExit = true;
                WriteLog(@"文件已存在，下载完成");
                return;
            }
            // No usable URL after GetDownUrls, including its fallback to downUrls, is treated as a
            // failure.
            if (urls.Count == 0)
            {
                errorMsg = @"获取下载地址失败";
                isError = true;
                StopDownload();
                isPause = true;
                WriteLog(@"获取下载地址失败");
                return;
            }
            // Compares the free space on the target's disk with the full file size before any
            // range is fetched.
            if (NewC.GetHardDiskFreeSpace(filePath) < fileSize)
            {
                errorMsg = Language.GetMsg("NotEnoughDiskSpace");
                isError = true;
                StopDownload();
                WriteLog(errorMsg);
                isPause = true;
                return;
            }
            WriteLog(string.Format(@"下载线程数:{0}", threadNum));
            string tempPath = NewC.GetTempFilePath(dInfo.Pinfo);
            for (int i = 0; i < threadNum; i++)
            {
                string partPath = string.Format(@"{0}.{1}.tmp", tempPath, i);
                tempList.Add(partPath);
                // Ranges split the size evenly, and the last range also takes the remainder. For
                // example, with fileSize 1000 and 3 threads, partSize is 333 and remainder is 1,
                // giving 0-332, 333-665 and 666-1000.
                long partSize = fileSize / threadNum;
                long remainder = fileSize % threadNum;
                List<long> range = new List<long> { i * partSize };
                if (threadNum - 1 == i)
                {
                    range.Add(i * partSize + partSize + remainder);
                }
                else
                {
                    range.Add(i * partSize + partSize - 1);
                }
                long[] partRange = { range[0], range[1] };
                WriteLog(string.Format(@"分段范围:{0}-{1}", range[0], range[1]));
                Thread thread = new Thread(DownloadPart) { IsBackground = true };
                threads.Add(thread);
                // The path and range are passed as an object array, which DownloadPart unpacks by
                // position.
                thread.Start(new object[] { partPath, partRange });
                // Part threads are started one second apart.
                Thread.Sleep(1000);
            }
        }

        #endregion 下载主线程

        #region 过滤URL

        /// <summary>
        ///     过滤出内容长度与文件大小一致的URL
        /// </summary>
        private void FilterUrls(List<string> list, List<string> result)
        {
            foreach (string item in list)
            {
                try
                {
                    // Each candidate gets a GET with 10-second timeouts. Any exception, including
                    // an error status, skips that URL silently.
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(item);
                    req.Timeout = 10000;
                    req.ReadWriteTimeout = 10000;
                    if (isMobile)
                    {
                        req.UserAgent = PublicConfig.HTTP_UserAgentMobile;
                    }
                    else
                    {
                        req.UserAgent = PublicConfig.HTTP_UserAgent;
                        req.Referer = string.Format("http://www.bilibili.com/video/av{0}/", dInfo.Pinfo.Av);
                    }
                    HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                    // Only the first URL in the list can set fileSize, and only while it is still
                    // zero. Later calls keep the size found first.
                    if (list.IndexOf(item) == 0 && fileSize == 0)
                    {
                        fileSize = res.ContentLength;
                    }
                    // Keeps a mirror only if its Content-Length matches, so all kept URLs serve
                    // the same size.
                    if (res.ContentLength == fileSize)
                    {
                        result.Add(item);
                    }
                    // Only the headers are needed, so the request is aborted without reading the
                    // body.
                    req.Abort();
                    res.Close();
                }
                catch
                {
                }
            }
        }

        #endregion 过滤URL

        #region 获取URL列表

        /// <summary>
        ///     获取可用的URL列表
        /// </summary>
        /// <returns>URL列表</returns>
        private List<string> GetDownUrls()
        {
            try
            {
                // The attempt counter is not reset between outer rounds. Once ten fetches are
                // spent, bdif stays null, the access below throws, and the catch returns downUrls.
                int iError = 0;
                List<string> tempUrl, filteredUrls;
                while (true)
                {
                    BiliDownInfo bdif = null;
                    // Refetches until an entry list is non-empty or the attempts run out, sleeping
                    // one second after each empty result.
                    while ((bdif == null || bdif.Durls.Count == 0) && iError++ < 10)
                    {
                        bdif = Bilibili.GetDownInfo(dInfo.Pinfo, dInfo.Have1080P && dInfo.Is1080P);
                        isMobile = bdif.IsMobile;
                        // For an MP3 download, when the first entry holds both video and audio,
                        // only the last (audio) entry is kept.
                        if (dInfo.Type == DownType.Mp3 && bdif.Durls.Count > 1 && bdif.Durls[0].VideoAndAudio)
                        {
                            // For an MP3 download, the list is replaced by a new one holding only
                            // its last entry.
                            var downInfo = bdif.Durls[bdif.Durls.Count - 1];
                            bdif.Durls = new List<DownInfoDurl>();
                            bdif.Durls.Add(downInfo);
                        }
                        if (bdif.Durls.Count == 0)
                        {
                            Thread.Sleep(1000);
                        }
                    }
                    tempUrl = new List<string>();
                    filteredUrls = new List<string>();
                    List<string> temp = new List<string>();
                    // Hosts containing edu.cn are moved after all others; DownloadRange always
                    // starts with urls[0].
                    foreach (var item in bdif.Durls[partIndex].Urls)
                    {
                        if (new Uri(item).Host.ToLower().Contains("edu.cn"))
                        {
                            temp.Add(item);
                        }
                        else
                        {
                            tempUrl.Add(item);
                        }
                    }
                    tempUrl.AddRange(temp);

                    filterUrlDelegate = new SystemDelegateFilterUrl(FilterUrls);
                    filterUrlDelegate(tempUrl, filteredUrls);
                    // An empty result falls back to the previous good list, and a non-empty result
                    // becomes the new one.
                    if (filteredUrls.Count == 0)
                    {
                        filteredUrls = downUrls;
                    }
                    else
                    {
                        downUrls = filteredUrls;
                    }
                    if (filteredUrls.Count != 0)
                    {
                        break;
                    }
                    // Neither the new list nor the fallback has a URL, so the whole lookup is
                    // retried after five seconds.
                    Thread.Sleep(5000);
                }
                System.Diagnostics.Debug.WriteLine(@"选择:" + filteredUrls[0]);
                return filteredUrls;
            }
            catch
            {
                return downUrls;
            }
        }

        #endregion 获取URL列表

        #region 分段下载

        /// <summary>
        ///     按分段大小依次下载一个线程负责的范围，完成后合并
        /// </summary>
        private void DownloadPart(object arg)
        {
            string path = ((object[])arg)[0] as string;
            long[] range = ((object[])arg)[1] as long[];
            // The range is inclusive, so length is one less than its byte count; the last range
            // ends one past this.
            long length = range[1] - range[0];
            long remain = length;
            // Piece size in bytes, taken from the configured size in megabytes.
            long limit = (long)(PublicConfig.DLength * 1024.0 * 1024.0);
            List<string> parts = new List<string>();
            while (remain > 0)
            {
                if (isPause)
                {
                    StopDownload();
                    return;
                }
                // Pieces cover consecutive limit-sized spans, and the last one is capped at
                // range[1]. For example, with range 0-332 and limit 100, the pieces are 0-99,
                // 100-199, 200-299 and 300-332, after which remain is -68 and the loop ends.
                long end = length - remain + limit + range[0] - 1;
                if (end > range[1])
                {
                    end = range[1];
                }
                long[] pieceRange = { length - remain + range[0], end };
                remain -= limit;
                // Each piece file name holds the part path without .tmp plus the piece's start and
                // end, so a piece left by an earlier run can be found again.
                string piecePath = string.Format("{0}.{1}.{2}", path.Replace(".tmp", ""), pieceRange[0], pieceRange[1]);
                parts.Add(piecePath);
                // Each piece gets a fresh URL list, which also reprobes the mirrors.
                if (!DownloadRange(GetDownUrls(), piecePath, pieceRange))
                {
                    errorMsg = @"分段下载失败";
                    if (!isPause)
                    {
                        isError = true;
                    }
                    StopDownload();
                    isPause = true;
                    WriteLog(path + @" 分段下载失败，程序退出");
                    return;
                }
            }
            // The pieces are joined into this thread's part file, and the piece files are removed
            // unless Debug is set.
            MergeFiles(path, parts);
            PartCompleted();
        }

        #endregion 分段下载

        #region 带下载进度的下载视频到文件

        /// <summary>
        ///     下载文件
        /// </summary>
        private bool DownloadRange(List<string> urls, string path, long[] range)
        {
            try
            {
                Common.NewC.CheckDownloadDir(path);
                if (urls.Count == 0)
                {
                    WriteLog(@"urls数为0");
                    return false;
                }
                if (isPause)
                {
                    return false;
                }
                // Inclusive byte range, so a full response is filelength + 1 bytes.
                long filelength = range[1] - range[0];
                long downloadLength = 0;
                int errorNum = 0;
                while (downloadLength < filelength)
                {
                    // Before each attempt, the bytes counted by a failed attempt are taken back
                    // out of the shared total so that Progress does not overcount.
                    Interlocked.Add(ref allDownloadSize, -downloadLength);
                    downloadLength = 0;
                    FileInfo pieceFile = new FileInfo(path);
                    // A piece file already holding every byte of its range is counted and reused
                    // without a request.
                    if (pieceFile.Exists && pieceFile.Length == filelength + 1)
                    {
                        Interlocked.Add(ref allDownloadSize, pieceFile.Length);
                        WriteLog(path + " 已经存在，直接退出");
                        return true;
                    }

                    // FileMode.Create truncates any partial piece, so each attempt starts from the
                    // first byte of the range.
                    FileStream fs = new FileStream(path, FileMode.Create);
                    lock (fileStreams)
                    {
                        fileStreams.Add(fs);
                    }
                    RestClient client = new RestClient(urls[0])
                    {
                        ReadWriteTimeout = 15000,
                        Timeout = 15000
                    };
                    var request = new RestRequest(Method.GET);
                    request.AddHeader("Cookie", PublicConfig.BilibiliCookie);
                    if (isMobile)
                    {
                        client.UserAgent = PublicConfig.HTTP_UserAgentMobile;
                    }
                    else
                    {
                        client.UserAgent = PublicConfig.HTTP_UserAgent;
                        request.AddHeader("Referer", string.Format("http://www.bilibili.com/video/av{0}/", dInfo.Pinfo.Av));
                    }
                    // Asks the server for exactly this inclusive byte range.
                    request.AddHeader("Range", string.Format("bytes={0}-{1}", range[0], range[1]));
                    request.ResponseWriter =
                        stream =>
                        {
                            // The body is read and written in 10 KiB chunks.
                            int readSize = 1024 * 10;
                            byte[] b = new byte[readSize];
                            int iReadLength = stream.Read(b, 0, readSize);
                            while (iReadLength > 0)
                            {
                                // 暂停时立即退出
                                if (isPause)
                                {
                                    return;
                                }
                                if (PublicConfig.NewMaxSpeed > 0)
                                {
                                    // Global cap shared by all downloads: it waits while
                                    // PublicVar.DownLength is above the configured megabytes, then
                                    // adds this chunk to it.
                                    while ((PublicVar.DownLength > PublicConfig.NewMaxSpeed * 1024f * 1024f))
                                    {
                                        Thread.Sleep(100);
                                    }
                                    Interlocked.Add(ref PublicVar.DownLength, iReadLength);
                                }
                                while (oldAllDownloadSize > 358400)
                                {
                                    Thread.Sleep(100);
                                }
                                try
                                {
                                    // Fails once StopDownload has closed the stream, which ends
                                    // this response.
                                    fs.Write(b, 0, iReadLength);
                                }
                                catch (Exception)
                                {
                                    // Unwritten bytes are not counted; the short piece is fetched
                                    // again below.
                                    return;
                                }
                                // The shared total and this attempt's count move together, so the
                                // subtraction at the top of the loop can undo a failed attempt.
                                Interlocked.Add(ref allDownloadSize, iReadLength);
                                downloadLength += iReadLength;
                                iReadLength = stream.Read(b, 0, readSize);
                            }
                        };
                    // Execute streams the body through the writer above; the response object
                    // itself is not inspected.
                    IRestResponse response = client.Execute(request);
                    fs.Close();
                    if (isPause)
                    {
                        return false;
                    }
                    // Either count is accepted: for example, a range of 0-99 has filelength 99,
                    // and either 99 or 100 bytes counts as complete.
                    if (downloadLength == filelength + 1 || downloadLength == filelength)
                    {
                        WriteLog(path + " 分段下载完成,退出");
                        return true;
                    }
                    // Post-increment allows MaxDownloadErrorNum + 1 failed attempts: with a
                    // maximum of 3, the checks see 0, 1, 2 and 3, and the method gives up on the
                    // fourth failure.
                    if (errorNum++ >= PublicConfig.MaxDownloadErrorNum)
                    {
                        WriteLog(string.Format("{0} :退出下载任务，超过最大错误下载数:{1}", path, PublicConfig.MaxDownloadErrorNum));
                        return false;
                    }
                    // Moves the failing first URL to the end, so the next attempt uses the next
                    // mirror.
                    string s = urls[0];
                    urls.Remove(s);
                    urls.Add(s);
                    Thread.Sleep(6000);
                }
                WriteLog(string.Format("{0} :退出下载任务，错误次数{1}.最大错误下载数{2}", path,
                    errorNum, PublicConfig.MaxDownloadErrorNum));
                // When the loop never ran, errorNum is zero, so the list is refreshed. The new
                // list only replaces the local parameter, and the method still returns false.
                if (errorNum % 5 == 0)
                {
                    urls = GetDownUrls();
                    WriteLog("刷新URL完成");
                }
            }
            catch
            {
            }
            return false;
        }

        #endregion 带下载进度的下载视频到文件

        #region 分段完成

        /// <summary>
        ///     一个线程完成后计数，全部完成时合并文件
        /// </summary>
        private void PartCompleted()
        {
            WriteLog(@"线程下载结束");
            // The counter check and the final merge run under one lock, so only the thread that
            // brings the count to threadNum merges.
            lock (exitLock)
            {
                threadExitNum++;
                if (threadExitNum != threadNum)
                {
                    return;
                }
                // Concatenates the part files in range order into the target path.
                MergeFiles(filePath, tempList);
                isComplete = true;
                isExit = true;
                WriteLog(@"合并完成");
            }
        }

        #endregion 分段完成

        #region 合并文件

        /// <summary>
        ///     合并文件
        /// </summary>
        private void MergeFiles(string desPath, List<string> noCompletedFiles)
        {
            moreMsg = "正在合并文件";
            NewC.CheckDownloadDir(desPath);
            FileInfo fileInfo = new FileInfo(desPath);
            if (fileInfo.Directory != null && !fileInfo.Directory.Exists)
                fileInfo.Directory.Create();
            // FileMode.Create truncates any existing target before the sources are appended.
            Stream destinationStream = new FileStream(desPath, FileMode.Create);
            using (BinaryWriter writer = new BinaryWriter(destinationStream))
            {
                int count = 0;
                int totalNum = noCompletedFiles.Count;
                foreach (string file in noCompletedFiles)
                {
                    moreMsg = string.Format("正在合并第{0}个分段,总{1}段", ++count, totalNum);
                    // A source that cannot be read is retried every second until the program
                    // exits. If it exits, that source is skipped.
                    while (!PublicVar.IsExit)
                    {
                        try
                        {
                            using (FileStream sourceFileStream = new FileStream(file, FileMode.Open))
                            {
                                using (BinaryReader fileReader = new BinaryReader(sourceFileStream))
                                {
                                    // Buffer is the smaller of the source length and 102400 bytes;
                                    // for example, a 250000-byte file is copied as 102400, 102400
                                    // and 45200 bytes.
                                    int bufferSize = sourceFileStream.Length < 102400
                                        ? (int)sourceFileStream.Length
                                        : 102400;
                                    long fileLength = sourceFileStream.Length;
                                    while (fileLength > 0)
                                    {
                                        writer.Write(fileReader.ReadBytes(bufferSize));
                                        fileLength = fileLength - bufferSize;
                                    }
                                    fileReader.Close();
                                }
                                sourceFileStream.Close();
                            }
                            try
                            {
                                // Temporary sources are kept when Debug is set. A failed delete is
                                // logged but does not stop the merge.
                                if (!PublicConfig.Debug)
                                    File.Delete(file);
                            }
                            catch (Exception e)
                            {
                                WriteLog("删除临时文件出错:" + e.Message + "，path:" + file);
                            }
                            break;
                        }
                        catch (Exception e)
                        {
                            // After a failure, it collects garbage twice and waits a second before
                            // trying the same source again.
                            GC.Collect();
                            GC.Collect();
                            Thread.Sleep(1000);
                            WriteLog("合并视频出错:" + e.Message + "，path:" + file);
                        }
                    }
                }
                writer.Close();
                WriteLog(desPath + @" 合并视频完成");
            }
        }

        #endregion 合并文件
    }
}
