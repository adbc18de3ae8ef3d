using System.Collections.Generic;
using System.Text;

namespace Common
{
    /// <summary>
    /// Stand-in for a Chinese-to-pinyin converter. Its only caller, NewC.GetProvinces, asks for
    /// 台湾, 香港, 海外 and 电视, so it knows those characters only; any other character is kept
    /// as it is.
    /// </summary>
    public static class PinYinConverter
    {
        private static readonly Dictionary<char, string> Syllables = new Dictionary<char, string>
        {
            { '台', "Tai" }, { '湾', "Wan" }, { '香', "Xiang" }, { '港', "Gang" },
            { '海', "Hai" }, { '外', "Wai" }, { '电', "Dian" }, { '视', "Shi" }
        };

        public static string Get(string text)
        {
            var sb = new StringBuilder();
            foreach (var c in text)
            {
                string syllable;
                sb.Append(Syllables.TryGetValue(c, out syllable) ? syllable : c.ToString());
            }
            return sb.ToString();
        }
    }
}
