/*
 * Runs the ffmpeg executable on a source file in a background thread, writing to a sibling path
 * with a new extension, and exposes public fields that callers poll for state. handlerConvert
 * starts the process and a second thread, handlerProgress, which reads standard error line by line
 * to fill totalTime, progress and progressStr. Either thread may call handlerComplete, which sets
 * isComplete once, retries deleting the source, then sets isExit. A launch failure or nonzero exit
 * code sets isComplete, isError and errStr instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Common.ffmpeg
{
	public class FlvToMp4
	{
		public bool isComplete;

		public bool isExit;

		public bool isError;

		public string errStr = "";

		public string progressStr = "";

		public float progress;

		private readonly string fromFilePath = "";

		private readonly string toFilePath = "";

		private readonly string ffmpegPath = PublicConfig.FFMPEGFilePath;

		private long totalTime = 0L;

		private readonly Process process = new Process();

		public FlvToMp4(string fromFilePath)
		{
			this.fromFilePath = fromFilePath;
			// Only the final extension is cut off; a folder name may hold the same text.
			this.toFilePath = fromFilePath.Remove(fromFilePath.Length - new FileInfo(fromFilePath).Extension.Length) + GetString(91846);
		}

		private string ffmpegLogDic(IEnumerable<string> d)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (string item in d)
			{
				stringBuilder.Append(GetString(91476) + item + GetString(91858) + Environment.NewLine);
			}
			return stringBuilder.ToString();
		}

		public void Start()
		{
			// Returns at once; callers learn the outcome only by polling the public fields.
			Thread thread = new Thread(handlerConvert);
			thread.IsBackground = true;
			thread.Start();
		}

		private void handlerConvert()
		{
			// This runs outside the try, so a failure here never sets isError or errStr.
			NewC.CheckDownloadDir(toFilePath);
			try
			{
				process.StartInfo.FileName = ffmpegPath;
				process.StartInfo.Arguments = string.Concat(
					GetString(91768),
					fromFilePath,
					GetString(25034),
					toFilePath,
					GetString(25060));
				process.StartInfo.UseShellExecute = false;
				process.StartInfo.CreateNoWindow = true;
				process.StartInfo.RedirectStandardError = true;
				process.Start();
				Thread thread = new Thread(handlerProgress);
				thread.IsBackground = true;
				thread.Start();
				process.WaitForExit();
				int exitCode = process.ExitCode;
				process.Close();
				// A failed conversion keeps its source, and the catch below reports it.
				if (exitCode != 0)
				{
					throw new Exception(string.Format("ffmpeg exit code {0}", exitCode));
				}
				handlerComplete();
			}
			catch (Exception ex)
			{
				isComplete = isError = true;
				errStr = ex.Message;
			}
		}

		private void handlerProgress()
		{
			while (!isComplete)
			{
				try
				{
					// ReadLine blocks until ffmpeg writes a line; after the stream ends it returns
					// null, and the loop spins every 10 ms until isComplete is set.
					string item = process.StandardError.ReadLine();
					if (item != null)
					{
						MatchCollection matchCollection = Regex.Matches(item.ToLower(), GetString(91546));
						if (matchCollection.Count > 0)
						{
							totalTime = getTimeStamp(matchCollection[0].Groups[1].Value);
						}
						matchCollection = Regex.Matches(item.ToLower(), GetString(91606));
						if (matchCollection.Count > 0)
						{
							long seconds = getTimeStamp(matchCollection[0].Groups[2].Value);
							// For example, 30 elapsed seconds of a 120 second total gives 25.
							// While totalTime is still 0, the float division yields infinity or
							// NaN rather than throwing.
							progress = (float)seconds / totalTime * 100f;
							this.progressStr = string.Format(GetString(91672), seconds, totalTime, progress);
							if (matchCollection[0].ToString().Contains(GetString(91708)))
							{
								handlerComplete();
							}
						}
					}
				}
				catch
				{
				}
				Thread.Sleep(10);
			}
		}

		private void handlerComplete()
		{
			if (isComplete)
			{
				return;
			}
			isComplete = true;
			// Retries with no pause until deletion succeeds, stopping early only when
			// PublicVar.IsExit is true; isExit is set either way.
			while (!PublicVar.IsExit)
			{
				try
				{
					File.Delete(fromFilePath);
					break;
				}
				catch
				{
				}
			}
			isExit = true;
		}

		private static long getTimeStamp(string t)
		{
			t = GetString(91742) + t;
			DateTime dateTime = Convert.ToDateTime(t);
			return NewC.ConvertDateTimeInt(dateTime.AddHours(8.0));
		}

		private static string GetString(int id)
		{
			return (string)r52AZ4E1WZbmr1IE47.WuJjrDpeSTI4RPCdNa.D0ZaT7Tjlr(id);
		}
	}
}
