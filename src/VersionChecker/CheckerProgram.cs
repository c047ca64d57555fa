/*
 * Sets up a command-line checker run and then fetches and loads benchmark data over HTTP.
 * InitializeChecker first creates the settings and error-message XML readers. It then reads the
 * host name, parses key=value arguments into option fields with fixed defaults, and validates
 * them. Last, it installs the process-wide proxy. LoadXccdf depends on that setup: it needs the
 * readers, the benchmark ID and the cpeName option to build the request URL. It parses the
 * response and fills the per-product dictionaries keyed by item name. Failures surface as
 * VelriVanException, whose ExitCode is set or adjusted at each stage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Jp.Velrivan.Checker.Common.Parse;
using Jp.Velrivan.Checker.Common.Util;

/// <summary>
/// <para>システム名：セキュリティ設定チェック補助ツール</para>
/// <para>ファイル名：CheckerProgram.cs</para>
/// <para>概要    ：CUI版</para>
/// </summary>
namespace Jp.Velrivan.Checker.VersionChecker
{
    /// <summary>
    /// <para>クラス名：CheckerProgram</para>
    /// <para>概要    ：CUI版メインプロセス</para>
    /// </summary>
    public class CheckerProgram
    {
        /// <summary>システム情報設定ファイル読取</summary>
        protected SysConfXMLReader confFileReader;
        /// <summary>エラー情報ファイル読取</summary>
        protected ErrConfXMLReader xmlReaderErr;
        /// <summary>XML解析</summary>
        protected ParseXccdf xccdfParser;
        /// <summary>レスポンス情報格納</summary>
        protected GetResponse objGetResponse = new GetResponse();

        /// <summary>
        /// Filled by LoadHostname from the DNS host name; initialization throws before continuing
        /// if it comes back null or empty.
        /// </summary>
        protected string strHostName;
        /// <summary>
        /// Arguments joined by single spaces plus a trailing newline, built by CreateCsvParam; it
        /// stays null when no arguments are given.
        /// </summary>
        protected string strCommandLine;

        /// <summary>
        /// Set by LoadCommandLine and defaulted afterwards to "allchk"; the only other value it can
        /// take is "unchk".
        /// </summary>
        protected string strChkOption;
        protected string strBenchmarkIDOption;
        protected string strPlatformOption;
        /// <summary>
        /// Starts as "" rather than null, and both ValidateParams and LoadXccdf skip CPE handling
        /// when it is empty.
        /// </summary>
        protected string strCpeOption = "";
        protected string strFileOption;
        protected string strFiletypeOption;

        /// <summary>
        /// After LoadCommandLine, each of these three holds one of two fixed values ("add"/"new",
        /// "no"/"yes", "off"/"on").
        /// </summary>
        protected string strLogmodeOption;
        protected string strDetailinfoOption;
        protected string strAutoaction;
        protected string strUiOption;
        /// <summary>
        /// Holds everything after the first '=' of its argument, so messages that themselves
        /// contain '=' survive intact.
        /// </summary>
        protected string strGuideareaMessage;

        /// <summary>
        /// Receives each '+'-separated cpeName piece upper-cased and with ":/" inserted after the
        /// prefix. It is appended to and never cleared, so calling ValidateParams twice duplicates
        /// entries.
        /// </summary>
        protected List<string> listCpeOption = new List<string>();
        /// <summary>
        /// Replaced by LoadXccdf with the parser's product item names, which key all the
        /// dictionaries below.
        /// </summary>
        protected List<string> listProduct = new List<string>();
        // XCCDF情報の格納領域
        protected Dictionary<string, string> mapProductCheckcontentrefUrl = new Dictionary<string, string>();
        /// <summary>
        /// Written through the indexer, so a repeated product name keeps its last value. Entries
        /// from an earlier LoadXccdf stay if the name is missing from a later list.
        /// </summary>
        protected Dictionary<string, string> mapProductCheckcontentrefName = new Dictionary<string, string>();
        protected Dictionary<string, string> mapProductCompType = new Dictionary<string, string>();
        protected Dictionary<string, string> mapProductOperator = new Dictionary<string, string>();
        protected Dictionary<string, string> mapProductRecommendValue = new Dictionary<string, string>();
        protected Dictionary<string, string> mapVersionPolicy = new Dictionary<string, string>();
        protected Dictionary<string, string> mapVersionDetail = new Dictionary<string, string>();
        protected Dictionary<string, string> mapProductRuleTitle = new Dictionary<string, string>();
        protected Dictionary<string, string> mapProductRuleId = new Dictionary<string, string>();
        protected Dictionary<string, string> mapProductValueId = new Dictionary<string, string>();
        protected Dictionary<string, string> mapItemVercheckCsvDescription = new Dictionary<string, string>();

        #region 公開メソッド

        /// <summary>
        /// <para>メソッド名：InitializeChecker</para>
        /// <para>概要    ：初期化処理</para>
        /// </summary>
        /// <param name="args">起動引数</param>
        public void InitializeChecker(string[] args)
        {
            #region コンフィグ情報ファイル読み込み

            // A reader is created only when the field is still null, so a preset reader or a
            // second InitializeChecker call keeps the existing instance. Both must exist before
            // ValidateParams and LoadProxySetting, which read from them.
            if (confFileReader == null)
            {
                confFileReader = new SysConfXMLReader("CONF\\sysconfig.xml");
            }

            #endregion

            #region エラーメッセージファイル読み込み

            if (xmlReaderErr == null)
            {
                xmlReaderErr = new ErrConfXMLReader("CONF\\errMsg.xml");
            }

            #endregion

            // ホスト名を取得する
            LoadHostname();

            // コマンドライン引数を取得する
            LoadCommandLine(args);

            // CSV用起動引数作成
            CreateCsvParam(args);

            // 起動引数の不正チェック
            ValidateParams();

            // プロキシ設定
            LoadProxySetting();
        }

        /// <summary>
        /// <para>メソッド名：LoadProxySetting</para>
        /// <para>概要    ：プロキシ設定を行う</para>
        /// </summary>
        public void LoadProxySetting()
        {
            // UI指定情報格納
            WebRequestWrapper.optionUi = this.strUiOption;

            // All three proxy values come from the same settings reader created in
            // InitializeChecker.
            SysConfProxySetting objProxySetting = new SysConfProxySetting(confFileReader);

            String proxyURL = objProxySetting.GetProxyURL();
            String proxyUserName = objProxySetting.GetProxyUserName();
            String proxyPassword = objProxySetting.GetProxyPassword();

            //プロキシ設定有無判定
            if (!String.IsNullOrEmpty(proxyURL))
            {
                // WebRequest.DefaultWebProxy is process-wide, so this affects every later
                // WebRequest in the process that uses the default proxy.
                System.Net.IWebProxy myWebProxy = new System.Net.WebProxy(proxyURL);
                System.Net.WebRequest.DefaultWebProxy = myWebProxy;
            }

            //プロキシ認証有無判定
            if (!String.IsNullOrEmpty(proxyUserName) || !String.IsNullOrEmpty(proxyPassword))
            {
                // Credentials are attached when either the name or the password is non-empty. When
                // no proxy URL was configured, they go onto whichever default proxy is already in
                // place.
                System.Net.NetworkCredential myNetworkCredential = new System.Net.NetworkCredential(proxyUserName, proxyPassword);
                System.Net.WebRequest.DefaultWebProxy.Credentials = myNetworkCredential;
            }
        }

        /// <summary>
        /// <para>メソッド名：LoadXccdf</para>
        /// <para>概要    ：XCCDFデータ取得する</para>
        /// </summary>
        public void LoadXccdf()
        {
            // Stays null if building the URL fails; that path throws, so the fetch below never
            // runs with a null URL.
            String requestURL = null;

            #region MyJVNにアクセスし、XCCDFファイルを取得する。

            try
            {

                //ドメインを取得する
                Dictionary<String, String> mapUrlParam = new Dictionary<String, String>(); 
                // Add would throw on a duplicate key, but every key here is a distinct literal.
                // Any failure in this block, including a config read, becomes VC040007 with exit
                // code 2.
                String domain = confFileReader.GetElementValueByTagName("common", "domain");
                mapUrlParam.Add("domain", domain);

                //Servletを取得する
                String servlet = confFileReader.GetElementValueByTagName("common", "servlet");
                mapUrlParam.Add("servlet", servlet);

                //「?」をセットする
                mapUrlParam.Add("ques", "?");

                //methodNameを取得する
                String methodName = confFileReader.GetElementValueByTagName("xccdflist", "methodname");
                mapUrlParam.Add("method", methodName);

                // Always present because ValidateParams substitutes the configured default ID when
                // none was given on the command line.
                mapUrlParam.Add("benchmarkId", this.strBenchmarkIDOption);

                if(!String.IsNullOrEmpty(strCpeOption))
                {
                    // Sends the raw option text, not the normalized entries in listCpeOption.
                    mapUrlParam.Add("cpeName", this.strCpeOption);
                }

                //URLを作成する
                CreateRequestURL createUrl = new CreateRequestURL();
                requestURL = createUrl.CreateURL(mapUrlParam);

            }
            catch (Exception)
            {
                // The caught exception is discarded; only the configured message and code reach
                // the caller.
                throw new VelriVanException("VC040007", xmlReaderErr.GetElementValueByTagName("errmsg", "VC040007"), 2);
            }

            try
            {
                //MyJVNにアクセスして、XCCDFファイルを取得する
                StringBuilder xccdfResult = objGetResponse.GetResponseXccdf(requestURL);

                //MyJVNからXCCDFファイルを取得できたかチェックする
                xccdfParser = new ParseXccdf(xccdfResult, confFileReader);

                // A VelriVanException from the fetch or this check that still has ExitCode 0 is
                // given 10 below. A nonzero code passes through unchanged, and other exception
                // types are not caught here.
                xccdfParser.CheckError();
            }
            catch (VelriVanException e)
            {
                if (e.ExitCode == 0)
                {
                    e.ExitCode = 10;
                }
                // Rethrowing the same object carries the adjusted ExitCode to the caller; `throw
                // e` resets the stack trace to this point.
                throw e;
            }

            #endregion

            #region XCCDFファイルを解析する

            try
            {

                //XCCDFファイルを解析する
                xccdfParser.ParseXccdfXML();
                // Must follow ParseXccdfXML, since the getters read what parsing produced.
                listProduct = xccdfParser.GetListProductItemName();

                // MyJVNから取得したXCCDF情報をセットする
                foreach (String p in listProduct)
                {
                    mapProductCheckcontentrefUrl[p] = xccdfParser.GetOvalURL(p);
                    mapProductCheckcontentrefName[p] = xccdfParser.GetCheckcontentrefName(p);
                    mapProductCompType[p] = xccdfParser.GetCompType(p);
                    mapProductOperator[p] = xccdfParser.GetCompOperator(p);
                    mapProductRecommendValue[p] = xccdfParser.GetRecValue(p);
                    mapVersionPolicy[p] = xccdfParser.GetMapVerPolicy(p);
                    mapVersionDetail[p] = xccdfParser.GetVerDetail(p);
                    mapProductRuleTitle[p] = xccdfParser.GetRuleTitle(p);
                    mapProductRuleId[p] = xccdfParser.GetRuleId(p);
                    mapProductValueId[p] = xccdfParser.GetValueId(p);
                }
            }
            catch (VelriVanException e)
            {
                // Forces exit code 2 on any VelriVanException during parsing, overriding whatever
                // code the parser set.
                e.ExitCode = 2;
                throw e;
            }

            #endregion
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// <para>メソッド名：LoadHostname</para>
        /// <para>概要    ：ホスト名を取得し</para>
        /// </summary>
        protected void LoadHostname()
        {
            // ホスト名を取得する
            strHostName = System.Net.Dns.GetHostName();

            // ホスト名を取得できなかった場合
            if (string.IsNullOrEmpty(strHostName))
            {
                // システムエラーをスロ
                throw new VelriVanException("XX000000", "システムエラーが発生しました。", (int)ExitCodeValue.EXIT_CODE_EXCEPTION);
            }
        }

        /// <summary>
        /// <para>メソッド名：LoadCommandLine</para>
        /// <para>概要    ：コマンド引数を読み込み</para>
        /// </summary>
        /// <param name="args">起動引数</param>
        protected void LoadCommandLine(string[] args)
        {
            // 個々の引数を処理する
            foreach (string arg in args)
            {
                // Split breaks on every '='. "file=a=b" gives three parts and is ignored by the
                // Length == 2 checks, while a bare "chk" gives one part. Keys match
                // case-insensitively, values case-sensitively, and a later argument overrides an
                // earlier one.
                string[] parts = arg.Split('=');

                // A bare "chk" or any value other than exactly "unchk" (for example "chk=UNCHK")
                // yields "allchk".
                if (@"chk".Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    this.strChkOption = "allchk";

                    // Keys without a fallback (benchmarkID, platform, cpeName, file) are left
                    // unset when the argument has no single value.
                    if (parts.Length == 2)
                    {
                        this.strChkOption = parts[1].Equals("unchk") ? "unchk" : "allchk";
                    }
                }
                else if (@"benchmarkID".Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    if (parts.Length == 2)
                    {
                        this.strBenchmarkIDOption = parts[1];
                    }
                }
                else if (@"platform".Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    if (parts.Length == 2)
                    {
                        this.strPlatformOption = parts[1];
                    }
                }
                else if (@"cpeName".Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    if (parts.Length == 2)
                    {
                        this.strCpeOption = parts[1];
                    }
                }
                else if (@"file".Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    if (parts.Length == 2)
                    {
                        this.strFileOption = parts[1];
                    }
                }
                else if (@"file_type".Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    this.strFiletypeOption = "csv";

                    if (parts.Length == 2)
                    {
                        this.strFiletypeOption = parts[1].Equals("xml") ? "xml" : "csv";
                    }
                }
                else if (@"guideareaMessage".Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    // Rejoins the remaining parts with '='. "guideareaMessage=a=b" gives "a=b",
                    // and "guideareaMessage=" gives "".
                    if (parts.Length >= 2)
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int i = 1; i < parts.Length; i++)
                        {
                            sb.Append(parts[i]);
                            if (i < parts.Length - 1)
                            {
                                sb.Append("=");
                            }
                        }
                        this.strGuideareaMessage = sb.ToString();
                    }
                }
                else if (@"logmode".Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    this.strLogmodeOption = "add";

                    if (parts.Length == 2)
                    {
                        this.strLogmodeOption = parts[1].Equals("new") ? "new" : "add";
                    }
                }
                else if (@"detailinfo".Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    this.strDetailinfoOption = "no";

                    if (parts.Length == 2)
                    {
                        this.strDetailinfoOption = parts[1].Equals("yes") ? "yes" : "no";
                    }
                }
                else if (@"autoaction".Equals(parts[0], StringComparison.OrdinalIgnoreCase))
                {
                    this.strAutoaction = "off";

                    if (parts.Length == 2)
                    {
                        this.strAutoaction = parts[1].Equals("on") ? "on" : "off";
                    }
                }
            }

            // Defaults for options never mentioned on the command line; they match the fallbacks
            // used inside the loop.
            if (string.IsNullOrEmpty(this.strChkOption))
            {
                this.strChkOption = "allchk";
            }

            if (string.IsNullOrEmpty(this.strFiletypeOption))
            {
                this.strFiletypeOption = "csv";
            }

            if (string.IsNullOrEmpty(this.strLogmodeOption))
            {
                this.strLogmodeOption = "add";
            }

            if (string.IsNullOrEmpty(this.strDetailinfoOption))
            {
                this.strDetailinfoOption = "no";
            }

            if (string.IsNullOrEmpty(this.strAutoaction))
            {
                this.strAutoaction = "off";
            }
        }

        /// <summary>
        /// <para>メソッド名：CreateCsvParam</para>
        /// <para>概要    ：CSVへ起動引数情報セット</para>
        /// </summary>
        protected string CreateCsvParam(string[] args)
        {
            // For ["platform=x", "chk"], the buffer becomes "platform=x chk ", and the last space
            // is replaced by a newline.
            StringBuilder buffer = new StringBuilder();
            foreach (string arg in args)
            {
                buffer.Append(arg);
                buffer.Append(" ");
            }

            String commandLine = buffer.ToString();

            // With no arguments the string is empty and strCommandLine keeps its previous value.
            // InitializeChecker ignores the return value and relies on the field.
            if (!String.IsNullOrEmpty(commandLine))
            {
                strCommandLine = commandLine.Substring(0, commandLine.Length - 1) + Environment.NewLine;
            }

            return strCommandLine;
        }

        /// <summary>
        /// <para>メソッド名：ValidateParams</para>
        /// <para>概要    ：バリデーションチェック</para>
        /// </summary>
        protected void ValidateParams()
        {

            // CPEの文字列チェック
            if (!String.IsNullOrEmpty(this.strCpeOption))
            {
                // Each piece is checked separately, and the first bad one aborts with VC010030 and
                // EXIT_CODE_OPTION. An empty piece, as from "a++b", fails the prefix check.
                String[] cpeParams = strCpeOption.Split('+');
                foreach (String cpe in cpeParams)
                {
                    //CPE長さチェック
                    if (cpe.Length > 255)
                    {
                        String errMsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC010030");
                        throw new VelriVanException("VC010030", errMsg, (int)ExitCodeValue.EXIT_CODE_OPTION);
                    }

                    // Upper-casing makes the "cpe:" prefix test case-insensitive and also
                    // upper-cases the stored value.
                    String strCpeCheck = cpe.ToUpper();
                    if (strCpeCheck.IndexOf("CPE:") != 0)
                    {
                        String errMsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC010030");
                        throw new VelriVanException("VC010030", errMsg, (int)ExitCodeValue.EXIT_CODE_OPTION);
                    }

                    //「:/」の位置を取得する
                    int index = strCpeCheck.IndexOf(":/");
                    String returnStrCpe = null;
                    //「:/」が存在しない場合
                    if (index == -1)
                    {
                        //「cpe:」の文字列よりながい文字列の場合
                        if (strCpeCheck.Length > 4)
                        {
                            // "cpe:a:vendor" becomes "CPE:A:VENDOR", then "CPE" + ":/" +
                            // "A:VENDOR" = "CPE:/A:VENDOR". The colon at index 3 is dropped and
                            // ":/" takes its place. Exactly "cpe:" is too short for this and is
                            // kept as "CPE:".
                            returnStrCpe = strCpeCheck.Substring(0, 3) + ":/" + strCpeCheck.Substring(4, strCpeCheck.Length - 4);
                        }
                        else
                        {
                            returnStrCpe = strCpeCheck;
                        }

                    }
                    else
                    {
                        returnStrCpe = strCpeCheck;
                    }

                    //リストに保持する
                    listCpeOption.Add(returnStrCpe);
                }
            }

            // プラットフォーム指定の有無チェック
            if (string.IsNullOrEmpty(this.strPlatformOption))
            {
                // Platform is the only required option. It is checked after the CPE loop, so a bad
                // cpeName is reported first.
                String errMsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC010030");
                throw new VelriVanException("VC010030", errMsg, (int)ExitCodeValue.EXIT_CODE_OPTION);
            }

            // ベンチマークID指定がない場合はデフォルトのベンチマークIDを設定する
            if (string.IsNullOrEmpty(this.strBenchmarkIDOption))
            {
                // Ensures LoadXccdf always has a benchmark ID to add to its URL parameters.
                this.strBenchmarkIDOption = confFileReader.GetElementValueByTagName("common", "defBenchmarkID");
            }


        }


        #endregion

    }
}
