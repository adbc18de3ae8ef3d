using System.IO;

namespace Common
{
    public static class GetFileSize
    {
        /// <summary>
        /// The bytes of all files below dirPath, in every sub-folder.
        /// </summary>
        public static long GetDirectorySpace(string dirPath)
        {
            long length = 0;
            foreach (var file in new DirectoryInfo(dirPath).GetFiles("*", SearchOption.AllDirectories))
            {
                length += file.Length;
            }
            return length;
        }
    }
}
