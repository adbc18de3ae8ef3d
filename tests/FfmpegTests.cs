/*
 * Tests the library's ffmpeg jobs, its ffmpeg checksum check and its danmaku-to-ASS conversion,
 * running real ffmpeg and ffprobe on media that Host.Media builds from lavfi sources. Each job
 * test builds a job, calls Start, and polls a completion flag through Host.WaitFor. It then checks
 * isError and errStr, and checks the output through Probe's one-line summary. The Library
 * collection makes Host link ffmpeg and unzip into place before any test here runs.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Common;
using Common.ffmpeg;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Joins the collection whose Host fixture is created once, before these tests, so the paths
    /// PublicConfig builds already point at real programs.
    /// </summary>
    [Collection("Library")]
    public class FfmpegTests
    {
        /// <summary>
        /// A 20 s 320x240 25 fps test pattern plus a 20 s sine tone, encoded H.264 and AAC.
        /// Host.Media caches by file name, so every test that passes "clip.mp4" with these
        /// arguments shares one file.
        /// </summary>
        private static readonly string Clip = "-f lavfi -i testsrc=duration=20:size=320x240:rate=25 -f lavfi -i sine=duration=20 -shortest -c:v libx264 -c:a aac";

        /// <summary>
        /// What ffprobe reads of a file: its duration in whole seconds and its stream kinds.
        /// </summary>
        private static string Probe(string path)
        {
            // The csv writer with p=0 prints bare values, one line per stream kind and one for the
            // format duration, which the code below expects last.
            var info = new ProcessStartInfo("ffprobe", "-v error -show_entries format=duration:stream=codec_type -of csv=p=0 \"" + path + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // No shell is used, so the quoted path reaches ffprobe as one argument.
            using (var process = Process.Start(info))
            {
                // Trimming strips the '\r' of CRLF output, and blank lines are dropped so that
                // Last() is the duration.
                var lines = process.StandardOutput.ReadToEnd().Split('\n').Select(l => l.Trim()).Where(l => l != "").ToList();
                // Output is read to the end before waiting, so ffprobe can't block on a full pipe
                // while the test waits for it to exit.
                process.WaitForExit();
                // Invariant culture parses the dot decimal under any locale; for example, 20.023
                // rounds to 20.
                var seconds = (int)System.Math.Round(double.Parse(lines.Last(), System.Globalization.CultureInfo.InvariantCulture));
                // Kinds are sorted and then reversed, so the order is fixed whatever order the
                // streams are in: audio,video becomes "video,audio", and the result reads "20s
                // video,audio".
                return seconds + "s " + string.Join(",", lines.Take(lines.Count - 1).OrderBy(l => l).Reverse());
            }
        }

        [Fact]
        public void FormatMp4RemuxesInPlaceAndCompletesWhenDone()
        {
            // The job rewrites the file in place, so it works on a scratch copy and the cached
            // media stays intact.
            var path = Path.Combine(Host.Scratch("format"), "clip.mp4");
            File.Copy(Host.Media("clip.mp4", Clip), path);
            // The constructor alone creates the side file path + ".mp4", before Start is called.
            var job = new FormatMp4(path);
            Assert.True(File.Exists(path + ".mp4"));
            job.Start();
            Host.WaitFor(() => job.isComplete);
            Assert.False(job.isError);
            // Complete means ffmpeg is done: the file no longer grows.
            var length = new FileInfo(path).Length;
            // A second's pause is long enough for a still-running ffmpeg to show growth in the
            // file length.
            Thread.Sleep(1000);
            Assert.Equal(length, new FileInfo(path).Length);
            Assert.Equal("20s video,audio", Probe(path));
            // The side file is gone once the job is complete.
            Assert.False(File.Exists(path + ".mp4"));
        }

        [Fact]
        public void GenMp3FileWritesTheAudio()
        {
            // The test never creates the "out" folder, so the job must write into a folder that
            // did not exist.
            var save = Path.Combine(Host.Scratch("mp3"), "out", "clip.mp3");
            var job = new GenMp3File(Host.Media("clip.mp4", Clip), save);
            job.Start();
            Host.WaitFor(() => job.isComplete);
            Assert.False(job.isError, job.errStr);
            // Progress reaches exactly 100 on success.
            Assert.Equal(100, job.progress);
            // The MP3 keeps the full 20 s and carries a single audio stream.
            Assert.Equal("20s audio", Probe(save));

            // Long tags make ffmpeg's log of the new file larger than a pipe holds.
            var tags = Path.Combine(Host.Scratch("tags"), "tags.txt");
            // The tag value is 400 continued lines, each its index plus 240 'y', joined by
            // backslash-newline, which comes to roughly 97,000 characters.
            File.WriteAllText(tags, ";FFMETADATA1\ncomment=" + string.Join("\\\n", Enumerable.Range(0, 400).Select(i => i + new string('y', 240))) + "\n");
            // -map_metadata 1 copies the tags from the second input into the 3 s file. If the job
            // stalled, WaitFor below would fail after 60 s.
            var tagged = new GenMp3File(Host.Media("tagged.mp4", "-f lavfi -i sine=duration=3 -i \"" + tags + "\" -map_metadata 1"), Path.Combine(Path.GetDirectoryName(tags), "tagged.mp3"));
            tagged.Start();
            Host.WaitFor(() => tagged.isComplete);
            Assert.False(tagged.isError, tagged.errStr);
        }

        [Fact]
        public void GenMp3FileFailsWhenTheAudioIsMuchShorter()
        {
            // Without -shortest the container keeps the 6 s video while the audio lasts 1 s.
            var source = Host.Media("short_audio.mp4", "-f lavfi -i testsrc=duration=6:size=160x120:rate=10 -f lavfi -i sine=duration=1 -c:v libx264 -c:a aac");
            var job = new GenMp3File(source, Path.Combine(Host.Scratch("mp3short"), "short.mp3"));
            job.Start();
            Host.WaitFor(() => job.isComplete);
            Assert.True(job.isError);
            // The expected error is the localized message with {size} set to the 6 s length and
            // {dur} set to the 1 s audio.
            Assert.Equal(Language.GetMsg("FFMPEG执行失败：").Replace("{size}", "6").Replace("{dur}", "1"), job.errStr);
        }

        [Fact]
        public void MergeVideoJoinsTheParts()
        {
            var dir = Host.Scratch("merge");
            var parts = new List<string> { Path.Combine(dir, "p1.mp4"), Path.Combine(dir, "p2.mp4") };
            // Two copies of the 20 s clip are made, so the merge should come to 20 + 20 = 40 s.
            parts.ForEach(p => File.Copy(Host.Media("clip.mp4", Clip), p));
            var save = Path.Combine(dir, "merged.mp4");
            var job = new MergeVideo(parts, save);
            job.Start();
            // MergeVideo signals its end through isExit or isError rather than isComplete.
            Host.WaitFor(() => job.isExit || job.isError);
            Assert.False(job.isError, job.errStr);
            Assert.Equal("40s video,audio", Probe(save));
            // After a successful merge, every part file has been deleted.
            Assert.All(parts, p => Assert.False(File.Exists(p)));

            // ffmpeg can't read these, writes nothing, and the merge ends as an error.
            File.WriteAllText(parts[0], "text");
            File.WriteAllText(parts[1], "text");
            var failed = new MergeVideo(parts, Path.Combine(dir, "failed.mp4"));
            failed.Start();
            // The shorter 10 s limit is enough here, since ffmpeg gives up on the unreadable files
            // quickly.
            Host.WaitFor(() => failed.isExit || failed.isError, 10);
            Assert.True(failed.isError);
        }

        [Fact]
        public void MergeVideoMuxesVideoAndAudio()
        {
            var dir = Host.Scratch("mux");
            var video = Path.Combine(dir, "v.mp4");
            var audio = Path.Combine(dir, "a.m4a");
            File.Copy(Host.Media("v.mp4", "-f lavfi -i testsrc=duration=4:size=160x120:rate=10 -c:v libx264"), video);
            File.Copy(Host.Media("a.m4a", "-f lavfi -i sine=duration=4 -c:a aac"), audio);
            var save = Path.Combine(dir, "va.mp4");
            // The third argument selects muxing, which pairs the video-only file with the
            // audio-only file instead of joining them end to end.
            var job = new MergeVideo(new List<string> { video, audio }, save, true);
            job.Start();
            Host.WaitFor(() => job.isExit || job.isError);
            Assert.False(job.isError, job.errStr);
            // Both inputs last 4 s, so the mux keeps 4 s and holds both streams.
            Assert.Equal("4s video,audio", Probe(save));
        }

        [Fact]
        public void FlvToMp4KeepsTheSourceWhenFfmpegFails()
        {
            // The converter's arguments are hidden strings, so ffmpeg refuses them.
            var dir = Path.Combine(Host.Scratch("flv"), "in.flv.d");
            Directory.CreateDirectory(dir);
            var source = Path.Combine(dir, "clip.flv");
            // The source holds only a video stream, encoded with ffmpeg's default for the flv
            // container.
            File.Copy(Host.Media("clip.flv", "-f lavfi -i testsrc=duration=2:size=160x120:rate=10"), source);
            var job = new FlvToMp4(source);
            job.Start();
            Host.WaitFor(() => job.isComplete);
            Assert.True(job.isError);
            // On failure the source file is left where it was.
            Assert.True(File.Exists(source));
        }

        [Fact]
        public void FfmpegIsReadyOnlyWithTheExpectedChecksum()
        {
            // The checksum is set to the file's real MD5, so the check passes.
            PublicConfig.FFMPEGFileMD5 = NewC.GetMD5HashFromFile(PublicConfig.FFMPEGFilePath).ToLower();
            Assert.True(NewC.FfmpegIsReady());
            // Any other 32-digit value makes the check fail even though the file is present.
            PublicConfig.FFMPEGFileMD5 = "0123456789abcdef0123456789abcdef";
            Assert.False(NewC.FfmpegIsReady());

            // The checksum matches again, so the failure below can come only from the missing
            // file.
            PublicConfig.FFMPEGFileMD5 = NewC.GetMD5HashFromFile(PublicConfig.FFMPEGFilePath);
            File.Move(PublicConfig.FFMPEGFilePath, PublicConfig.FFMPEGFilePath + ".aside");
            try
            {
                Assert.False(NewC.FfmpegIsReady());
            }
            finally
            {
                // Moving the file back in finally keeps ffmpeg in place for later tests even if
                // the assertion throws.
                File.Move(PublicConfig.FFMPEGFilePath + ".aside", PublicConfig.FFMPEGFilePath);
            }
        }

        [Fact]
        public void GetAssConvertsTheDanmakuBesideIt()
        {
            var xml = Path.Combine(Host.Scratch("danmaku"), "1.xml");
            // The first field of p is the start time in seconds, and the fourth is a decimal RGB
            // colour. For example, 16711680 is 0xFF0000, and ASS writes it in BGR order as
            // &H0000FF&.
            File.WriteAllText(xml, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><i><d p=\"1.5,1,25,16777215,0,0,a,1\">你好</d><d p=\"0.2,5,25,16711680,0,0,a,2\">top</d></i>");
            Helper.GetAss(xml);
            // The ASS file is written beside the XML under the same name with a .ass extension.
            var ass = File.ReadAllLines(Path.ChangeExtension(xml, ".ass")).Where(l => l.StartsWith("Dialogue:")).ToList();
            Assert.Equal(2, ass.Count);
            // The dialogues come sorted by start time, so the 0.2 s line is first even though the
            // XML lists it second.
            Assert.Matches(new Regex(@"^Dialogue: \d+,0:00:00\.20,.*\\c&H0000FF&\}top$"), ass[0]);
            Assert.Matches(new Regex(@"^Dialogue: \d+,0:00:01\.50,.*\\move\(.*你好$"), ass[1]);
        }
    }
}
