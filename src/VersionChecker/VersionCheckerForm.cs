/*
 * Checker window that the caller fills through the Set methods before showing it: run options, a
 * product list, and per-product values in maps keyed by product name. On load it sizes and labels
 * itself from sysconfig.xml and adds one grid row per product; with autoaction "on" the check
 * starts as soon as the window is shown. Check hands the ticked products and their values to a new
 * ExecuteAction, writes result texts into the grid, and keeps that action and product list.
 * Details and Save read only from that kept pair, and errors raised while checking or saving
 * appear as a message box with an error code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Jp.Velrivan.Checker.Common.Util;

namespace Jp.Velrivan.Checker.VersionChecker
{
    /// <summary>
    /// チェッカー画面。製品を選んでチェックし、結果と詳細を表示して、結果ファイルに保存する。
    /// </summary>
    public partial class VersionCheckerForm : Form
    {
        /// <summary>
        /// Supplied by the constructor; every label, window size and result text is read through it
        /// by Label.
        /// </summary>
        private SysConfXMLReader confFileReader;

        private string strHostName;
        private string strCommandLine;
        private string strBenchmarkIDOption;
        private string strCpeOption;
        private string strChkOption;
        private string strAutoaction;
        private string strGuidMessage;
        /// <summary>
        /// Starts empty, so the guide loop in Load does nothing if SetToolAlertMessage is never
        /// called; a null passed to that setter would make Load throw.
        /// </summary>
        private List<string> listToolAlertMessage = new List<string>();

        // XCCDF情報の格納領域（キー：製品名）
        private List<string> listProduct = new List<string>();
        /// <summary>
        /// A ticked product needs entries in these first five maps and in mapVersionDetail before
        /// Check. It needs mapProductRuleTitle before Details, and mapProductRuleId and
        /// mapProductValueId before Save. Every lookup uses the indexer, which throws
        /// KeyNotFoundException for a missing name.
        /// </summary>
        private Dictionary<string, string> mapProductCheckcontentrefUrl = new Dictionary<string, string>();
        private Dictionary<string, string> mapProductCheckcontentrefName = new Dictionary<string, string>();
        private Dictionary<string, string> mapProductRecommendValue = new Dictionary<string, string>();
        private Dictionary<string, string> mapProductOperator = new Dictionary<string, string>();
        private Dictionary<string, string> mapProductCompType = new Dictionary<string, string>();
        private Dictionary<string, string> mapVersionPolicy = new Dictionary<string, string>();
        private Dictionary<string, string> mapVersionDetail = new Dictionary<string, string>();
        private Dictionary<string, string> mapProductRuleTitle = new Dictionary<string, string>();
        private Dictionary<string, string> mapProductRuleId = new Dictionary<string, string>();
        private Dictionary<string, string> mapProductValueId = new Dictionary<string, string>();

        // 最後のチェックとそのチェック対象製品
        private ExecuteAction executeAct = null;
        /// <summary>
        /// Set together with executeAct, and only after a check finishes without an exception, so
        /// Details and Save always read results of the same run.
        /// </summary>
        private List<string> listCheckedProduct = new List<string>();

        public VersionCheckerForm(SysConfXMLReader fileReader)
        {
            InitializeComponent();

            this.confFileReader = fileReader;
        }

        /// <summary>
        /// These only store values; Load reads the product list, check option, guide and alerts
        /// once, and Shown reads autoaction, so they must be set before the form is shown.
        /// </summary>
        public void SetHostName(string strValue) { this.strHostName = strValue; }
        public void SetCommandLine(string strValue) { this.strCommandLine = strValue; }
        public void SetBenchmarkID(string strValue) { this.strBenchmarkIDOption = strValue; }
        public void SetCpe(string strValue) { this.strCpeOption = strValue; }
        public void SetChkOption(string strValue) { this.strChkOption = strValue; }
        public void SetAutoaction(string strValue) { this.strAutoaction = strValue; }
        public void SetGuidMessage(string strValue) { this.strGuidMessage = strValue; }
        public void SetToolAlertMessage(List<string> listValue) { this.listToolAlertMessage = listValue; }
        public void SetProductList(List<string> listItem) { this.listProduct = listItem; }

        /// <summary>
        /// Each call adds or overwrites the entry for one product name; calling twice for the same
        /// name keeps the last value.
        /// </summary>
        public void SetProductCheckcontentrefUrl(string strItem, string strValue) { mapProductCheckcontentrefUrl[strItem] = strValue; }
        public void SetProductCheckcontentrefName(string strItem, string strValue) { mapProductCheckcontentrefName[strItem] = strValue; }
        public void SetProductRecommendValue(string strItem, string strValue) { mapProductRecommendValue[strItem] = strValue; }
        public void SetProductOperator(string strItem, string strValue) { mapProductOperator[strItem] = strValue; }
        public void SetProductCompType(string strItem, string strValue) { mapProductCompType[strItem] = strValue; }
        public void SetProductVersionPolicy(string strItem, string strValue) { mapVersionPolicy[strItem] = strValue; }
        public void SetProductVersionDetail(string strItem, string strValue) { mapVersionDetail[strItem] = strValue; }
        public void SetProductRuleTitle(string strItem, string strValue) { mapProductRuleTitle[strItem] = strValue; }
        public void SetProductRuleId(string strItem, string strValue) { mapProductRuleId[strItem] = strValue; }
        public void SetProductValueId(string strItem, string strValue) { mapProductValueId[strItem] = strValue; }

        /// <summary>
        /// 表示文言・画面サイズは sysconfig.xml から読み込み、製品一覧を表示する。
        /// </summary>
        private void VersionCheckerForm_Load(object sender, EventArgs e)
        {
            this.Text = Label("labels", "titleVc");
            // int.Parse throws FormatException when screenSizeW or screenSizeH is not a whole
            // number, and nothing in Load catches it.
            this.Size = new Size(int.Parse(Label("layout", "screenSizeW")), int.Parse(Label("layout", "screenSizeH")));
            buttonCheck.Text = Label("labels", "button1");
            buttonDetails.Text = Label("labels", "detailsbutton");
            buttonSave.Text = Label("labels", "savebutton");
            columnProduct.HeaderText = Label("labels", "versihinmeihead");
            columnResult.HeaderText = Label("labels", "verresulthead");
            columnDetail.HeaderText = Label("labels", "verdetailshead");

            // ガイドエリア：起動引数のメッセージ（なければ既定のメッセージ）とツールの警告
            StringBuilder guide = new StringBuilder(string.IsNullOrEmpty(strGuidMessage) ? Label("labels", "messageVc") : strGuidMessage);
            // Each alert goes on its own line under the message: message M with alerts A and B
            // gives M, newline, A, newline, B.
            foreach (string alert in listToolAlertMessage)
            {
                guide.Append(Environment.NewLine);
                guide.Append(alert);
            }
            textBoxGuide.Text = guide.ToString();

            foreach (string item in listProduct)
            {
                // The tick is true for any chkOption other than exactly "unchk", including null;
                // result and detail cells start empty.
                dataGridViewProduct.Rows.Add(!"unchk".Equals(strChkOption), item, "", "");
            }
        }

        private void VersionCheckerForm_Shown(object sender, EventArgs e)
        {
            // Only the exact string "on" starts the check, and Shown fires after the window is
            // first displayed, so the grid is visible while the check runs.
            if ("on".Equals(strAutoaction))
            {
                buttonCheck.PerformClick();
            }
        }

        /// <summary>
        /// 選択された製品をチェックし、結果と付加情報を表示する。
        /// </summary>
        private void buttonCheck_Click(object sender, EventArgs e)
        {
            // Commits a checkbox the user is still editing, so that change is counted by the loop
            // below.
            dataGridViewProduct.EndEdit();
            List<string> listItem = new List<string>();
            foreach (DataGridViewRow row in dataGridViewProduct.Rows)
            {
                // The cast relies on every tick cell holding a bool, which Load provides by adding
                // true or false to each row.
                if ((bool)row.Cells[columnCheck.Index].Value)
                {
                    listItem.Add((string)row.Cells[columnProduct.Index].Value);
                }
            }

            try
            {
                // All later steps sit in the try, so any exception ends in ShowError, and finally
                // restores the cursor on both paths.
                this.Cursor = Cursors.WaitCursor;
                ExecuteAction action = new ExecuteAction();
                action.SetSysConfXMLReader(confFileReader);
                action.SetProductList(listItem);
                foreach (string item in listItem)
                {
                    // A ticked product without an entry in one of these maps throws
                    // KeyNotFoundException, which is caught and shown as an error.
                    action.SetProductCheckcontentrefUrl(item, mapProductCheckcontentrefUrl[item]);
                    action.SetProductCheckcontentrefName(item, mapProductCheckcontentrefName[item]);
                    action.SetProductRecommendValue(item, mapProductRecommendValue[item]);
                    action.SetProductCompType(item, mapProductCompType[item]);
                    action.SetProductOperator(item, mapProductOperator[item]);
                    action.SetProductVersionPolicy(item, mapVersionPolicy[item]);
                }
                // Runs the check for the products set above; results are then read per product
                // from this same action.
                action.CheckStart();

                foreach (DataGridViewRow row in dataGridViewProduct.Rows)
                {
                    string item = (string)row.Cells[columnProduct.Index].Value;
                    string strCsvDescription = null;
                    // Unticked rows get an empty result and keep strCsvDescription null for the
                    // detail cell. Ticked rows get the text ResultLabel picks for the returned
                    // code, plus the description given back through out.
                    row.Cells[columnResult.Index].Value = listItem.Contains(item) ? ResultLabel(action.GetProductCheckResult(item, mapVersionDetail[item], out strCsvDescription)) : "";
                    row.Cells[columnDetail.Index].Value = strCsvDescription;
                }
                this.executeAct = action;
                this.listCheckedProduct = listItem;
                // Details from the previous run no longer match, so they are cleared; Save stays
                // disabled until the first check succeeds.
                richTextBoxDetails.Clear();
                buttonSave.Enabled = true;
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 選択行の製品について、チェック結果の詳細を表示する。
        /// </summary>
        private void buttonDetails_Click(object sender, EventArgs e)
        {
            // Does nothing before a successful check or when no row is current.
            if (executeAct == null || dataGridViewProduct.CurrentRow == null)
            {
                return;
            }
            string item = (string)dataGridViewProduct.CurrentRow.Cells[columnProduct.Index].Value;
            // A product not ticked in the last check has no results in executeAct, so it is
            // skipped.
            if (!listCheckedProduct.Contains(item))
            {
                return;
            }

            // Keys are counting numbers stored as strings. Keys 1 to 6 hold the rule title, the
            // grid's result text and four header labels, and each AddFinding call appends the next
            // three keys.
            Dictionary<string, string> mapData = new Dictionary<string, string>();
            mapData["1"] = mapProductRuleTitle[item];
            mapData["2"] = (string)dataGridViewProduct.CurrentRow.Cells[columnResult.Index].Value;
            mapData["3"] = Label("labels", "verdetailslavel2");
            mapData["4"] = Label("labels", "verdetailslavel3");
            mapData["5"] = Label("labels", "verdetailslavel4");
            mapData["6"] = Label("labels", "verdetailslavel5");

            // 検出結果：製品自身（インストールされている場合）と関連製品
            if (executeAct.GetProductInstalled(item) != null)
            {
                AddFindings(mapData, executeAct.GetSelectItemCheckTitle(item), executeAct.GetV2ModeProduct(item),
                    executeAct.GetSelectItemCheckValue(item), executeAct.GetSelectItemCheckResult(item),
                    executeAct.GetRegValueList(item), executeAct.GetRegResultList(item));
            }
            // Findings of other products whose same-check target is this product are appended
            // after the product's own, in the order GetListProductSameCheck gives them.
            foreach (string itemInner in executeAct.GetListProductSameCheck())
            {
                if (item.Equals(executeAct.GetProductSameCheck(itemInner)))
                {
                    AddFindings(mapData, executeAct.GetSelectItemSameCheckTitle(itemInner), executeAct.GetV2ModeProduct(itemInner),
                        executeAct.GetSelectItemSameCheckValue(itemInner), executeAct.GetSelectItemSameCheckResult(itemInner),
                        executeAct.GetSameRegValueList(itemInner), executeAct.GetSameRegResultList(itemInner));
                }
            }

            CreateDetailsArea detailsArea = new CreateDetailsArea();
            richTextBoxDetails.Text = detailsArea.CreateProductDetails(mapData, Label("labels", "verdetailslavel6") + executeAct.GetSelectItemCheckUrl(item));
            // Tab stops are in pixels, derived from the width of one digit. With charWidth 7 and
            // GetTabStop1 returning 20, the first stop is (20 + 2) * 7 = 154. With GetTabStop2
            // returning 10, the second is (20 + 10 + 4) * 7 = 238.
            int charWidth = TextRenderer.MeasureText("0", richTextBoxDetails.Font).Width;
            // SelectionTabs applies only to selected text, so all text is selected first and the
            // caret is then put back at the start.
            richTextBoxDetails.SelectAll();
            richTextBoxDetails.SelectionTabs = new int[] {
                (detailsArea.GetTabStop1() + 2) * charWidth,
                (detailsArea.GetTabStop1() + detailsArea.GetTabStop2() + 4) * charWidth };
            richTextBoxDetails.Select(0, 0);
        }

        /// <summary>
        /// 検出結果を1行（タイトル、検出バージョン、判定）ずつ詳細データに加える。V2モードでは検出バージョンごとに1行とする。
        /// </summary>
        private void AddFindings(Dictionary<string, string> mapData, string strTitle, bool bV2Mode, string strValue, bool bResult,
            List<string> listRegValue, Dictionary<string, int> mapRegResult)
        {
            // Outside V2 mode the product gives exactly one finding, built from its single value
            // and result.
            if (!bV2Mode)
            {
                AddFinding(mapData, strTitle, strValue, bResult);
                return;
            }
            // In V2 mode only versions whose code is 1 or 2 give a row, with 1 counted as a pass.
            // Other codes are left out, and a version missing from mapRegResult throws
            // KeyNotFoundException.
            foreach (string strRegValue in listRegValue)
            {
                int nResult = mapRegResult[strRegValue];
                if (nResult == 1 || nResult == 2)
                {
                    AddFinding(mapData, strTitle, strRegValue, nResult == 1);
                }
            }
        }

        private void AddFinding(Dictionary<string, string> mapData, string strTitle, string strValue, bool bResult)
        {
            // Count is read again for each line, so the three keys follow one another: with keys 1
            // to 6 present, the finding takes 7, 8 and 9.
            mapData[(mapData.Count + 1).ToString()] = strTitle;
            // An empty or null detected value is shown as "-".
            mapData[(mapData.Count + 1).ToString()] = string.IsNullOrEmpty(strValue) ? "-" : strValue;
            mapData[(mapData.Count + 1).ToString()] = Label("checkresult", bResult ? "resultok" : "resultng");
        }

        /// <summary>
        /// 最後のチェック結果を、選んだ種類（CSV・XML）の結果ファイルに付加情報付きで保存する。
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "CSV (*.csv)|*.csv|XML (*.xml)|*.xml";
            // The default name is the host name, an underscore, today's date as eight digits in
            // yyyyMMdd order, and ".csv".
            dialog.FileName = strHostName + "_" + DateTime.Now.ToString("yyyyMMdd") + ".csv";
            // Save only becomes enabled after a successful check, so executeAct and
            // listCheckedProduct are set whenever this is reached.
            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            try
            {
                OutputResultFile output = new OutputResultFile();
                output.SetHostName(strHostName);
                output.SetCommandLine(strCommandLine);
                output.SetBenchmarkID(strBenchmarkIDOption);
                output.SetCpe(strCpeOption);
                output.SetFile(dialog.FileName);
                // FilterIndex counts from 1, so 2 is the XML entry in the filter above, and any
                // other choice writes CSV.
                output.SetFileType(dialog.FilterIndex == 2 ? "xml" : "csv");
                output.SetProductDetail("yes");
                output.SetProductList(listCheckedProduct);

                foreach (string item in listCheckedProduct)
                {
                    string strCsvDescription;
                    // Result and description are asked for again from the kept action rather than
                    // read back from the grid.
                    output.SetItemCheckResult(item, executeAct.GetProductCheckResult(item, mapVersionDetail[item], out strCsvDescription));
                    output.SetProductRecommendValue(item, executeAct.GetSelectItemRecommendValue(item));
                    output.SetProductCheckDescription(item, strCsvDescription);
                    // Both ID lookups use the indexer, so a checked product without a rule ID or
                    // value ID throws, and the error is shown instead of writing the file.
                    output.SetProductRuleId(item, mapProductRuleId[item]);
                    output.SetProductValueId(item, mapProductValueId[item]);
                }

                output.CreateResultFile();
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        /// <summary>
        /// チェック結果（1：最新、2：最新ではない、3：未インストール）の表示文言
        /// </summary>
        private string ResultLabel(int nResult)
        {
            // Any code other than 1 or 2, not just 3, shows the not-installed text.
            return Label("checkresult", nResult == 1 ? "latest" : nResult == 2 ? "notlatest" : "notinstall");
        }

        private string Label(string parentTag, string childTag)
        {
            return confFileReader.GetElementValueByTagName(parentTag, childTag);
        }

        /// <summary>
        /// エラーコードとエラーメッセージを表示する。想定外の例外は VC040014 とする。
        /// </summary>
        private void ShowError(Exception ex)
        {
            // A VelriVanException keeps its own code and message. Any other exception is replaced
            // by code VC040014, with that code's message read from CONF\errMsg.xml, so the
            // original message text is not shown.
            VelriVanException error = ex as VelriVanException;
            if (error == null)
            {
                ErrConfXMLReader xmlReaderErr = new ErrConfXMLReader("CONF\\errMsg.xml");
                error = new VelriVanException("VC040014", xmlReaderErr.GetElementValueByTagName("errmsg", "VC040014"));
            }
            MessageBox.Show("エラーコード： " + error.MessageId + Environment.NewLine + "エラーメッセージ： " + error.Message, "メッセージ", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
