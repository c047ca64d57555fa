/*
 * Runs the version check from the command line. It prints the title, takes a named mutex so only
 * one instance runs, initializes from the arguments, validates the output path, loads the
 * checklist, runs the checks and writes the result file. The steps share state through fields
 * inherited from CheckerProgram, and StartChecker fills mapSelectItemCheckResult for OutputResult
 * to read. Every failure ends as an exit code and message that start prints, sets as
 * Environment.ExitCode and, when an output path is known, writes to a log.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using Jp.Velrivan.Checker.Common.Util;
using System.Threading;

namespace Jp.Velrivan.Checker.VersionChecker
{
	class CUICheckerMain : CheckerProgram
	{
		Dictionary<string, int> mapSelectItemCheckResult = new Dictionary<string, int>();

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// start handles its own failures, so this catch only stops anything that still escapes
			// from crashing the process.
			try
			{
				CUICheckerMain cuiChecker = new CUICheckerMain();
				cuiChecker.start(args);
			}
			catch (Exception)
			{
			}
		}

   		public void start(string[] args) 
   		{
   			strUiOption = "cui";
   			
			Mutex mutex = null;
			try {
				confFileReader = new SysConfXMLReader("CONF\\sysconfig.xml");
				xmlReaderErr = new ErrConfXMLReader("CONF\\errMsg.xml");
	   			
#region MainWindow処理

				// ***** Windowタイトルの設定 start *****
				String title = confFileReader.GetElementValueByTagName("labels", "titleVc");
				Console.Out.WriteLine("------------------------------------------------------------");
				Console.Out.WriteLine(" " + title);
				Console.Out.WriteLine("------------------------------------------------------------");
				// ***** Windowタイトルの設定 end *****
				
				// ***** C#排他チェック start*****
				mutex = new Mutex(false, Application.ProductName);
				
				// With a zero timeout this returns false at once if another process holds the
				// mutex named after the product, and startup aborts with XX000001.
				if ( ! mutex.WaitOne(0, false)){
					throw new VelriVanException("XX000001", "閉じてから起動してください。",  (int)ExitCodeValue.EXIT_CODE_EXCEPTION);
				}
				// ***** C#排他チェック   end *****
				
				InitializeChecker(args);
				// ValidateFileOption may rewrite strFileOption into a full file path, and
				// OutputResult and ErrorLog both use the rewritten value, so it must run before
				// them.
				ValidateFileOption();
				
				LoadXccdf();
				StartChecker();
				OutputResult();
				Console.Out.WriteLine("");
				Console.Out.WriteLine("");
				Console.Out.WriteLine("Check done.");
				Environment.ExitCode = (int)ExitCodeValue.EXIT_CODE_OK;
#endregion
			}
			catch (Exception ex)
			{
				int exitCode;
				String message;
				// A VelriVanException keeps its own exit code and message, with its id added in
				// parentheses; any other exception collapses to EXIT_CODE_EXCEPTION and XX000000.
				if(ex is VelriVanException)
				{
					exitCode = ((VelriVanException)ex).ExitCode;
					message = ((VelriVanException)ex).Message + "(" + ((VelriVanException)ex).MessageId + ")";
				}
				else
				{
					exitCode = (int)ExitCodeValue.EXIT_CODE_EXCEPTION;
					message = "システムエラーが発生しました。(XX000000)";
				}
				// ログファイルにエラーを出力
				if (!String.IsNullOrEmpty(strFileOption))
				{
					// The log location is derived from strFileOption, so nothing is logged when
					// the path option was never given.
					ErrorLog(exitCode.ToString(), message);
				}
				Console.Out.WriteLine("");
				Console.Out.WriteLine("rc=" + exitCode + " " + message);
				Environment.ExitCode = exitCode;
			}
			finally
			{
				if (mutex != null)
				{
					try
					{
						// ReleaseMutex throws when this thread never acquired the mutex, as after
						// the XX000001 failure; the empty catch keeps that from escaping start.
						mutex.ReleaseMutex();
					}
					catch{}
				}
			}
		}

		// ファイル出力先のパス入力チェック
		public void ValidateFileOption()
		{
			if (String.IsNullOrEmpty(strFileOption))
			{
				String errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC010030");
				throw new VelriVanException("VC010030", errmsg, (int)ExitCodeValue.EXIT_CODE_OPTION);
			}
			
			String lastChar = strFileOption.Substring(strFileOption.Length - 1, 1);
			// A value ending in a separator, such as C:\out\, is taken as a folder, so it must
			// already exist.
			if (Path.DirectorySeparatorChar.ToString().Equals(lastChar) && !Directory.Exists(strFileOption))
			{
				String errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC010030");
				throw new VelriVanException("VC010030", errmsg, (int)ExitCodeValue.EXIT_CODE_OPTION);
			}
			
			// Anything that isn't an existing folder is treated as a file path: its parent folder
			// must exist and not be marked ReadOnly, and the value is left as given.
			if (!Directory.Exists(strFileOption))
			{
				FileInfo fileInfo = new FileInfo(strFileOption);
				if (!Directory.Exists(fileInfo.DirectoryName))
				{
					String errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC010030");
					throw new VelriVanException("VC010030", errmsg, (int)ExitCodeValue.EXIT_CODE_OPTION);
				}
				
				DirectoryInfo di = new DirectoryInfo(fileInfo.DirectoryName);
				if ((di.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					String errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC010030");
					throw new VelriVanException("VC010030", errmsg, (int)ExitCodeValue.EXIT_CODE_OPTION);
				}
			}
			else
			{
				DirectoryInfo di = new DirectoryInfo(strFileOption);
				if ((di.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					String errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC010030");
					throw new VelriVanException("VC010030", errmsg, (int)ExitCodeValue.EXIT_CODE_OPTION);
				}
				
				// An existing folder gets a generated name: C:\out on host PC01 becomes
				// C:\out\PC01_yyyyMMdd.csv, and any type other than csv in any case gets .xml. A
				// null file type throws NullReferenceException, which start reports as XX000000.
				String date = DateTime.Now.ToString("yyyyMMdd");
				if (strFiletypeOption.Equals("csv", (StringComparison.OrdinalIgnoreCase)))
				{
					strFileOption = new FileInfo(Path.Combine(strFileOption, strHostName + "_" + date + ".csv")).FullName;
				}
				else
				{
					strFileOption = new FileInfo(Path.Combine(strFileOption, strHostName + "_" + date + ".xml")).FullName;
				}
			}
			
		}
		
		public void StartChecker()
		{
			try
			{
				// ExecuteAction gets every per-product setting before CheckStart; a product
				// missing from any map throws KeyNotFoundException, reported as VC040014.
				ExecuteAction executeAct = new ExecuteAction();
				executeAct.SetSysConfXMLReader(confFileReader);
				executeAct.SetProductList(listProduct);
				
				foreach (string item in listProduct)
				{
					executeAct.SetProductCheckcontentrefUrl(item, mapProductCheckcontentrefUrl[item]);
					executeAct.SetProductCheckcontentrefName(item, mapProductCheckcontentrefName[item]);
					executeAct.SetProductRecommendValue(item, mapProductRecommendValue[item]);
					executeAct.SetProductCompType(item, mapProductCompType[item]);
					executeAct.SetProductOperator(item, mapProductOperator[item]);
					executeAct.SetProductVersionPolicy(item, mapVersionPolicy[item]);
				}
				
				executeAct.CheckStart();
				
				foreach (string item in listProduct)
				{
					// The recommended value read back after the check overwrites the input one, so
					// OutputResult reports the value ExecuteAction ended with.
					String recommendValue = executeAct.GetSelectItemRecommendValue(item);
					mapProductRecommendValue[item] = recommendValue;
					
					String strCsvDescription;
					mapSelectItemCheckResult[item] = executeAct.GetProductCheckResult(item, mapVersionDetail[item], out strCsvDescription);
					// Descriptions are stored only when non-null, so OutputResult's ContainsKey
					// test yields null for the other products.
					if (strCsvDescription != null)
					{
						mapItemVercheckCsvDescription[item] = strCsvDescription;
					}
				}
			}
			catch (VelriVanException ex)
			{
				// Caught first, so a VelriVanException from the checks keeps its own id and exit
				// code instead of becoming VC040014.
				throw ex;
			}
			catch (Exception )
			{
				String errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC040014");
				throw new VelriVanException("VC040014", errmsg, (int)ExitCodeValue.EXIT_CODE_EXCEPTION);
			}
		}
		
		public void OutputResult()
		{
			try
			{
				OutputResultFile output = new OutputResultFile();
				output.SetHostName(strHostName);
				output.SetCommandLine(strCommandLine);
				output.SetBenchmarkID(strBenchmarkIDOption);
				output.SetCpe(strCpeOption);
				output.SetFile(strFileOption);
				output.SetFileType(strFiletypeOption);
				output.SetProductDetail(strDetailinfoOption);
				output.SetProductList(listProduct);
				
				foreach(String item in listProduct)
				{
					// Optional maps fall back to null; the check result has no fallback because
					// StartChecker sets it for every product.
					output.SetItemCheckResult(item, mapSelectItemCheckResult[item]);
					output.SetProductRecommendValue(item, mapProductRecommendValue.ContainsKey(item)? mapProductRecommendValue[item] : null);
					output.SetProductCheckDescription(item, mapItemVercheckCsvDescription.ContainsKey(item)? mapItemVercheckCsvDescription[item] : null);
					output.SetProductRuleId(item, mapProductRuleId.ContainsKey(item)? mapProductRuleId[item] : null);
					output.SetProductValueId(item, mapProductValueId.ContainsKey(item)? mapProductValueId[item] : null);
				}
				
				output.CreateResultFile();
			}
			catch (Exception )
			{
				// Any failure, including a VelriVanException from CreateResultFile, is reported as
				// VC010033 with EXIT_CODE_FILE.
				String errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC010033");
				throw new VelriVanException("VC010033", errmsg, (int)ExitCodeValue.EXIT_CODE_FILE);
			}
		}

		private void ErrorLog(String exitCode,String message)
		{
			// Failures while logging are swallowed, so start still prints the original error and
			// sets its exit code.
			try
			{
				OutputLogFile output = new OutputLogFile();
				output.SetHostName(strHostName);
				output.SetFile(strFileOption);
				output.SetLogMode(strLogmodeOption);
				output.SetReturnCode(exitCode);
				output.SetErrorMsg(message);
				output.CreateLogFile();
			}
			catch (Exception)
			{
			}
		}
	}
}
