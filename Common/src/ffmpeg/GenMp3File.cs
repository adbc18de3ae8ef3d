using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;

namespace Common.ffmpeg
{
  public class GenMp3File
  {
    public bool isError;
    public string progressStr = "";
    public bool isComplete;
    public string errStr = "";
    public float progress;
    private readonly string _from;
    private readonly string _save;
    private readonly string exeFilePath;
    private long durationSeconds;
    private readonly Process process = new Process();


    public GenMp3File(string fromFilePath, string saveFilePath)
    {
      this._from = fromFilePath;
      this._save = saveFilePath;
      this.exeFilePath = PublicConfig.FFMPEGFilePath;
    }


    public void Start()
    {
      Thread t = new Thread(ConvertThread);
      t.IsBackground = true;
      t.Start();
    }


    private void ConvertThread()
    {
      NewC.CheckDownloadDir(this._save);
      try
      {
        this.process.StartInfo.FileName = this.exeFilePath;

        string arg = "";

        arg += $" -i \"{this._from}\"";

        arg += $" -vn -ar 44100 -ac 2 -ab 192 -f mp3  \"{this._save}\"";

        this.process.StartInfo.Arguments = arg;
        this.process.StartInfo.UseShellExecute = false;
        this.process.StartInfo.CreateNoWindow = true;
        this.process.StartInfo.RedirectStandardError = true;
        this.process.Start();
        Thread t = new Thread(ReadProgress);
        t.IsBackground = true;
        t.Start();
        this.process.WaitForExit();
        // The reader must have seen the source's duration line before the streams are closed.
        t.Join();
        this.process.Close();
        if (isCreateSuccess(out long duration))
        {
          this.progress = 100;
          this.isComplete = true;
        }
        else
        {
          // The {size} placeholder receives the source duration and {dur} receives the output
          // duration.
          this.errStr = Language.GetMsg("FFMPEG执行失败：").Replace("{size}", this.durationSeconds.ToString()).Replace("{dur}", duration.ToString());
          this.isError = true;
          this.isComplete = true;
        }
      }
      catch (Exception e)
      {
        this.isError = true;
        this.isComplete = true;
        this.errStr = e.Message;
      }
    }


    private void ReadProgress()
    {
      // Runs until the encoder's stderr ends, or until ConvertThread sets isComplete.
      while (!this.isComplete)
      {
        try
        {
          // Reads the encoder's stderr line by line, up to its end.
          string s = this.process.StandardError.ReadLine();
          if (s == null)
          {
            break;
          }
          //frame=    1 fps=0.0 q=0.0 size=       0kB time=00:00:00.17 bitrate=   0.0kbits/s speed=0.18x

          var mc = Regex.Matches(s.ToLower(), @"duration: (\d\d:\d\d:\d\d.\d\d)");
          if (mc.Count > 0)
          {
            this.durationSeconds = GetSeconds(mc[0].Groups[1].Value);
          }
          mc = Regex.Matches(s.ToLower(), @"(time=)(\d\d:\d\d:\d\d.\d\d)");
          if (mc.Count > 0)
          {
            long seconds = GetSeconds(mc[0].Groups[2].Value);
            // Until a duration line has been read, durationSeconds is zero and this division does
            // not yield a usable percentage.
            this.progress = (float)seconds / this.durationSeconds * 100;
            this.progressStr = $"{seconds}/{this.durationSeconds}={this.progress}";
          }
        }
        catch
        {
        }
        Thread.Sleep(10);
      }
    }


    private bool isCreateSuccess(out long duration)
    {
      duration = GetSaveDuration();
      // A zero or negative duration on either side means a length could not be read, and the check
      // passes rather than failing the conversion.
      if (duration <= 0 || this.durationSeconds <= 0)
      {
        return true;
      }
      // Fails only when the output is under 70% of the source length, e.g. 60 of 100 seconds is
      // 60% and fails, 70 of 100 passes.
      return !((float)duration / this.durationSeconds * 100 < 70);
    }


    private long GetSaveDuration()
    {
      try
      {
        this.process.StartInfo.FileName = this.exeFilePath;
        this.process.StartInfo.Arguments = $" -i \"{this._save}\"";

        this.process.StartInfo.UseShellExecute = false;
        this.process.StartInfo.CreateNoWindow = true;
        this.process.StartInfo.RedirectStandardError = true;
        // Reuses the same Process object, which ConvertThread closed before calling this, to
        // probe the output file's duration.
        this.process.Start();
        // The log is read to its end first, so a long one cannot fill the pipe and stall ffmpeg.
        string s = process.StandardError.ReadToEnd();
        this.process.WaitForExit();
        //Duration: 00:00:05.57, start: 0.000000, bitrate: 128 kb/s
        var mc = Regex.Matches(s.ToLower(), @"duration: (\d\d:\d\d:\d\d.\d\d)");
        long duration = 0;
        if (mc.Count > 0)
        {
          duration = GetSeconds(mc[0].Groups[1].Value);
        }
        return duration;
      }
      catch
      {
        return 0;
      }
    }


    private long GetSeconds(string s)
    {
      // The time of day is the second count, whatever the machine's time zone.
      DateTime dt = Convert.ToDateTime($"1970-01-01 {s}");
      return (long)dt.TimeOfDay.TotalSeconds;
    }

  }
}
