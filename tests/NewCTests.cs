/*
 * Tests NewC's static helpers one area at a time: cutting text between markers, times, hashes and
 * ciphers, sizes, file names, provinces, disks, registry entries, version reading, unzip, killing
 * processes, logging and HTML entities. Most tests call a helper on fixed input and compare with a
 * value traced by hand. The file tests work in Host.Scratch folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Common;
using Microsoft.Win32;
using Mode;
using Xunit;

namespace Tests
{
    [Collection("Library")]
    public class NewCTests
    {
        [Fact]
        public void GetStringCutsBetweenMarkers()
        {
            var html = "<a>x1</a><a>x2</a>";
            // The cut runs from the first head marker to the first tail marker after it. With true
            // the markers are kept.
            Assert.Equal("x1", NewC.GetString(html, "<a>", "</a>", false));
            Assert.Equal("<a>x1</a>", NewC.GetString(html, "<a>", "</a>", true));
            // The last argument shortens the kept text from the end, so "<a>x1</a>" (9 characters)
            // with -2 becomes "<a>x1</" (7).
            Assert.Equal("<a>x1</", NewC.GetString(html, "<a>", "</a>", true, -2));
            // GetLastString cuts from the last head marker, giving the second link's text.
            Assert.Equal("x2", NewC.GetLastString(html, "<a>", "</a>", false, 0));
            // An empty head or tail marker stands for the start or the end of the text.
            Assert.Equal("<a>x1", NewC.GetString(html, "", "</a>", false));
            // If the head marker isn't found, the result is "".
            Assert.Equal("", NewC.GetString(html, "<b>", "</a>", false));
        }

        [Fact]
        public void TimesAndDurations()
        {
            // GetTime reads Unix seconds, and ConvertDateTimeInt turns the date back into the same
            // count.
            Assert.Equal(86400, NewC.ConvertDateTimeInt(NewC.GetTime("86400")));
            Assert.Equal(NewC.GetTime("0").AddDays(1), NewC.GetTime("86400"));
            Assert.Equal("59秒", NewC.FormatSecondToHHmmss(59));
            Assert.Equal("1分 1秒", NewC.FormatSecondToHHmmss(61));
            // 3725 s = 1 × 3600 + 2 × 60 + 5, so the result shows hours, minutes and seconds.
            // Under an hour, the minutes form puts a space before the seconds.
            Assert.Equal("1时2分5秒", NewC.FormatSecondToHHmmss(3725));
        }

        [Fact]
        public void HashesAndCiphers()
        {
            var file = Path.Combine(Host.Scratch("hash"), "abc.txt");
            File.WriteAllText(file, "abc");
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", NewC.GetMD5HashFromFile(file));
            // A missing file gives "" by default and throws when the second argument is true.
            Assert.Equal("", NewC.GetMD5HashFromFile(file + ".missing"));
            Assert.Throws<FileNotFoundException>(() => NewC.GetMD5HashFromFile(file + ".missing", true));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", NewC.GetMd5("abc", false));
            // With true the result is the middle 16 hex digits, characters 8 to 23, of the
            // 32-digit hash.
            Assert.Equal("3CD24FB0D6963F7D", NewC.GetMd5("abc", true));
            // The quotes around the path are removed, and the file's content "abc" is hashed, not
            // the path text.
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", NewC.GetSHA1Hash("\"" + file + "\""));

            Assert.Equal("秘密 text", NewC.Decrypt(NewC.Encrypt("秘密 text")));
            Assert.Equal("x", NewC.Decrypt(NewC.Encrypt("x", "other key"), "other key"));
            // Decrypting with the default key doesn't recover text that was encrypted under
            // another key.
            Assert.NotEqual("x", NewC.Decrypt(NewC.Encrypt("x", "other key")));
            Assert.Equal(new byte[] { 1, 2, 3 }, NewC.Decrypt(NewC.Encrypt(new byte[] { 1, 2, 3 })));
            // Input that isn't valid base64 decrypts to "" instead of throwing.
            Assert.Equal("", NewC.Decrypt("%% not base64 %%"));
        }

        [Fact]
        public void SizesAndFolderLength()
        {
            // 1536 / 1024 = 1.5, printed with two decimals and a unit letter.
            Assert.Equal("1.50K", NewC.FormatSize(1536));
            // G is the largest unit, so 5 TiB shows as 5120.00G.
            Assert.Equal("5120.00G", NewC.FormatSize(5.0 * 1024 * 1024 * 1024 * 1024));
            Assert.Equal("10B", NewC.FormatFileSize(10));
            Assert.Equal("1.50KB", NewC.FormatFileSize(1536));
            Assert.Equal("2.00GB", NewC.FormatFileSize(2L * 1024 * 1024 * 1024));
            // Negative sizes throw instead of formatting.
            Assert.Throws<ArgumentOutOfRangeException>(() => NewC.FormatFileSize(-1));

            var dir = Host.Scratch("length");
            File.WriteAllText(Path.Combine(dir, "a"), "12345");
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "sub", "b"), "123");
            // The length counts files in subfolders too: 5 bytes plus 3 bytes = 8.
            Assert.Equal(8, NewC.GetDirLength(dir));
        }

        [Fact]
        public void FileNames()
        {
            // Backslashes, quotes and the text "bilibili" are removed, and "&amp;" becomes "&".
            Assert.Equal("ab&c", NewC.FormatFileName("a\\b&amp;bilibili\"c"));
            // The result is the name, "-", the part name, then the av number 170001 followed by
            // the first argument 2, inside the given folder.
            Assert.Equal("/out/Title-Part1700012.mp4", NewC.GetFilePath(2, "Title", "Part", 170001, ".mp4", "/out"));
            // A part name that is only "P<n>..." is dropped, and the name moves the P in front.
            Assert.Equal(PublicConfig.DownloadDir + "/1PTitle51.flv", NewC.GetFilePath(1, "Title", "P1 x", 5, ".flv"));
            // If the name already contains the part name, it is returned as is.
            Assert.Equal("2PMovie Part", NewC.GetFileName(2, "2PMovie Part", "Part"));
            // An empty name leaves only the part name.
            Assert.Equal("Only", NewC.GetFileName(1, "", "Only"));

            var part = new BiliPInfo { Av = 7, P = 2, Cid = 99, Name = "Movie", PName = "Part", Type = DownType.Mp4 };
            Assert.Equal("Movie-Part", NewC.GetFileName(part));
            part.Name = "Movie Part";
            // Once Name contains PName, the result is the name with P and a "P" in front.
            Assert.Equal("2PMovie Part", NewC.GetFileName(part));
            // The temp name is built from Av, P and Cid, with the extension taken from the part's
            // Type.
            Assert.Equal(PublicConfig.TempDir + "\\AV7.P2.99.mp4", NewC.GetTempFilePath(part));
        }

        [Fact]
        public void ProvincesFromTheTitle()
        {
            Assert.Equal(PinYinConverter.Get("台湾"), NewC.GetProvinces("台湾版"));
            Assert.Equal(PinYinConverter.Get("香港"), NewC.GetProvinces("港版"));
            Assert.Equal(PinYinConverter.Get("海外"), NewC.GetProvinces("海外"));
            // A title with 电影 maps to the same value as 电视.
            Assert.Equal(PinYinConverter.Get("电视"), NewC.GetProvinces("电影"));
            Assert.Equal("", NewC.GetProvinces("普通"));
        }

        [Fact]
        public void DisksAndFolders()
        {
            // Only a Windows drive letter is looked up; any other drive gives int.MaxValue.
            Assert.Equal(int.MaxValue, NewC.GetHardDiskSpace("Q:\\x"));
            Assert.Equal(int.MaxValue, NewC.GetHardDiskFreeSpace("Q:\\x"));
            var dir = Path.Combine(Host.Scratch("check"), "a", "b");
            // Every missing folder on the way to the file's folder is created.
            NewC.CheckDownloadDir(Path.Combine(dir, "file.txt"));
            Assert.True(Directory.Exists(dir));
        }

        [Fact]
        public void RegistryEntries()
        {
            // The bilivip scheme's open command runs this executable with the link as a quoted
            // "%1", and "URL Protocol" is set to an empty string.
            Assert.True(NewC.RegProtocol());
            var command = Registry.ClassesRoot.OpenSubKey(@"bilivip\shell\open\command");
            Assert.Equal("\"" + Application.ExecutablePath + "\" \"%1\"", command.GetValue(""));
            Assert.Equal("", Registry.ClassesRoot.OpenSubKey("bilivip").GetValue("URL Protocol"));

            var emulation = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
            // The key is created first so that SetIEVer has an existing key to write into.
            Registry.CurrentUser.CreateSubKey(emulation).Close();
            NewC.SetIEVer();
            // The value 0x270f (9999) is stored under the process name plus ".exe".
            Assert.Equal(0x270f, Registry.CurrentUser.OpenSubKey(emulation).GetValue(Process.GetCurrentProcess().ProcessName + ".exe"));
        }

        [Fact]
        public void VersionUnzipKillAndLog()
        {
            Assert.Equal(10, NewC.GetVer(typeof(NewC).Assembly.Location));
            // A file that can't be read gives int.MaxValue instead of an exception.
            Assert.Equal(int.MaxValue, NewC.GetVer("/no/such/file"));

            var dir = Host.Scratch("zip");
            var zip = Path.Combine(dir, "t.zip");
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(archive.CreateEntry("sub/b.txt").Open()))
                writer.Write("bb");
            NewC.Unzip(zip, Path.Combine(dir, "out"));
            // The folder structure inside the archive is kept under the target folder.
            Assert.Equal("bb", File.ReadAllText(Path.Combine(dir, "out", "sub", "b.txt")));

            // A throwaway copy of sleep under a name no other process has.
            var name = "jjk" + Process.GetCurrentProcess().Id;
            var program = Path.Combine(dir, name);
            File.Copy("/bin/sleep", program);
            Host.Run("chmod", "+x " + program);
            using (var process = Process.Start(program, "60"))
            {
                Thread.Sleep(300);
                // The process is found and killed by name alone.
                NewC.KillProcess(name);
                Assert.True(process.WaitForExit(5000));
            }

            NewC.SetLog(1, 2, 3, "first");
            NewC.SetLog(1, 2, 3, "second");
            // The log name puts the arguments in the order first, third, second, so 1, 2, 3 gives
            // "1_3_2.log".
            var log = File.ReadAllLines(Path.Combine(Application.StartupPath, "Log", "1_3_2.log"));
            Assert.EndsWith(": second", log[log.Length - 1]);
            // Each call appends its own line ending in ": " plus the text, so the later entry
            // comes last.
            Assert.EndsWith(": first", log[log.Length - 2]);
        }

        [Fact]
        public void NumericEntitiesBecomeCharacters()
        {
            // Decimal entities become their characters, so &#21704; gives 哈 and &#65; gives A,
            // while &nbsp; is removed.
            Assert.Equal("a哈bA", NewC.ToGB2312("a&#21704;b&nbsp;&#65;"));
        }
    }
}
