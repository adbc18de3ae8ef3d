/*
 * Declares a four-member enum; members number zero through three in order.
 */
namespace Mode
{
    public enum DownType
    {
        /// <summary>
        /// Being zero, Flv is the default value of any unset DownType.
        /// </summary>
        Flv,
        Mp4,
        Mp3,
        Xml
    }
}
