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
    /// <summary>
    /// Builds the result file for one check run. Every name in the product list needs an entry in
    /// the value-id, recommended-value, rule-id, check-result and description maps before
    /// CreateResultFile runs, because the maps are read with the indexer and a missing key throws.
    /// </summary>
    public class OutputResultFile
    {
        /// <summary>
        /// Holds the caller's list itself rather than a copy, so later changes by the caller show
        /// up in the output. The list order sets the order of products in the file.
        /// </summary>
        private List<string> listProduct = new List<string>();

        private Dictionary<string, string> mapProductRecommendValue = new Dictionary<string, string>();

        private Dictionary<string, string> mapProductRuleId = new Dictionary<string, string>();

        private Dictionary<string, string> mapProductValueId = new Dictionary<string, string>();

        private Dictionary<string, string> mapItemProductcheckDescription = new Dictionary<string, string>();

        /// <summary>
        /// Check result codes: 1 is pass, 2 is fail and 3 is unknown. Any other value gives an
        /// empty result in XML and an empty cell in CSV.
        /// </summary>
        private Dictionary<string, int> mapSelectItemCheckResult = new Dictionary<string, int>();

        private string strHostName;
        private string strCommandLine;
        private string strBenchmarkIDOption;
        private string strCpeOption;
        private string strFileOption;
        private string strFiletypeOption;
        private string strDetailinfoOption;

        public void SetHostName(string strHost)
        {
            this.strHostName = strHost;
        }

        public void SetCommandLine(string strValue)
        {
            this.strCommandLine = strValue;
        }

        public void SetFile(string strFile)
        {
            this.strFileOption = strFile;
        }

        public void SetFileType(string strType)
        {
            this.strFiletypeOption = strType;
        }

        public void SetProductDetail(string strDetail)
        {
            this.strDetailinfoOption = strDetail;
        }

        public void SetBenchmarkID(string strMode)
        {
            this.strBenchmarkIDOption = strMode;
        }
        public void SetCpe(string strMode)
        {
            this.strCpeOption = strMode;
        }

        /// <summary>
        /// Stores the reference only. Products missing from this list are never written, even if
        /// the maps hold entries for them.
        /// </summary>
        public void SetProductList(List<string> listItem)
        {
            this.listProduct = listItem;
        }

        /// <summary>
        /// Setting the same product twice keeps the last value. The other per-product setters below
        /// behave the same way.
        /// </summary>
        public void SetProductRecommendValue(string strItem, string strValue)
        {
            this.mapProductRecommendValue[strItem] = strValue;
        }

        public void SetProductCheckDescription(string strItem, string strValue)
        {
            this.mapItemProductcheckDescription[strItem] = strValue;
        }

        public void SetProductRuleId(string strItem, string strValue)
        {
            this.mapProductRuleId[strItem] = strValue;
        }

        public void SetProductValueId(string strItem, string strValue)
        {
            this.mapProductValueId[strItem] = strValue;
        }

        public void SetItemCheckResult(string strItem, int nValue)
        {
            this.mapSelectItemCheckResult[strItem] = nValue;
        }

        /// <summary>
        /// Writes an XML checklist report when the file type is "xml", in any letter case. Any
        /// other file type writes Shift_JIS CSV. The file type and detail options must both be set,
        /// because Equals is called on them. Any failure, including a missing map key, is rethrown
        /// as VC010033 with the text from CONF\errMsg.xml.
        /// </summary>
        public void CreateResultFile()
        {
            try
            {
                if (strFiletypeOption.Equals("xml", StringComparison.OrdinalIgnoreCase))
                {
                    // Both timestamps come from one DateTime.Now reading, so device_ID and
                    // TestResult always show the same instant.
                    DateTime currDatetime = DateTime.Now;
                    // end-time has no offset, while the device timestamp adds the local offset
                    // through zzz, for example +09:00.
                    string nonTZTimestamp = currDatetime.ToString("yyyy-MM-dd\\THH:mm:ss");
                    string TZTimestamp = currDatetime.ToString("yyyy-MM-dd\\THH:mm:sszzz");

                    StringBuilder xmlString = new StringBuilder();
                    xmlString.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("<AssessmentReport ");
                        xmlString.Append("xmlns=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41\" ");
                        xmlString.Append("xmlns:assessment_report=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41\" ");
                        xmlString.Append("xmlns:assessment=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment/0.41\" ");
                        xmlString.Append("xmlns:device=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/device/0.41\" ");
                        xmlString.Append("xmlns:geoloc=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/geolocation/0.41\" ");
                        xmlString.Append("xmlns:cndc=\"http://metadata.dod.mil/mdr/ns/netops/net_defense/cnd-core/0.41\" ");
                        xmlString.Append("xmlns:cdf=\"http://checklists.nist.gov/xccdf/1.1\" ");
                        xmlString.Append("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" ");
                        xmlString.Append("xsi:schemaLocation=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41 ");
                        xmlString.Append("assessment_report.xsd ");
                        xmlString.Append("http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment/0.41 ");
                        xmlString.Append("assessment.xsd ");
                        xmlString.Append("http://metadata.dod.mil/mdr/ns/netops/shared_data/device/0.41 ");
                        xmlString.Append("device_record.xsd ");
                        xmlString.Append("http://metadata.dod.mil/mdr/ns/netops/shared_data/geolocation/0.41 ");
                        xmlString.Append("geolocation.xsd ");
                        xmlString.Append("http://metadata.dod.mil/mdr/ns/netops/net_defense/cnd-core/0.41 ");
                        xmlString.Append("cnd-core.xsd ");
                        xmlString.Append("http://checklists.nist.gov/xccdf/1.1 ");
                        xmlString.Append("xccdf-1.1.4.xsd\"");
                        xmlString.Append(">");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("<reportObject>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<device>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<device:device_ID timestamp=\"");
                    xmlString.Append(TZTimestamp);
                    xmlString.Append("\" version=\"v3\">");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<cndc:resource>");
                    xmlString.Append("https://jvndb.jvn.jp/apis/velrivan/" );
                    xmlString.Append("</cndc:resource>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<cndc:record_identifier>");
                    xmlString.Append(strHostName);
                    xmlString.Append("</cndc:record_identifier>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("</device:device_ID>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<device:scap_results>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<assessment:xccdf_results>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<assessment:TestResult end-time=\"");
                    xmlString.Append(nonTZTimestamp);
                    xmlString.Append("\" id=\"");
                    xmlString.Append(strBenchmarkIDOption);
                    xmlString.Append("\">");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<cdf:title>");
                    xmlString.Append("VelriVan Checklist Results");
                    xmlString.Append("</cdf:title>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<cdf:organization>");
                    xmlString.Append("Example Organization");
                    xmlString.Append("</cdf:organization>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<cdf:target />");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<cdf:target-facts>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<cdf:fact name=\"cpe\" type=\"string\">");
                    // The cpe fact element is always written and is left empty when no CPE was
                    // given.
                    if (strCpeOption != null)
                    {
                        xmlString.Append(strCpeOption);
                    }
                    xmlString.Append("</cdf:fact>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("</cdf:target-facts>");
                    xmlString.Append(Environment.NewLine);

                    // Set-values are written in their own pass before any rule-result, because the
                    // XCCDF TestResult sequence puts all set-value elements ahead of the
                    // rule-result elements.
                    foreach (string setValueKey in listProduct)
                    {
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("<cdf:set-value idref=\"");
                        xmlString.Append(mapProductValueId[setValueKey]);
                        xmlString.Append("\">");
                        xmlString.Append(mapProductRecommendValue[setValueKey]);
                        xmlString.Append("</cdf:set-value>");
                        xmlString.Append(Environment.NewLine);
                    }

                    // The second pass writes one rule-result per product, in the same list order
                    // as the set-values.
                    foreach (string setResultKey in listProduct)
                    {
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("<cdf:rule-result idref=\"");
                        xmlString.Append(mapProductRuleId[setResultKey]);
                        xmlString.Append("\">");
                        xmlString.Append(Environment.NewLine);
                        int chkResult = mapSelectItemCheckResult[setResultKey];
                        string status = string.Empty;
                        // An unmapped code leaves the result element empty and does not skip the
                        // product.
                        if (chkResult == 1)
                        {
                            status = "pass";
                        }
                        else if (chkResult == 2)
                        {
                            status = "fail";
                        }
                        else if (chkResult == 3)
                        {
                            status = "unknown";
                        }

                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("<cdf:result>");
                        xmlString.Append(status);
                        xmlString.Append("</cdf:result>");
                        xmlString.Append(Environment.NewLine);

                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("<cdf:ident ");
                        xmlString.Append("system=\"https://jvndb.jvn.jp/apis/velrivan/" );
                        xmlString.Append("\">");
                        xmlString.Append(setResultKey);
                        xmlString.Append("</cdf:ident>");
                        xmlString.Append(Environment.NewLine);

                        // The map must hold the key even when detail output is off, since the
                        // lookup runs first. The stored value may be null.
                        string message = mapItemProductcheckDescription[setResultKey];
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        // The message element is always written. Its text appears only when detail
                        // output is "yes" and a message exists.
                        xmlString.Append("<cdf:message severity=\"info\">");
                        if (message != null && strDetailinfoOption.Equals("yes", StringComparison.OrdinalIgnoreCase))
                        {
                            xmlString.Append(message);
                        }
                        xmlString.Append("</cdf:message>");
                        xmlString.Append(Environment.NewLine);
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("  ");
                        xmlString.Append("</cdf:rule-result>");
                        xmlString.Append(Environment.NewLine);
                    }

                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("<cdf:score>");
                    // The score is always written as a fixed 0.
                    xmlString.Append("0");
                    xmlString.Append("</cdf:score>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("</assessment:TestResult>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("</assessment:xccdf_results>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("</device:scap_results>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("  ");
                    xmlString.Append("</device>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("  ");
                    xmlString.Append("</reportObject>");
                    xmlString.Append(Environment.NewLine);
                    xmlString.Append("</AssessmentReport>");
                    xmlString.Append(Environment.NewLine);
                    // Passing false overwrites any file that already exists at the path.
                    using (StreamWriter outputVcResult = new StreamWriter(strFileOption, false, Encoding.GetEncoding("utf-8")))
                    {
                        outputVcResult.Write(xmlString.ToString());
                    }
                    // Returns here so the CSV branch runs only for non-XML types.
                    return;
                }

                // The CSV has one header row and one value row. Each product takes two columns,
                // the result and then the detail, and the detail column is kept empty when details
                // are off, so the layout never changes. For example, two products give a host
                // column, four product columns and a parameter column, seven in all.
                StringBuilder header = new StringBuilder();
                header.Append("ホスト名");
                header.Append(",");
                StringBuilder body = new StringBuilder();
                body.Append(strHostName);
                body.Append(",");
                foreach (string key in listProduct)
                {
                    header.Append(key);
                    header.Append(",");
                    int chkResult = mapSelectItemCheckResult[key];
                    string status = string.Empty;
                    if (chkResult == 1)
                    {
                        // These marks stand for pass, fail and unknown. Other codes leave the cell
                        // empty.
                        status = "○";
                    }
                    else if (chkResult == 2)
                    {
                        status = "×";
                    }
                    else if (chkResult == 3)
                    {
                        status = "－";
                    }
                    body.Append(status);
                    body.Append(",");
                    if (strDetailinfoOption.Equals("yes", StringComparison.OrdinalIgnoreCase))
                    {
                        header.Append(key);
                        header.Append("付加情報");
                        header.Append(",");

                        string message = mapItemProductcheckDescription[key];
                        if (message != null)
                        {
                            body.Append(message);
                        }
                        body.Append(",");
                    }
                    else
                    {
                        // Pads the detail column in both rows so header and values stay aligned.
                        header.Append(",");
                        body.Append(",");
                    }
                }
                // The last column holds the command line. No trailing comma or final newline is
                // written after it.
                header.Append("パラメタ");
                body.Append(strCommandLine);

                // Uses Shift_JIS for the CSV, while the XML branch uses UTF-8.
                using (StreamWriter outputCSVFile = new StreamWriter(strFileOption, false, Encoding.GetEncoding("Shift_JIS")))
                {
                    outputCSVFile.Write(header.ToString());
                    outputCSVFile.Write(Environment.NewLine);
                    outputCSVFile.Write(body.ToString());
                }
            }
            catch (Exception)
            {
                ErrConfXMLReader xmlErrReader = new ErrConfXMLReader("CONF\\errMsg.xml");
                string strMessageErr = xmlErrReader.GetElementValueByTagName("errmsg", "VC010033");
                throw new VelriVanException("VC010033", strMessageErr);
            }
        }
    }

    /// <summary>
    /// GUI entry point. It runs initialisation, the optional notice, checklist loading and then the
    /// checker window.
    /// </summary>
    public class GUICheckerMain : CheckerProgram
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Exceptions that reach here are dropped silently. start has already reported its own
            // errors in a message box and set the exit code.
            try
            {
                GUICheckerMain main = new GUICheckerMain();
                main.start(args);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs the whole GUI session under a named mutex so that only one instance runs at a time.
        /// Any error is shown as a code and a message, and the exit code becomes 99.
        /// </summary>
        public void start(string[] args)
        {
            Mutex mutex = null;

            strUiOption = "gui";

            try
            {
                // The mutex is named after Application.ProductName, so every copy of the same
                // product shares one lock.
                mutex = new Mutex(false, Application.ProductName);
                // A timeout of 0 checks once without waiting, so a second instance ends at once
                // instead of blocking.
                if (!mutex.WaitOne(0, false))
                {
                    MessageBox.Show("閉じてから起動してください。", "メッセージ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.ExitCode = 99;
                    return;
                }

                // Initialisation runs first because the notice step reads settings through
                // confFileReader.
                this.InitializeChecker(args);

                this.ShowNotification();

                // StartChecker reads listProduct and the per-product maps, so the checklist has to
                // load before it runs.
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
                Environment.ExitCode = 99;

            }
            finally
            {
                if (mutex != null)
                {
                    try
                    {
                        // When WaitOne failed, this thread does not own the mutex and ReleaseMutex
                        // throws. The empty catch covers that case as well as the normal release.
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
            bool? notificationEnabled = bool.TryParse(this.confFileReader.GetElementValueByTagName("notification", "enabled"), out bool parsedNotificationEnabled) ? parsedNotificationEnabled : true;

            // A setting that is missing or cannot be parsed counts as enabled, so the notice is on
            // by default.
            if (notificationEnabled == true)
            {
                string Notification = null;
                try
                {
                    // MyJVNサーバ側のドメインを取得
                    string domain = this.confFileReader.GetElementValueByTagName("common", "domain");
                    string path = this.confFileReader.GetElementValueByTagName("common", "path");
                    // The API address is simply the domain followed by the path, with no separator
                    // added between them.
                    string url = domain + path;

                    // VCチェッカー情報取得API実行
                    System.Text.StringBuilder xmlString = this.objGetResponse.GetResponseVersion(url);

                    // 通知設定情報を取得する。
                    Notification = VersionInfoXMLReader.GetNotification(xmlString.ToString(), FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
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

                // A null or empty notice means there is nothing to show, and no dialog opens.
                if (!string.IsNullOrEmpty(Notification))
                {
                    NoticeDialog noticeList = new NoticeDialog(Notification);
                    // The dialog is modal, so the checker window opens only after the notice is
                    // closed. The dialog result is not used.
                    DialogResult diagResult    = noticeList.ShowDialog();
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
                // An empty product list does not stop the run. The window still opens and shows
                // the VC030015 text in the form "message(VC030015)".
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
                // Each listed product needs an entry in every map below, or the indexer throws and
                // the error becomes VC040014.
                foreach (string item in listProduct)
                {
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
                // Runs the message loop on this STA thread and returns only after the checker form
                // is closed.
                Application.Run(checkerForm);
            }
            catch (VelriVanException ex)
            {
                throw ex;
            }
            catch (Exception)
            {
                string strMessageMemoryErr = this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040014");
                throw new VelriVanException("VC040014", strMessageMemoryErr, 99);
            }
        }
    }
}
