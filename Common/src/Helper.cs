/*
 * Fetches an XML document for a numeric id over HTTP, saves it as UTF-8, then runs a configured
 * external converter on the saved file. Errors are swallowed, not thrown.
 */
using Mode;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Common
{
    public static class Helper
    {
        public static bool DownloadXmlFile(string saveFilePath, int cid)
        {
            try
            {
                // With cid 123 the URL is the configured prefix followed by
                // "/financial/dm/123/xml".
                var xmlUrl = string.Format("{0}/financial/dm/{1}/xml", PublicConfig.HttpProt, cid);
                string str = NewC.GET_HTTP(xmlUrl, "", false);
                File.WriteAllText(saveFilePath, str, Encoding.UTF8);
                // Returns true even if conversion fails, since GetAss swallows its own errors.
                GetAss(saveFilePath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void GetAss(string XmlPath)
        {

            try
            {
                using (var p = new Process())
                {
                    p.StartInfo.FileName = PublicConfig.Danmu2AssFilePath;
                    // Quotes keep a path with spaces as one argument.
                    p.StartInfo.Arguments = "-o \"" + XmlPath + "\" -r 99999 -x 99999 -y 10 -a 1";
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.Start();
                    // Blocks the caller until the converter exits.
                    p.WaitForExit();
                }
            }
            catch
            {
            }
        }
    }
}
