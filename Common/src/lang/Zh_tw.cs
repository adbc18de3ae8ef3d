using System.Collections.Generic;

namespace Common.lang
{
    /// <summary>
    /// 繁體中文語言 Language - Taiwan
    /// </summary>
    public static class Zh_tw
    {
        /// <summary>
        /// 預設值
        /// </summary>
        public static Dictionary<string, string> Default;

        /// <summary>
        /// Runs once before first access, so Default is never null when read through this class.
        /// </summary>
        static Zh_tw()
        {
            // Starts empty; lookups for absent keys throw unless callers use TryGetValue or
            // ContainsKey.
            Default = new Dictionary<string, string>();
        }
    }
}
