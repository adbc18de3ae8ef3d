/*
 * Joins several media files into one by running ffmpeg on a background thread, then swaps the
 * result into the target path. Start picks one of two paths: a concat list file fed to ffmpeg's
 * concat demuxer, or each file passed as its own input together with a one-second silent source. A
 * second background thread reads ffmpeg's stderr and turns "time=" values into progress against a
 * KB total. CompleteMerge can be reached from both threads and runs its body once. It deletes the
 * old target, moves the temporary output in and removes the sources. Callers read the public flags
 * and strings to follow the merge.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Common;
using Common.ffmpeg;

namespace Common.ffmpeg
{
    /// <summary>
    /// 合并流媒体
    /// </summary>
    public class MergeVideo
    {
        /// <summary>
        /// isComplete ends the stderr reader loop and lets CompleteMerge run only once, isExit is
        /// set when CompleteMerge finishes, and isError with errStr reports a failure.
        /// </summary>
        public bool isComplete, isExit, isError;

        /// <summary>
        /// 当发生错误的时候关联的异常类型
        /// </summary>
        public string errStr, progressStr;

        /// <summary>
        /// Percentage computed in startReadInput, clamped to at most 100.
        /// </summary>
        public float progress;

        /// <summary>
        /// Stays empty in the list-file constructor, so CompleteMerge deletes no sources on that
        /// path.
        /// </summary>
        private readonly List<string> _files;

        //--list-file临时文件
        private readonly string _listFileName, _outputFile, _saveFile;

        /// <summary>
        /// True sends Start to MergeInputsThread, false to JoinListThread.
        /// </summary>
        private readonly bool _videoAndAudio;

        //ffmpeg可执行文件路径
        private readonly string _ffmpegPath;
        /// <summary>
        /// Denominator for progress; the list constructor fills it with the summed input sizes in
        /// KB, the other constructor takes it as given.
        /// </summary>
        private readonly long _length;
        /// <summary>
        /// One Process shared by the worker thread and the stderr reader thread.
        /// </summary>
        private readonly Process process;

        /// <summary>
        /// 直接指定文件列表合并文件
        /// </summary>
        /// <param name="_fromFilePath"></param>
        /// <param name="_saveFilePath"></param>
        /// <param name="_length"></param>
        public MergeVideo(string _fromFilePath, string _saveFilePath, long _length)
        {
            errStr = "";
            progressStr = "";
            _files = new List<string>();
            _ffmpegPath = PublicConfig.FFMPEGFilePath;
            process = new Process();
            _listFileName = _fromFilePath;
            _saveFile = _saveFilePath;
            this._length = _length;

            // Temporary output sits in the target's folder with a random name and the target's
            // extension, e.g. D:\v\a.mp4 gives D:\v\<random>.mp4, so the final move stays in one
            // directory.
            _outputFile =
                Path.GetDirectoryName(_saveFile) + Path.DirectorySeparatorChar +
                PublicConfig.Random + Path.GetExtension(_saveFile);
        }

        /// <summary>
        /// 合并音频必须提供视频和音频的路径，以及最终合并文件本身的路径
        /// </summary>
        /// <param name="_files">视频列表</param>
        /// <param name="_saveFilePath">视频合并的实际文件位置</param>
        /// <param name="_videoAndAudio"></param>
        public MergeVideo(List<string> _files,
            string _saveFilePath, bool _videoAndAudio = false)
        {
            errStr = "";
            progressStr = "";
            _listFileName = "";
            _ffmpegPath = PublicConfig.FFMPEGFilePath;
            _length = 0;
            process = new Process();

            this._videoAndAudio = _videoAndAudio;
            _saveFile = _saveFilePath;
            this._files = _files;

            _outputFile =
                Path.GetDirectoryName(this._saveFile) + Path.DirectorySeparatorChar +
                PublicConfig.Random + Path.GetExtension(this._saveFile);
            // The list file is written only for concat mode; in video-and-audio mode _listFileName
            // stays empty.
            if (!_videoAndAudio)
            {
                _listFileName =
                    PublicConfig.TempDir + Path.DirectorySeparatorChar +
                    PublicConfig.Random + ".txt";
                NewC.CheckDownloadDir(_listFileName);
                File.WriteAllText(_listFileName, ConvertFilesList2Text(_files));
            }

            foreach (var file in _files)
            {
                // Sizes are summed in bytes and divided afterwards, e.g. 1,048,576 + 524,288 =
                // 1,572,864 bytes, then 1,572,864 / 1024 = 1536 KB.
                _length += new FileInfo(file).Length;
            }

            _length /= 1024;
        }

        /// <summary>
        ///     将文件列表转换成文本
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        private string ConvertFilesList2Text(List<string> files)
        {
            var text = new StringBuilder();
            foreach (var file in files)
            {
                // One "file '<path>'" line per input in list order, which is the line form the
                // concat demuxer reads, so this order becomes the order of the joined output.
                text.Append("file \'" + file + "\'" + Environment.NewLine);
            }

            return text.ToString();
        }

        public void Start()
        {
            if (_videoAndAudio)
            {
                new Thread(MergeInputsThread) {IsBackground = true}.Start();
                return;
            }
            else
            {
                new Thread(JoinListThread) {IsBackground = true}.Start();
            }
        }

        //简单的将文件列表转换之后合并，只适用于flv
        private void JoinListThread()
        {
            NewC.CheckDownloadDir(_saveFile);
            try
            {
                process.StartInfo.FileName = _ffmpegPath;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;
                // Stderr is redirected because ffmpeg writes its progress there and startReadInput
                // consumes it.
                process.StartInfo.RedirectStandardError = true;
                //开始合并文件：ffmpeg reads the list file through its concat demuxer
                process.StartInfo.Arguments = "-f concat -safe 0 -i \"" + _listFileName + "\" \"" +
                                              _outputFile + "\"";

                process.Start();
                // The reader is started only after Start, since StandardError is available only
                // once the process runs.
                new Thread(startReadInput) {IsBackground = true}.Start();
                process.WaitForExit();
                process.Close();
                // The reader may already have called CompleteMerge on "exiting normally"; the
                // isComplete guard turns this second call into a no-op.
                CompleteMerge();
            }
            catch (Exception e)
            {
                // Setting isComplete here also stops the reader loop.
                isComplete = isError = true;
                errStr = e.Message;
            }
        }

        //将多个输入文件合并为一个文件
        private void MergeInputsThread()
        {
            // Allows up to 5 retries, so ffmpeg runs at most 6 times.
            var retryCount = 0;
            while (true)
            {
                NewC.CheckDownloadDir(_saveFile);
                //开始合并文件
                var arguments = "";
                foreach (var file in _files)
                    arguments += " -i \"" + file + "\"";
                // A one-second silent stereo source at 22050 Hz from lavfi is added as the last
                // input, e.g. files a.mp4 and b.m4a give -i "a.mp4" -i "b.m4a" -f lavfi -i
                // anullsrc=... "<output>".
                arguments += " -f lavfi -i anullsrc=sample_rate=22050:channel_layout=stereo:duration=1 \"" +
                        _outputFile + "\"";
                try
                {
                    var info = process.StartInfo;
                    info.FileName = _ffmpegPath;
                    info.Arguments = arguments;
                    info.UseShellExecute = false;
                    info.CreateNoWindow = true;
                    info.RedirectStandardError = true;

                    process.Start();
                    new Thread(startReadInput) {IsBackground = true}.Start();
                    process.WaitForExit();
                    process.Close();

                    //输出文件为空时重新合并，最多重试5次
                    if (new FileInfo(_outputFile).Length == 0 && retryCount < 5)
                    {
                        retryCount++;
                        continue;
                    }

                    CompleteMerge();
                }
                catch (Exception e)
                {
                    isComplete = isError = true;
                    errStr = e.Message;
                }

                // Reached after success, after an exception, or when the output is still empty
                // after 5 retries; in that last case CompleteMerge has still run.
                break;
            }
        }


        /// <summary>
        ///     读取ffmpeg输出，计算合并进度
        /// </summary>
        private void startReadInput()
        {
            // Exceptions inside the loop, such as ReadLine returning null at end of stream, are
            // swallowed, and the loop keeps polling every 10 ms until isComplete is set.
            while (!isComplete)
            {
                try
                {
                    // Blocks until ffmpeg writes a line or its stderr closes.
                    var line = process.StandardError.ReadLine();

                    //获取时间位置
                    var captures = Regex.Matches(line.ToLower(), "(?<=\\btime=)([0-9.]+)(?=\\b)");
                    if (captures.Count == 0)
                    {
                        //检测是否已经退出
                        captures = Regex.Matches(line.ToLower(), "exiting normally");
                        if (captures.Count > 0)
                            CompleteMerge();
                    }

                    if (captures.Count > 0)
                    {
                        var position = Convert.ToInt64(captures[0].Groups[1].Value);
                        // E.g. position 768 with _length 1536 gives 768 / 1536 * 100 = 50.
                        progress = (float) position / _length * 100;
                        if (progress > 100)
                            progress = 100;

                        //将进度格式化为
                        //xxkb/xxkb xx% 这种格式
                        progressStr = string.Format("{0}kb/{1}kb {2:F}%", position, _length, progress);
                        Debug.WriteLine(progressStr);

                        // A captured value containing a dot also finishes the merge.
                        if (captures[0].ToString().Contains("."))
                            CompleteMerge();
                    }
                }
                catch
                {
                }

                Thread.Sleep(10);
            }
        }

        /// <summary>
        ///     用合并后的文件替换目标文件，并删除源文件
        /// </summary>
        private void CompleteMerge()
        {
            // Both the worker thread and the reader thread may call this; only the first call gets
            // past the guard.
            if (isComplete) return;
            isComplete = true;

            // Keeps retrying once a second until the delete, move and source deletes all succeed,
            // for example while the target is still held open. When ffmpeg wrote no output there is
            // nothing to move, and the merge ends as an error.
            while (true)
                try
                {
                    if (File.Exists(_saveFile)) File.Delete(_saveFile);
                    File.Move(_outputFile, _saveFile);
                    // The predicate ignores the item, so either every source is deleted or, with
                    // PublicConfig.Debug set, none.
                    foreach (var file in _files.Where(item => !PublicConfig.Debug))
                    {
                        File.Delete(file);
                    }

                    // On success isExit is only set once the target has been replaced and the
                    // sources handled.
                    isExit = true;
                    break;
                }
                catch (Exception e)
                {
                    // In debug mode each failed attempt shows a message box, and this thread waits
                    // until it is closed.
                    if (PublicConfig.Debug)
                    {
                        MessageBox.Show(e.ToString());
                    }

                    if (!File.Exists(_outputFile))
                    {
                        isError = isExit = true;
                        errStr = e.Message;
                        break;
                    }

                    Thread.Sleep(1000);
                    continue;
                }
        }
    }
}
