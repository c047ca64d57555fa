/*
 * Writes one error line to a log file placed from the output path. The caller sets host, path, log
 * mode, return code and message through the setters, then calls CreateLogFile.
 */
using System;
using System.IO;
using System.Text;

namespace Jp.Velrivan.Checker.VersionChecker
{
	public class OutputLogFile
	{
		private String strHostName = null;
		private String strFileOption = null;
		private String strLogmodeOption = null;
		private String strReturnCode = null;
		private String strErrorMsg = null;

        public void SetHostName(String strHost)
        {
            strHostName = strHost;
        }
		
		public void SetFile(String strFile)
		{
			strFileOption = strFile;
		}
		
		public void SetLogMode(String strMode)
		{
			strLogmodeOption = strMode;
		}
		
		public void SetReturnCode(String strCode)
		{
			strReturnCode = strCode;
		}
		
		public void SetErrorMsg(String strMsg)
		{
			strErrorMsg = strMsg;
		}
		
		public void CreateLogFile()
		{
			// A path that isn't an existing folder is taken as a file path, so its parent folder
			// is used instead.
			String path = null;
			// ファイルかフォルダかをチェックする
			if (!Directory.Exists(strFileOption))
			{
				FileInfo fileInfo = new FileInfo(strFileOption);
				path = fileInfo.DirectoryName;
			}
			else
			{
				path = strFileOption;
			}
			
			String destPath = null;
			String logFilename = strHostName + "_velrivan.log";

			String logDir = path + Path.DirectorySeparatorChar + "log";
			DirectoryInfo directory = new DirectoryInfo(logDir);
			// A log subfolder is preferred; if it can't be created, the log goes straight into the
			// base folder.
			if (!directory.Exists)
			{
				try
				{
					directory.Create();
					destPath = logDir + Path.DirectorySeparatorChar + logFilename;
				}
				catch
				{
					destPath = path + Path.DirectorySeparatorChar + logFilename;
				}
			}
			else
			{
				destPath = logDir + Path.DirectorySeparatorChar + logFilename;
			}
			
			// Local time as yyyyMMdd HH:mm:ss, then rc= with the code, then the message, as one
			// line.
			String strContent = DateTime.Now.ToString("yyyyMMdd HH:mm:ss") + " ";
			strContent = strContent + "rc=" + strReturnCode + " ";
			strContent += strErrorMsg;
			strContent += Environment.NewLine;
			
			// A mode of new in any case overwrites the file, any other value appends, and a null
			// mode throws NullReferenceException.
			bool append = strLogmodeOption.Equals("new", StringComparison.InvariantCultureIgnoreCase) ? false : true;
			using (StreamWriter outFile = new StreamWriter(destPath, append, Encoding.GetEncoding("utf-8")))
			{
				outFile.Write(strContent);
			}
		}
	}
}
