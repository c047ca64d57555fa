/*
 * Runs the GUI version checker. start holds a named mutex so that only one instance goes on, then
 * calls InitializeChecker, ShowNotification, LoadXccdf and StartChecker in turn. Errors from these
 * steps reach start as VelriVanException, since other exceptions are wrapped into fixed codes, and
 * start shows the code and message in a dialog and sets the process exit code. StartChecker copies
 * the product list and per-product maps into the form and then blocks until the form closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Threading;
using System.Resources;
using System.Windows.Forms;

using Jp.Velrivan.Checker.Common.Util;

namespace Jp.Velrivan.Checker.VersionChecker
{
    public class GUICheckerMain : CheckerProgram
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Both calls must come before any window is created; SetCompatibleTextRenderingDefault
            // throws InvalidOperationException once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // start handles its own errors, so this catch only covers anything that escapes it;
            // the process exits with no message and keeps whatever exit code was already set.
            try
            {
                GUICheckerMain main = new GUICheckerMain();
                main.start(args);
            }
            catch (Exception)
            {
            }
        }

        public void start(string[] args)
        {
            Mutex mutex = null;

            strUiOption = "gui";

            try
            {
                // A named mutex is shared across processes, so every running copy with the same
                // ProductName contends for it; initiallyOwned is false, so ownership comes only
                // from WaitOne.
                mutex = new Mutex(false, Application.ProductName);
                // A timeout of zero tests without waiting: false means another process owns the
                // mutex.
                if (!mutex.WaitOne(0, false))
                {
                    MessageBox.Show("閉じてから起動してください。", "メッセージ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.ExitCode = (int)ExitCodeValue.EXIT_CODE_EXCEPTION;
                    // The finally block still runs on this return.
                    return;
                }

                // An exception from any step skips the remaining steps and goes to the error
                // dialog below.
                this.InitializeChecker(args);

                this.ShowNotification();

                this.LoadXccdf();

                this.StartChecker();
            }
            catch (Exception ex)
            {
                string errCode;
                string errMsg;
                if (ex is VelriVanException)
                {
                    errCode = ((VelriVanException)ex).MessageId;
                    errMsg = ((VelriVanException)ex).Message;
                }
                else
                {
                    // Exceptions that are not VelriVanException are reported under one generic code
                    // and message.
                    errCode = "XX000000";
                    errMsg= "システムエラーが発生しました。";
                }
                System.Windows.Forms.MessageBox.Show("エラーコード： " + errCode + Environment.NewLine+ "エラーメッセージ： " + errMsg, "メッセージ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.ExitCode = (int)ExitCodeValue.EXIT_CODE_EXCEPTION;

            }
            finally
            {
                if (mutex != null)
                {
                    try
                    {
                        // ReleaseMutex throws ApplicationException when this thread does not own
                        // the mutex, as on the second-instance path above, so that failure is
                        // ignored.
                        mutex.ReleaseMutex();
                    }
                    catch
                    {
                        // 何もしない
                    }
                }
            }
        }

        /// <summary>
        /// VCチェッカー情報取得APIよりVC公開情報を取得し、通知エリアを表示する。
        /// </summary>
        public void ShowNotification()
        {
            // VC公開情報表示機能の有効可否を取得する。
            bool notificationEnabled = bool.TryParse(this.confFileReader.GetElementValueByTagName("notification", "enabled"), out bool parsedNotificationEnabled) ? parsedNotificationEnabled : true;

            // The flag read above falls back to true when the value is missing or not a boolean
            // literal. For example, "False" disables the notice, but "off" leaves it enabled.
            if (notificationEnabled)
            {
                string strNotification = null;
                try
                {
                    // MyJVNサーバ側のドメインを取得
                    string domain = this.confFileReader.GetElementValueByTagName("common", "domain");
                    string path = this.confFileReader.GetElementValueByTagName("common", "path");
                    // The two values are joined with no separator added, so any slash between them
                    // must already be part of one of the values.
                    string url = domain + path;

                    // VCチェッカー情報取得API実行
                    System.Text.StringBuilder xmlString = this.objGetResponse.GetResponseVersion(url);

                    // 通知設定情報を取得する。
                    strNotification = VersionInfoXMLReader.GetNotification(xmlString.ToString(), FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
                }
                catch (Exception e)
                {
                    // VelriVan errors pass through unchanged. Any other failure, such as a network or
                    // parse error, becomes VC050002.
                    if (e is VelriVanException)
                    {
                        throw e;
                    }
                    else
                    {
                        throw new VelriVanException("VC050002", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC050002"), 2);
                    }
                }

                // A null or empty notice shows nothing and startup continues.
                if (!string.IsNullOrEmpty(strNotification))
                {
                    NoticeDialog noticeDialog = new NoticeDialog(strNotification);
                    // ShowDialog is modal, so LoadXccdf does not run until the user closes the
                    // notice.
                    noticeDialog.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Opens the checker window and blocks in Application.Run until it closes. Non-VelriVan
        /// failures are reported as VC040014 with 99.
        /// </summary>
        public void StartChecker()
        {
            try
            {
                List<string> alertItemList = new List<string>();
                // With no products the form still opens, and shows an alert formatted as the
                // VC030015 message followed by "(VC030015)".
                if (listProduct.Count == 0)
                {
                    alertItemList.Add(string.Format("{0}({1})", xmlReaderErr.GetElementValueByTagName("errmsg", "VC030015"), "VC030015"));
                }

                VersionCheckerForm checkerForm = new VersionCheckerForm(confFileReader);
                checkerForm.SetHostName(strHostName);
                checkerForm.SetCommandLine(strCommandLine);
                checkerForm.SetBenchmarkID(strBenchmarkIDOption);
                checkerForm.SetCpe(strCpeOption);
                checkerForm.SetChkOption(strChkOption);
                checkerForm.SetAutoaction(strAutoaction);
                checkerForm.SetGuidMessage(strGuideareaMessage);
                checkerForm.SetToolAlertMessage(alertItemList);
                checkerForm.SetProductList(listProduct);
                foreach (string item in listProduct)
                {
                    // Each map must hold a key for every product. A missing key throws
                    // KeyNotFoundException, which the handler below reports as VC040014.
                    checkerForm.SetProductCheckcontentrefUrl(item, mapProductCheckcontentrefUrl[item]);
                    checkerForm.SetProductCheckcontentrefName(item, mapProductCheckcontentrefName[item]);
                    checkerForm.SetProductRecommendValue(item, mapProductRecommendValue[item]);
                    checkerForm.SetProductOperator(item, mapProductOperator[item]);
                    checkerForm.SetProductCompType(item, mapProductCompType[item]);
                    checkerForm.SetProductVersionPolicy(item, mapVersionPolicy[item]);
                    checkerForm.SetProductVersionDetail(item, mapVersionDetail[item]);
                    checkerForm.SetProductRuleTitle(item, mapProductRuleTitle[item]);
                    checkerForm.SetProductRuleId(item, mapProductRuleId[item]);
                    checkerForm.SetProductValueId(item, mapProductValueId[item]);
                }
                // Application.Run runs the message loop and returns only when checkerForm closes.
                Application.Run(checkerForm);
            }
            catch (VelriVanException ex)
            {
                // VelriVan errors are rethrown here so that the general handler below does not
                // replace their code with VC040014.
                throw ex;
            }
            catch (Exception)
            {
                string strMessageMemoryErr = this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040014");
                throw new VelriVanException("VC040014", strMessageMemoryErr, (int)ExitCodeValue.EXIT_CODE_EXCEPTION);
            }
        }
    }
}
