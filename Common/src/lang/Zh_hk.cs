using System.Collections.Generic;

namespace Common.lang
{
    /// <summary>
    /// 繁體中文 - 香港 (Hong Kong): no built-in text yet, so GetMsg
    /// falls back to zh-cn for every key.
    /// </summary>
    public static class Zh_hk
    {
        public static Dictionary<string, string> Default = new Dictionary<string, string>();
    }
}
