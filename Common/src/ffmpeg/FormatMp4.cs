/*
 * Converts a media file to MP4 by running the configured ffmpeg executable on a background thread.
 * The constructor renames the source to the same path plus ".mp4", and ffmpeg writes its output
 * under the original path. ConvertThread starts ffmpeg with standard error redirected and launches
 * ReadProgress to parse it into the progress fields. After ffmpeg exits, DoTheMp4File settles
 * which file remains. Callers poll the public fields for the outcome.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;

using System.Threading;
using Common;

namespace Common.ffmpeg
{
    /// <summary>
    /// 转mp4
    /// </summary>
    public class FormatMp4
    {
        /// <summary>
        /// Set on success by DoTheMp4File or on failure by the catch in ConvertThread; ReadProgress
        /// loops until it becomes true.
        /// </summary>
        public bool isComplete = false;
        /// <summary>
        /// Set only on the success path, never when an exception is caught.
        /// </summary>
        public bool isExit = false;

        public bool isError = false;
        /// <summary>
        /// 出错出现信息
        /// </summary>
        public string errStr = "";

        /// <summary>
        /// 转换日志 包括 当前已转长度和进度
        /// </summary>
        public string progressStr = "";
        /// <summary>
        /// 转换进度
        /// </summary>
        public float progress = 0;

        /// <summary>
        /// 源文件
        /// </summary>
        private readonly string fromFilePath;
        /// <summary>
        /// 转换后生成的文件名
        /// </summary>
        private readonly string toFilePath;

        /// <summary>
        /// FFMPEG执行文件
        /// </summary>
        private readonly string ffmpegPath;

        /// <summary>
        /// Stays 0 until a duration line has been read from ffmpeg's standard error.
        /// </summary>
        private long totalSeconds = 0;

        // other process
        private Process aProcess = new Process();



        /// <param name="_fromFilePath">需要转换的文件</param>
        public FormatMp4(string _fromFilePath)
        {
            ffmpegPath = PublicConfig.FFMPEGFilePath;

            totalSeconds = 0;

            // For "a.avi" the source becomes "a.avi.mp4", and ffmpeg then writes its output to
            // "a.avi"; an existing file at the renamed path is deleted first so the move does not
            // fail.
            string _renamedFilePath = _fromFilePath + ".mp4";
            if (File.Exists(_renamedFilePath))
            {
                File.Delete(_renamedFilePath);
            }
            File.Move(_fromFilePath, _renamedFilePath);

            fromFilePath = _renamedFilePath;
            toFilePath = _fromFilePath;
        }
        /// <summary>
        /// //转continueTS数据
        /// </summary>
        /// <param name="_fromFile"></param>
        /// <returns></returns>
        private string tsToMP4ArgumentsStr(List<string> _fromFile)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string item in _fromFile)
            {
                // Each path adds a leading space, so two items give ` -i "a" -i "b"`.
                sb.Append(" -i \"" + item + "\"");
            }
            return sb.ToString();
        }

        /// <summary>
        /// 开始转换
        /// </summary>
        public void Start()
        {
            Thread thread = new Thread(ConvertThread);
            thread.IsBackground = true;
            thread.Start();
        }

        private void ConvertThread()
        {
            //转换视频为mp4
            NewC.CheckDownloadDir(toFilePath);
            try
            {
                aProcess.StartInfo.FileName = ffmpegPath;

                // Both paths are quoted so paths containing spaces stay single arguments.
                aProcess.StartInfo.Arguments = "-i \"" + fromFilePath + "\" \"" + toFilePath + "\"";

                // Redirecting a stream requires UseShellExecute to be false.
                aProcess.StartInfo.UseShellExecute = false;
                aProcess.StartInfo.CreateNoWindow = true;
                // ReadProgress reads the duration and time lines from this stream.
                aProcess.StartInfo.RedirectStandardError = true;

                aProcess.Start();//启动进程

                //转换线程(用来实时读取转换进度)
                Thread thread = new Thread(ReadProgress);
                thread.IsBackground = true;
                thread.Start();

                // The rename in DoTheMp4File runs only after ffmpeg has released both files.
                aProcess.WaitForExit();
                aProcess.Close();

                DoTheMp4File();
            }
            catch (Exception ex)
            {
                // Setting both flags stops the ReadProgress loop and tells pollers the work ended
                // in failure.
                isComplete = isError = true;
                errStr = ex.Message;
            }
        }

        /// <summary>
        /// //读取转换进度
        /// </summary>
        private void ReadProgress()
        {
            while (!isComplete)
            {
                try
                {
                    // ReadLine blocks until ffmpeg writes a line; at the end of the stream it
                    // returns null, which the next check skips.
                    string timeString = aProcess.StandardError.ReadLine();

                    if (!string.IsNullOrEmpty(timeString))
                    {
                        // Lowercasing lets this pattern match ffmpeg's "Duration:" header line.
                        MatchCollection totalSecondMatch = Regex.Matches(timeString.ToLower(), @"duration: (\d\d:\d\d:\d\d.\d\d)");
                        if (totalSecondMatch.Count > 0)
                        {
                            totalSeconds = GetLongTime(totalSecondMatch[0].Groups[1].Value);
                        }

                        //读取视频转换进度并更新进度条
                        MatchCollection timeMatch = Regex.Matches(timeString.ToLower(), @"(time=)(\d\d:\d\d:\d\d)");
                        if (timeMatch.Count > 0)
                        {
                            long nowSeconds = GetLongTime(timeMatch[0].Groups[2].Value);
                            // With a duration of 00:02:00 (120) and time=00:00:30 (30), progress
                            // is 30 / 120 * 100 = 25.
                            progress = (float)nowSeconds / totalSeconds * 100f;

                            progressStr = string.Format("正在转换：{0}/{1} 进度：{2}%", nowSeconds, totalSeconds, progress);
                        }
                    }
                }
                catch
                {
                }

                // The short pause keeps the loop from spinning between reads.
                Thread.Sleep(10);
            }
        }
        /// <summary>
        /// 将最后的文件做详细确定 并移动文件 <br />
        /// 1.判断文件是否存在
        /// </summary>
        private void DoTheMp4File()
        {
            // Runs once the converter has exited; the flag makes any later call do nothing.
            if (isComplete)
            {
                return;
            }

            // If ffmpeg produced no output, the renamed source is moved back to its original path;
            // otherwise the renamed source is deleted below.
            if (!File.Exists(toFilePath))
            {
                File.Move(fromFilePath, toFilePath);
            }
            if (File.Exists(fromFilePath))
            {
                File.Delete(fromFilePath);
            }
            isComplete = true;
            isExit = true;
        }
        /// <summary>
        /// 转换时间字符串为总秒
        /// <para>将 hh:mm:ss 格式的时间字符串 转换成秒</para>
        /// </summary>
        /// <param name="timeString"></param>
        /// <returns></returns>
        private long GetLongTime(string timeString)
        {
            // "00:01:30.50" becomes "1970-01-01 00:01:30.50", giving a time of day of 90.5
            // seconds, which the cast truncates to 90.
            timeString = "1970-01-01 " + timeString;
            DateTime time = Convert.ToDateTime(timeString);
            // The time of day is the second count, whatever the machine's time zone.
            return (long)time.TimeOfDay.TotalSeconds;
        }
    }

}
