// Stand-in for IWshRuntimeLibrary, the Windows Script Host COM library. There is no COM here,
// so these are the called members only, to compile against; nothing implements them.
namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string Description { get; set; }
        string WorkingDirectory { get; set; }
        int WindowStyle { get; set; }
        void Save();
    }
}
