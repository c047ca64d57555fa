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
				
				if ( ! mutex.WaitOne(0, false)){
					throw new VelriVanException("XX000001", "閉じてから起動してください。",  (int)ExitCodeValue.EXIT_CODE_EXCEPTION);
				}
				// ***** C#排他チェック   end *****
				
				InitializeChecker(args);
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
			
			String path = strFileOption.Substring(strFileOption.Length - 1, 1);
			if (Path.DirectorySeparatorChar.ToString().Equals(path) && !Directory.Exists(strFileOption))
			{
				String errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC010030");
				throw new VelriVanException("VC010030", errmsg, (int)ExitCodeValue.EXIT_CODE_OPTION);
			}
			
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
				
				int nResult = 0;
				int nItemResult = 0;
				
				foreach (string item in listProduct)
				{
					String recommendValue = executeAct.GetSelectItemRecommendValue(item);
					mapProductRecommendValue[item] = recommendValue;
					
					if (executeAct.GetProductInstalled(item) == null)
				    {
				    	nItemResult = 3;
				    	nResult = 3;
				    }
				    else if (executeAct.GetSelectItemCheckResult(item))
				    {
				    	nItemResult = 1;
				    	nResult = 1;
				    }
				    else
				    {
				    	nItemResult = 2;
				    	nResult = 2;
				    }
				    
				    String strPolicy = mapVersionPolicy[item];
				    
					if (strPolicy.Equals("1"))
					{
						// check same product's result one at a time
						foreach(String itemInner in executeAct.GetListProductSameCheck())
						{
							String strValue = executeAct.GetProductSameCheck(itemInner);
							
							if (item.Equals(strValue))
							{
								bool blResult = executeAct.GetSelectItemSameCheckResult(itemInner);
								if (nResult == 3)
								{
									if (blResult)
									{
										nResult = 1;
									}
									else
									{
										nResult = 2;
									}
								}
								else if(nResult == 1)
								{
									if (!blResult)
									{
										nResult = 2;
									}
								}
							}
						}
					}
					else
					{
						if (nResult == 3)
						{
							mapItemVercheckCsvDescription[item] = "";
							// for check unknown
							foreach(String itemInner in executeAct.GetListProductSameCheck())
							{
								String strValue = executeAct.GetProductSameCheck(itemInner);
								if (item.Equals(strValue))
								{
									nResult = 2;
								}
							}
						}
					}
				        
				    if (nResult != 3)
				    {
				    	bool isVersionNumberDisplay = true;
						if (mapVersionDetail[item].Equals("1"))
						{
							isVersionNumberDisplay = false;
						}
						
						String strDisplay = "";
						if (nItemResult != 3 && !executeAct.GetV2ModeProduct(item))
						{
							if (nItemResult == 1)
							{
								strDisplay = confFileReader.GetElementValueByTagName("checkresult", "resultok") + " ";
							}
							else if (nItemResult == 2)
							{
								strDisplay = confFileReader.GetElementValueByTagName("checkresult", "resultng") + " ";
							}
						
							if (isVersionNumberDisplay)
							{
								String version = executeAct.GetSelectItemCheckValue(item);
								if (!String.IsNullOrEmpty(version))
								{
									strDisplay = strDisplay + version + " ";
								}
							}
							
							String strDescription = executeAct.GetSelectItemCheckGlobalVersion(item);
							if (strDescription != null)
							{
								strDisplay += strDescription;
							}
						}
						if (executeAct.GetV2ModeProduct(item))
						{
							List<String> strValueList = executeAct.GetRegValueList(item);
							Dictionary<String, int> strResultList = executeAct.GetRegResultList(item);
							for (int i = 0; i < strValueList.Count; i++)
							{
								String strValue = strValueList[i];
								int nResultInner = strResultList[strValue];
								if (nResultInner == 1)
								{
									strDisplay = strDisplay + confFileReader.GetElementValueByTagName("checkresult", "resultok") + " ";
								}
								else if (nResultInner == 2)
								{
									strDisplay = strDisplay + confFileReader.GetElementValueByTagName("checkresult", "resultng") + " ";
									if (strPolicy.Equals("1"))
									{
										// バージョン確認方式がCVEの場合、V2方式は全部OKですか、一つでもNGのみの場合は最終結果NGとする場合
										nResult = 2;
									}
								}
								else
								{
									continue;
								}
								if (isVersionNumberDisplay)
								{
									strDisplay = strDisplay + strValue + " ";
								}
								String strDescription = executeAct.GetSelectItemCheckGlobalVersion(item);
								if (strDescription != null)
								{
									strDisplay += strDescription;
								}
								if (i+1 != strValueList.Count) 
								{
									strDisplay += " ";
								}
							}
						}
						
						foreach(String itemInner in executeAct.GetListProductSameCheck())
						{
							String strValue = executeAct.GetProductSameCheck(itemInner);
							if (item.Equals(strValue))
							{
								if (nItemResult != 3)
								{
									strDisplay += " ";
								}
								
								if (!executeAct.GetV2ModeProduct(itemInner))
								{
									if (executeAct.GetSelectItemSameCheckResult(itemInner))
									{
										strDisplay = strDisplay + confFileReader.GetElementValueByTagName("checkresult", "resultok") + " ";
									}
									else
									{
										strDisplay = strDisplay + confFileReader.GetElementValueByTagName("checkresult", "resultng") + " ";
									}
									if (isVersionNumberDisplay)
									{
										strDisplay = strDisplay + executeAct.GetSelectItemSameCheckValue(itemInner) + " ";
									}
									String strDescription = executeAct.GetSelectItemSameCheckGlobalVersion(itemInner);
									strDisplay += strDescription;
								}
								else
								{
									List<String> strValueList = executeAct.GetSameRegValueList(itemInner);
									Dictionary<String, int> strResultList = executeAct.GetSameRegResultList(itemInner);
									for (int i = 0; i < strValueList.Count; i++)
									{
										String strRegValue = strValueList[i];
										int nResultInner = strResultList[strRegValue];
										if (nResultInner == 1)
										{
											strDisplay = strDisplay + confFileReader.GetElementValueByTagName("checkresult", "resultok") + " ";
										}
										else if (nResultInner == 2)
										{
											strDisplay = strDisplay + confFileReader.GetElementValueByTagName("checkresult", "resultng") + " ";
											if (strPolicy.Equals("1"))
											{
												// バージョン確認方式がCVEの場合、V2方式は全部OKですか、一つでもNGのみの場合は最終結果NGとする場合
												nResult = 2;
											}
										}
										else
										{
											continue;
										}
										if (isVersionNumberDisplay)
										{
											strDisplay = strDisplay + strRegValue + " ";
										}
										String strDescription = executeAct.GetSelectItemSameCheckGlobalVersion(itemInner);
										strDisplay += strDescription;
										if (i + 1 != strValueList.Count)
										{
											strDisplay += " ";
										}
									}
								}
							}
						}
						
						mapItemVercheckCsvDescription[item] = strDisplay;
				    }
				    
				    mapSelectItemCheckResult[item] = nResult;
				}
			}
			catch (VelriVanException ex)
			{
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
				String errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC010033");
				throw new VelriVanException("VC010033", errmsg, (int)ExitCodeValue.EXIT_CODE_FILE);
			}
		}

		private void ErrorLog(String exitCode,String message)
		{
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
