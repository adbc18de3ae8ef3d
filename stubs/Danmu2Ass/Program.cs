// Stand-in for the danmaku converter that Helper.GetAss runs from PublicConfig.Danmu2AssFilePath,
// an outside program that no registry serves. Called as: -o "<danmaku.xml>" with -r, -x, -y
// and -a options, which it takes and ignores. It reads the <d p="time,mode,size,colour,...">text</d>
// elements of the file and writes an .ass subtitle file of the same name beside it: modes 4 and
// 5 stand at the bottom and the top, every other mode scrolls from right to left.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Danmu2Ass
{
    public static class Program
    {
        private const int Width = 1920;
        private const int Height = 1080;
        private const double Seconds = 5;

        public static int Main(string[] args)
        {
            var index = Array.IndexOf(args, "-o");
            if (index < 0 || index + 1 >= args.Length)
            {
                Console.Error.WriteLine("usage: Danmu2Ass -o <danmaku.xml> [-r N] [-x N] [-y N] [-a N]");
                return 2;
            }
            var xmlPath = args[index + 1];
            var ass = new StringBuilder();
            ass.AppendLine("[Script Info]").AppendLine("ScriptType: v4.00+")
                .AppendLine("PlayResX: " + Width).AppendLine("PlayResY: " + Height).AppendLine()
                .AppendLine("[V4+ Styles]")
                .AppendLine("Format: Name, Fontname, Fontsize, PrimaryColour, SecondaryColour, OutlineColour, BackColour, Bold, Italic, Underline, StrikeOut, ScaleX, ScaleY, Spacing, Angle, BorderStyle, Outline, Shadow, Alignment, MarginL, MarginR, MarginV, Encoding")
                .AppendLine("Style: Danmaku,Sans,25,&H00FFFFFF,&H00FFFFFF,&H00000000,&H00000000,0,0,0,0,100,100,0,0,1,1,0,7,0,0,0,1")
                .AppendLine().AppendLine("[Events]")
                .AppendLine("Format: Layer, Start, End, Style, Name, MarginL, MarginR, MarginV, Effect, Text");
            var lane = 0;
            var items = XDocument.Load(xmlPath).Descendants("d")
                .Select(d => new { p = ((string)d.Attribute("p") ?? "").Split(','), text = d.Value })
                .Where(d => d.p.Length >= 4)
                .OrderBy(d => Number(d.p[0]));
            foreach (var item in items)
            {
                var start = Number(item.p[0]);
                var mode = (int)Number(item.p[1]);
                var size = (int)Number(item.p[2]);
                var colour = (int)Number(item.p[3]);
                var y = (lane++ % (Height / 2 / Math.Max(size, 1))) * size;
                string position;
                if (mode == 4)
                    position = string.Format("\\an2\\pos({0},{1})", Width / 2, Height - y);
                else if (mode == 5)
                    position = string.Format("\\an8\\pos({0},{1})", Width / 2, y);
                else
                    position = string.Format("\\move({0},{1},{2},{1})", Width, y + size, -item.text.Length * size);
                // ASS colours are written blue, green, red.
                var bgr = ((colour & 0xFF) << 16) | (colour & 0xFF00) | ((colour >> 16) & 0xFF);
                ass.AppendFormat("Dialogue: 2,{0},{1},Danmaku,,0,0,0,,{{{2}\\fs{3}\\c&H{4:X6}&}}{5}",
                    Time(start), Time(start + Seconds), position, size, bgr,
                    item.text.Replace("{", "｛").Replace("}", "｝").Replace("\n", "\\N")).AppendLine();
            }
            File.WriteAllText(Path.ChangeExtension(xmlPath, ".ass"), ass.ToString(), new UTF8Encoding(true));
            return 0;
        }

        private static double Number(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static string Time(double seconds)
        {
            var t = TimeSpan.FromSeconds(seconds);
            return string.Format("{0}:{1:00}:{2:00}.{3:00}", (int)t.TotalHours, t.Minutes, t.Seconds, t.Milliseconds / 10);
        }
    }
}
