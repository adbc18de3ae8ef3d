using System.Collections.Generic;

namespace Common.lang
{
    /// <summary>
    /// 日本語 (Japanese): no built-in text yet, so GetMsg
    /// falls back to zh-cn for every key.
    /// </summary>
    public static class Ja_jp
    {
        public static Dictionary<string, string> Default = new Dictionary<string, string>();
    }
}
