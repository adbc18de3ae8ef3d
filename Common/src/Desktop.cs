/*
 * Creates and deletes a desktop shortcut to the running executable through the Windows Script Host
 * shell COM object. Both methods build the same path from the desktop folder plus a file name
 * fetched once in the constructor.
 */
using IWshRuntimeLibrary;
using System;
using System.Windows.Forms;

namespace Common
{
    public class Desktop
    {
        private readonly string shortcutFileName;

        public void CreateShortCut()
        {
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            WshShell shell = (WshShell)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid((string)r52AZ4E1WZbmr1IE47.WuJjrDpeSTI4RPCdNa.D0ZaT7Tjlr(92))));
            // The file name is appended with no separator, so it must begin with one for the
            // shortcut to land inside the desktop folder.
            IWshShortcut wshShortcut = (IWshShortcut)shell.CreateShortcut(desktopPath + shortcutFileName);
            wshShortcut.TargetPath = Application.ExecutablePath;
            wshShortcut.Arguments = string.Empty;
            wshShortcut.Description = (string)r52AZ4E1WZbmr1IE47.WuJjrDpeSTI4RPCdNa.D0ZaT7Tjlr(168);
            wshShortcut.WorkingDirectory = Application.StartupPath;
            wshShortcut.WindowStyle = 1;
            wshShortcut.Save();
        }

        public void RemoveShortCut()
        {
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // File.Delete does nothing when the shortcut is already absent.
            System.IO.File.Delete(desktopPath + shortcutFileName);
        }

        public Desktop()
        {
            shortcutFileName = (string)r52AZ4E1WZbmr1IE47.WuJjrDpeSTI4RPCdNa.D0ZaT7Tjlr(184);
        }
    }
}
