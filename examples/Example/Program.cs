// The library in use: Example.exe <media file> [av number]. It prints the BV id of the av number
// and the save path the library gives, converts the file to MP3 and remuxes it in place with
// ffmpeg, records the MP3 in the history and prints what came out.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Common;
using Common.ffmpeg;
using Dal;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var source = Path.GetFullPath(args[0]);
            var av = args.Length > 1 ? int.Parse(args[1]) : 170001;

            // The host puts ffmpeg where PublicConfig looks for it.
            if (!File.Exists(PublicConfig.FFMPEGFilePath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(PublicConfig.FFMPEGFilePath));
                Process.Start("ln", "-s /usr/bin/ffmpeg \"" + PublicConfig.FFMPEGFilePath + "\"").WaitForExit();
            }

            Console.WriteLine("av{0} is {1}", av, ABConvert.ToBVString((ulong)av));
            var save = NewC.GetFilePath(1, Path.GetFileNameWithoutExtension(source), "", av, ".mp3", Path.GetDirectoryName(source));
            Console.WriteLine("save path: " + save);

            var mp3 = new GenMp3File(source, save);
            mp3.Start();
            while (!mp3.isComplete)
                Thread.Sleep(100);
            Console.WriteLine(mp3.isError ? "mp3 failed: " + mp3.errStr : "mp3: " + new FileInfo(save).Length + " bytes");

            var mp4 = new FormatMp4(source);
            mp4.Start();
            while (!mp4.isComplete)
                Thread.Sleep(100);
            Console.WriteLine("remuxed: {0}, {1} bytes", source, new FileInfo(source).Length);

            History.AddHistory(av, "mp3", save);
            Console.WriteLine("history: {0} = {1}", PublicVar.HistoryList[0], PublicVar.Histroy[PublicVar.HistoryList[0]]);
        }
    }
}
