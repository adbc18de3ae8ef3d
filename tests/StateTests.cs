/*
 * Tests the library's shared state: the history list, the saved download list, language lookup,
 * the LogData hand-off, random digits and the speed counter. To check that values persist, a test
 * calls Host.Restarted with a static reader. In the fresh AppDomain that reader sees static
 * constructors load state from disk again, and it passes back a string through SetData. Several
 * steps depend on the state left by the steps before them, so their order matters.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Common;
using Mode;
using Xunit;

namespace Tests
{
    [Collection("Library")]
    public class StateTests
    {
        [Fact]
        public void HistoryKeepsOneKeyPerPairNewestFirst()
        {
            // Starting empty makes the list positions asserted below exact.
            History.DeleteAllHistory();
            History.AddHistory(1, "flv", "one");
            History.AddHistory(2, "flv", "two");
            // Adding the same av and type again replaces the text and moves the key "[type][av]"
            // to the front.
            History.AddHistory(1, "flv", "uno");
            Assert.Equal(new[] { "[flv][1]", "[flv][2]" }, PublicVar.HistoryList);
            Assert.Equal("uno", PublicVar.Histroy["[flv][1]"]);

            History.DeleteHistory("[flv][2]");
            Assert.Equal(new[] { "[flv][1]" }, PublicVar.HistoryList);
            Assert.False(PublicVar.Histroy.ContainsKey("[flv][2]"));

            for (var av = 1000; av < 1101; av++)
                History.AddHistory(av, "mp4", "v" + av);
            // Adding 101 entries leaves the newest 100. [mp4][1000] and the older [flv][1] are
            // dropped.
            Assert.Equal(100, PublicVar.HistoryList.Count);
            Assert.Equal("[mp4][1100]", PublicVar.HistoryList[0]);
            Assert.False(PublicVar.Histroy.ContainsKey("[flv][1]"));

            // The reloaded history has the newest entry first, along with its text and all 100
            // entries.
            Assert.Equal("[mp4][1100]=v1100 of 100", Host.Restarted(ReadHistory));

            History.DeleteAllHistory();
            // Deleting everything is saved as well, so a reload finds no entries.
            Assert.Equal(" of 0", Host.Restarted(ReadHistory));
        }

        private static void ReadHistory()
        {
            var first = PublicVar.HistoryList.FirstOrDefault();
            // FirstOrDefault gives null on an empty list, and the text part is then "".
            var text = first == null ? "" : first + "=" + PublicVar.Histroy[first];
            AppDomain.CurrentDomain.SetData("result", text + " of " + PublicVar.Histroy.Count);
        }

        [Fact]
        public void DownListChangesOnlyWhileStartedAndIsReadBack()
        {
            // Deleting the saved file lets the test tell whether Set wrote anything.
            File.Delete(PublicConfig.DownInfoPath);
            var task = new JJDownInfo { Pinfo = new BiliPInfo { Av = 9, Cid = 3, P = 1, Name = "n", Type = DownType.Mp4 }, Type = DownType.Mp4 };
            DownListInfo.Start = false;
            DownListInfo.Set(task);
            // While Start is false, Set neither adds the task nor saves the list.
            Assert.Empty(DownListInfo.DownListInfoList);
            Assert.False(File.Exists(PublicConfig.DownInfoPath));

            DownListInfo.Start = true;
            DownListInfo.Set(task);
            // The same part, built anew, replaces the task rather than adding one.
            DownListInfo.Set(new JJDownInfo { Pinfo = new BiliPInfo { Av = 9, Cid = 3, P = 1, Name = "n", Type = DownType.Mp4 }, Type = DownType.Mp3, Have1080P = true });
            // A different Cid counts as a new task, so the list grows to 2.
            DownListInfo.Set(new JJDownInfo { Pinfo = new BiliPInfo { Av = 9, Cid = 4, P = 2 } });
            Assert.Equal(2, DownListInfo.DownListInfoList.Count);
            // The saved list keeps the replacing task's Type Mp3 and Have1080P, its part's Type
            // Mp4, and the second task's Cid 4.
            Assert.Equal("Mp3 True Mp4|4", Host.Restarted(ReadDownList));

            DownListInfo.Start = false;
            DownListInfo.Del(task);
            // Del is ignored while Start is false, just like Set.
            Assert.Equal(2, DownListInfo.DownListInfoList.Count);
            DownListInfo.Start = true;
            DownListInfo.Del(task);
            Assert.Equal("4", Host.Restarted(ReadDownList));
            // Deleting a task that is already gone changes nothing.
            DownListInfo.Del(task);
            DownListInfo.Del(DownListInfo.DownListInfoList[0]);
            DownListInfo.Start = false;
            // The empty list is saved too, so a reload finds nothing.
            Assert.Equal("", Host.Restarted(ReadDownList));
        }

        private static void ReadDownList()
        {
            var list = DownListInfo.DownListInfoList;
            var first = list.FirstOrDefault(t => t.Pinfo.Cid == 3);
            // The task with Cid 3 is printed first, and the Cids of the others follow after "|".
            var text = first == null ? "" : first.Type + " " + first.Have1080P + " " + first.Pinfo.Type + "|";
            AppDomain.CurrentDomain.SetData("result", text + string.Join(",", list.Where(t => t.Pinfo.Cid != 3).Select(t => t.Pinfo.Cid)));
        }

        [Fact]
        public void LanguageFallsBackToZhCnAndReadsSavedFiles()
        {
            Directory.CreateDirectory(PublicConfig.LanguageDir);
            try
            {
                File.WriteAllText(PublicConfig.LanguageSaveFile, "en-us");
                // "Unknown" is an extra entry. The file has no NotEnoughDiskSpace, so that message
                // must come from zh-cn.
                File.WriteAllText(Path.Combine(PublicConfig.LanguageDir, "en-us.json"), "{\"Profile\":\"My profile\",\"Unknown\":\"x\"}");
                File.WriteAllText(Path.Combine(PublicConfig.LanguageDir, "xx-yy.json"), "{\"k\":\"v\"}");
                // The parts are, in order: the en-us text, the saved language, "" for Unknown, the
                // zh-cn text for the missing key, "" for an unknown key, "v" from the custom xx-yy
                // file, the zh-cn text for zh-hk, and True because zh-cn.json was written out.
                Assert.Equal("My profile|en-us||磁盘空间不足||v|设备标识|True", Host.Restarted(ReadLanguage));
            }
            finally
            {
                Directory.Delete(PublicConfig.LanguageDir, true);
                File.Delete(PublicConfig.LanguageSaveFile);
            }
            // With the files gone, the running domain falls back to zh-cn.
            Assert.Equal("磁盘空间不足", Language.GetMsg("NotEnoughDiskSpace"));
        }

        private static void ReadLanguage()
        {
            var saved = string.Join("|", Language.GetMsg("Profile"), PublicConfig.Language, Language.GetMsg("Unknown"),
                Language.GetMsg("NotEnoughDiskSpace"), Language.GetMsg("no such key"));
            PublicConfig.Language = "xx-yy";
            var custom = Language.GetMsg("k");
            PublicConfig.Language = "zh-hk";
            var fallback = Language.GetMsg("KyfId");
            var exported = File.Exists(Path.Combine(PublicConfig.LanguageDir, "zh-cn.json"));
            AppDomain.CurrentDomain.SetData("result", saved + "|" + custom + "|" + fallback + "|" + exported);
        }

        [Fact]
        public void LogDataIsAOneSlotHandOff()
        {
            // ShowLog is true because Host wrote the marker file beside the program.
            Assert.True(PublicConfig.ShowLog);
            Assert.Equal("", PublicConfig.LogData);
            PublicConfig.LogData = "first";
            var writer = new Thread(() => PublicConfig.LogData = "second");
            writer.Start();
            // The second write blocks while "first" is still unread.
            Assert.False(writer.Join(300));
            // Reading "first" frees the slot, and the blocked writer then finishes within the
            // timeout.
            Assert.Equal("first", PublicConfig.LogData);
            Assert.True(writer.Join(3000));
            Assert.Equal("second", PublicConfig.LogData);
            // A read empties the slot, so the next read returns "".
            Assert.Equal("", PublicConfig.LogData);

            var marker = Application.StartupPath + "27314";
            File.Delete(marker);
            try
            {
                // Without the marker, ShowLog is false in the new domain, neither write blocks,
                // and nothing is stored.
                Assert.Equal("False:", Host.Restarted(WriteLogWithoutShowLog));
            }
            finally
            {
                // Putting the marker back keeps ShowLog on for tests that run later.
                File.WriteAllText(marker, "");
            }
        }

        private static void WriteLogWithoutShowLog()
        {
            PublicConfig.LogData = "dropped";
            PublicConfig.LogData = "and not waited for";
            AppDomain.CurrentDomain.SetData("result", PublicConfig.ShowLog + ":" + PublicConfig.LogData);
        }

        [Fact]
        public void RandomDigitsAndTheFfmpegChecksum()
        {
            for (var i = 0; i < 5; i++)
                Assert.Matches(new Regex("^[0-9]+$"), PublicConfig.Random);
            // Each read makes a new value, so two reads differ.
            Assert.NotEqual(PublicConfig.Random, PublicConfig.Random);
            PublicConfig.FFMPEGFileMD5 = "0123abcd";
            Assert.Equal("0123abcd", PublicConfig.FFMPEGFileMD5);
        }

        [Fact]
        public void EachDownloadedProgramHasItsOwnAddress()
        {
            Assert.NotEqual(PublicConfig.CloseFIPSUrl, PublicConfig.MicrosoftScriptingMetadataUrlPath);
        }

        [Fact]
        public void TheSharedSpeedCounterIsZeroedEverySecond()
        {
            PublicVar.DownLength = long.MaxValue;
            // A timer in the library sets the counter back to 0, which the test waits up to 3 s to
            // see.
            Host.WaitFor(() => PublicVar.DownLength == 0, 3);
        }
    }
}
