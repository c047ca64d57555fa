/*
 * Checks each selected product against OVAL definitions fetched over HTTP and keeps per-item
 * findings for later reporting. The caller fills the per-item maps through the Set methods, passes
 * a SysConfXMLReader, and then calls CheckStart. For each item, CheckStart evaluates the product's
 * own definition, requests inventory lists to find related definitions that evaluate true,
 * requests vulnerability lists, and evaluates the entries whose CPE version or CPE matches.
 * Results land in instance maps keyed by item id or by related OVAL id, and the getters and
 * GetProductCheckResult read them back. GetProductCheckResult combines them into a code of 1, 2 or
 * 3 plus a description. nExitCode records the current phase so that a VelriVanException leaving
 * CheckStart can carry it.
 */
using System;
using System.Text;
using System.Web;
using System.Collections.Generic;
using Jp.Velrivan.Checker.Common.Util;
using Jp.Velrivan.Checker.Common.Parse;
using System.Security.Cryptography;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Jp.Velrivan.Checker.VersionChecker
{
    /// <summary>
    /// 異常を検出する場合
    /// システムエラーによる異常終了
    /// </summary>
    public class ExecuteAction
    {
        /// <summary>
        /// One shared GetResponse serves every download in CheckStart, for the selected product and
        /// for each OVAL id fetched from the lists.
        /// </summary>
        private GetResponse objGetResponse = new GetResponse();
        /// <summary>
        /// Builds every request URL in CheckStart from a parameter map. The map holds domain,
        /// servlet, "ques", method and lang from the configuration, plus the keys that differ per
        /// request.
        /// </summary>
        private CreateRequestURL requestUrl = new CreateRequestURL();

        // 選択アイテムのチェック対象製品一覧配列
        private List<string> listSelectedProduct = new List<string>();
        // 選択アイテムのチェック対象製品名マップ（キー：製品Id）
        private Dictionary<String, String> mapProductCheckcontentrefUrl = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by item id like the other product maps here. CheckStart reads each of these maps
        /// with the indexer for every selected item, so a missing entry fails rather than falling
        /// back to a default.
        /// </summary>
        private Dictionary<String, String> mapProductCheckcontentrefName = new Dictionary<string, string>();
        private Dictionary<String, String> mapProductCompType = new Dictionary<string, string>();
        private Dictionary<String, String> mapProductOperator = new Dictionary<string, string>();
        private Dictionary<String, String> mapProductRecommendValue = new Dictionary<string, string>();
        /// <summary>
        /// Also read by GetProductCheckResult. There "1" folds related findings into the returned
        /// code, and any other value only lifts a code of 3 to 2 when related findings exist.
        /// </summary>
        private Dictionary<String, String> mapVersionPolicy = new Dictionary<string, string>();

        // チェックで検出された製品のリスト
        private Dictionary<String, String> mapProductInstalled = new Dictionary<string, string>();
        // 検出された製品の管理リスト
        private List<string> listProductSameCheck = new List<string>();
        // 同一脆弱性が検出された製品名
        private Dictionary<String, String> mapProductSameCheck = new Dictionary<string, string>();

        // 選択アイテムのチェック結果マップ（キー：アイテムId）
        private Dictionary<String, Boolean> mapSelectItemCheckResult = new Dictionary<string, Boolean>();
        /// <summary>
        /// Filled from the product's own definition for every item that passed the platform check,
        /// even when no vulnerability definition matched later.
        /// </summary>
        private Dictionary<String, String> mapSelectItemRecommendValue = new Dictionary<string, string>();
        /// <summary>
        /// This and the title map are written only when a vulnerability definition's CPE version
        /// equals the product's version. Later matches overwrite earlier ones.
        /// </summary>
        private Dictionary<String, String> mapSelectItemCheckValue = new Dictionary<String, String>();
        /// <summary>
        /// Holds one title per item: the title of the last matching vulnerability definition.
        /// </summary>
        private Dictionary<String, String> mapSelectItemCheckTitle = new Dictionary<String, String>();
        // 選択アイテムのチェック製品判定結果マップ（キー：アイテムId）
        private Dictionary<String, String> mapSelectItemCheckUrl = new Dictionary<string, string>();

        // 選択アイテムのチェック結果マップ（キー：アイテムId）
        private Dictionary<String, Boolean> mapSelectItemSameCheckResult = new Dictionary<string, Boolean>();
        /// <summary>
        /// The title and value maps here are keyed by related OVAL id and written together with
        /// mapSelectItemSameCheckResult.
        /// </summary>
        private Dictionary<String, String> mapSelectItemSameCheckTitle = new Dictionary<String, String>();
        private Dictionary<String, String> mapSelectItemSameCheckValue = new Dictionary<String, String>();


        /// <summary>
        /// Register value and result lists are filled only for items whose check ran in V2 mode.
        /// The "Same" maps are keyed by OVAL id, not by item id.
        /// </summary>
        private Dictionary<String, List<string>> mapRegValueList = new Dictionary<string, List<string>>();
        /// <summary>
        /// For each register value in the matching list, holds a code. GetProductCheckResult treats
        /// 1 as ok and 2 as ng, and skips any other code.
        /// </summary>
        private Dictionary<String, Dictionary<String, int>> mapRegResultList = new Dictionary<string, Dictionary<string, int>>();
        private Dictionary<String, List<string>> mapSameRegValueList = new Dictionary<string, List<string>>();
        private Dictionary<String, Dictionary<String, int>> mapSameRegResultList = new Dictionary<string, Dictionary<string, int>>();
        /// <summary>
        /// Replaced at the start of CheckStart by the configured list, so it can become null even
        /// though it starts as an empty list.
        /// </summary>
        private List<String> listV2ModeCpe = new List<string>();
        
        /// <summary>
        /// Keyed by item id for selected products and by OVAL id for related products. Both kinds
        /// of key share this one map.
        /// </summary>
        private Dictionary<String, bool> mapV2Mode = new Dictionary<string, bool>();


        // コンフィグファイル内容保存用ハッシュ
        private SysConfXMLReader confFileReader;

        /// <summary>
        /// 終了コード
        /// </summary>
        protected internal int nExitCode;

        /// <summary>
        /// Created in CheckStart. Every VC030006 message comes from this reader, so it must be
        /// loaded before any lookup can throw.
        /// </summary>
        private ErrConfXMLReader xmlReaderErr = null;

        /// <summary>
        /// 選択した製品番号を格納する
        /// </summary>
        /// <param name="listItem"></param>
        public void SetProductList(List<string> listItem)
        {
            // Stores the caller's list itself, not a copy. Each entry must also have been set in
            // the CheckcontentrefUrl, CheckcontentrefName, RecommendValue, Operator, CompType and
            // VersionPolicy maps, or CheckStart throws KeyNotFoundException on the dictionary
            // index.
            listSelectedProduct = listItem;
        }
        /// <summary>
        /// Each setter keeps one value per item id, so a second call for the same id replaces the
        /// first. CheckStart downloads the item's own OVAL definition from this URL.
        /// </summary>
        public void SetProductCheckcontentrefUrl(string strItem, string strValue)
        {
            mapProductCheckcontentrefUrl[strItem] = strValue;
        }
        /// <summary>
        /// Used as the OVAL id of the product's own definition. It looks up that definition's CPE,
        /// result and recommend value, and it is the id skipped when the inventory list contains
        /// it.
        /// </summary>
        public void SetProductCheckcontentrefName(string strItem, string strValue)
        {
            mapProductCheckcontentrefName[strItem] = strValue;
        }
        /// <summary>
        /// Handed only to the parser of the product's own definition, through
        /// SetXCCDFRecommendValue.
        /// </summary>
        public void SetProductRecommendValue(string strItem, string strValue)
        {
            mapProductRecommendValue[strItem] = strValue;
        }
        /// <summary>
        /// Handed to SetXCCDFDataType on the product's own definition parser. The parsers created
        /// later for list entries receive no such setting.
        /// </summary>
        public void SetProductCompType(string strItem, string strValue)
        {
            mapProductCompType[strItem] = strValue;
        }
        /// <summary>
        /// Handed to SetXCCDFOperation on the product's own definition parser only.
        /// </summary>
        public void SetProductOperator(string strItem, string strValue)
        {
            mapProductOperator[strItem] = strValue;
        }
        /// <summary>
        /// Read by GetProductCheckResult to choose how related findings change the result, so it
        /// must be set for every item passed to that method as well.
        /// </summary>
        public void SetProductVersionPolicy(string strItem, string strValue)
        {
            mapVersionPolicy[strItem] = strValue;
        }

        /// <summary>
        /// Returns null when the product's own definition did not evaluate true, or when it was
        /// never checked.
        /// </summary>
        public string GetProductInstalled(string strProduct)
        {
            if (!mapProductInstalled.ContainsKey(strProduct))
            {
                return null;
            }
            // The stored value is the item's checkcontentref name, not a version string. Callers
            // only test it against null.
            return mapProductInstalled[strProduct];
        }

        /// <summary>
        /// Returns false both for an item with no matching vulnerability definition and for one
        /// whose definition evaluated false.
        /// </summary>
        public Boolean GetSelectItemCheckResult(string strItem)
        {
            if (!mapSelectItemCheckResult.ContainsKey(strItem))
            {
                return false;
            }
            return mapSelectItemCheckResult[strItem];
        }
        /// <summary>
        /// GetProductCheckResult prints this value only when it is neither null nor empty.
        /// </summary>
        public string GetSelectItemCheckValue(string strItem)
        {
            if (!mapSelectItemCheckValue.ContainsKey(strItem))
            {
                return null;
            }
            return mapSelectItemCheckValue[strItem];
        }
        /// <summary>
        /// Unlike the check value, this is set before any vulnerability matching. An item that
        /// passed the platform check has it even with no match.
        /// </summary>
        public string GetSelectItemRecommendValue(string strItem)
        {
            if (!mapSelectItemRecommendValue.ContainsKey(strItem))
            {
                return null;
            }
            return mapSelectItemRecommendValue[strItem];
        }
        /// <summary>
        /// Set only after the title lookup succeeded. A missing title throws in CheckStart instead
        /// of leaving null here.
        /// </summary>
        public string GetSelectItemCheckTitle(string strItem)
        {
            if (!mapSelectItemCheckTitle.ContainsKey(strItem))
            {
                return null;
            }
            return mapSelectItemCheckTitle[strItem];
        }
        /// <summary>
        /// Written together with the title for the last matching vulnerability definition.
        /// GetProductCheckResult does not read it.
        /// </summary>
        public string GetSelectItemCheckUrl(string strItem)
        {
            if (!mapSelectItemCheckUrl.ContainsKey(strItem))
            {
                return null;
            }
            return mapSelectItemCheckUrl[strItem];
        }
        /// <summary>
        /// Filled in CheckStart with related OVAL ids in the order they are found. The same id can
        /// appear more than once if it was reached from several selected products.
        /// </summary>
        public List<string> GetListProductSameCheck()
        {
            // Returns the internal list itself. A caller that changes it changes what
            // GetProductCheckResult iterates over.
            return listProductSameCheck;
        }
        /// <summary>
        /// Maps a related OVAL id back to the selected item it was found through. A later item
        /// overwrites an earlier one.
        /// </summary>
        public string GetProductSameCheck(string strItem)
        {
            if (!mapProductSameCheck.ContainsKey(strItem))
            {
                return null;
            }
            return mapProductSameCheck[strItem];
        }
        /// <summary>
        /// Keyed by related OVAL id, unlike GetSelectItemCheckResult, which is keyed by item id.
        /// </summary>
        public Boolean GetSelectItemSameCheckResult(string strItem)
        {
            if (!mapSelectItemSameCheckResult.ContainsKey(strItem))
            {
                return false;
            }
            return mapSelectItemSameCheckResult[strItem];
        }
        /// <summary>
        /// GetProductCheckResult appends this without a null test. C# string concatenation treats
        /// null as an empty string.
        /// </summary>
        public string GetSelectItemSameCheckValue(string strItem)
        {
            if (!mapSelectItemSameCheckValue.ContainsKey(strItem))
            {
                return null;
            }
            return mapSelectItemSameCheckValue[strItem];
        }
        /// <summary>
        /// Under V2 mode GetProductCheckResult appends this title once per register entry with
        /// result 1 or 2, not once per finding.
        /// </summary>
        public string GetSelectItemSameCheckTitle(string strItem)
        {
            if (!mapSelectItemSameCheckTitle.ContainsKey(strItem))
            {
                return null;
            }
            return mapSelectItemSameCheckTitle[strItem];
        }

        ///<summary>
        /// SysConfXMLReaderクラスのインスタンスを格納する
        ///</summary>
        public void SetSysConfXMLReader(SysConfXMLReader fileReader)
        {
            // Must be called before CheckStart and GetProductCheckResult. Every request parameter,
            // the V2 mode list and every result label are read from this reader.
            confFileReader = fileReader;
        }

        /// <summary>
        /// Accepts either an item id or a related OVAL id, since both are stored in mapV2Mode.
        /// </summary>
        public Boolean GetV2ModeProduct(string strItem)
        {
            if (!mapV2Mode.ContainsKey(strItem))
            {
                return false;
            }
            return mapV2Mode[strItem];
        }
        /// <summary>
        /// Non-null only for items whose last matching vulnerability definition ran in V2 mode.
        /// GetProductCheckResult reads it only after GetV2ModeProduct returns true, and CheckStart
        /// sets both in the same branch.
        /// </summary>
        public List<string> GetRegValueList(string strItem)
        {
            if (!mapRegValueList.ContainsKey(strItem))
            {
                return null;
            }
            return mapRegValueList[strItem];
        }
        /// <summary>
        /// Its keys are the strings in the matching value list, which GetProductCheckResult uses to
        /// index it entry by entry.
        /// </summary>
        public Dictionary<string, int> GetRegResultList(string strItem)
        {
            if (!mapRegResultList.ContainsKey(strItem))
            {
                return null;
            }
            return mapRegResultList[strItem];
        }
        /// <summary>
        /// Keyed by related OVAL id and filled only when bV2FlagSame was on for that finding.
        /// </summary>
        public List<string> GetSameRegValueList(string strItem)
        {
            if (!mapSameRegValueList.ContainsKey(strItem))
            {
                return null;
            }
            return mapSameRegValueList[strItem];
        }
        public Dictionary<string, int> GetSameRegResultList(string strItem)
        {
            if (!mapSameRegResultList.ContainsKey(strItem))
            {
                return null;
            }
            return mapSameRegResultList[strItem];
        }

        /// <summary>
        /// チェックを行う関数
        /// </summary>
        public void CheckStart()
        {
            try
            {
                // Phase codes: 2 covers setup and parsing, 10 covers downloads, CPE lookups and
                // analysis, and 0 means every item finished. The catch block copies the current
                // value into an exception whose code is still zero.
                nExitCode = 2;

                //MyJVNメッセージ設定ファイルの読み込み
                xmlReaderErr = new ErrConfXMLReader("CONF\\errMsg.xml");

                // Null when the configuration lists no V2 mode CPE strings. Every use below tests
                // for null first.
                listV2ModeCpe = CreateV2ModeProduct();

                //キー値は製品名
                foreach (string strItemNumber in listSelectedProduct)
                {

                    // listDefOvalId collects related inventory ids whose definitions evaluated
                    // true, and mapCpeTitle maps each to its CPE. Both feed the related-finding
                    // match in the item's last loop.
                    List<string> listDefOvalId = new List<string>();
                    Dictionary<string, string> mapCpeTitle = new Dictionary<string, string>();
                    // Applies to the selected product's own definition and to every vulnerability
                    // definition matched by version for this item.
                    Boolean bV2Flag = false;
                    // Starts false for each item but is shared by all related definitions of that
                    // item. The value it holds after the related loop applies to every related
                    // finding.
                    Boolean bV2FlagSame = false;
                    List<string> listOvalId = new List<string>();
                    // Accumulates ids across both passes of a list loop. The vulnerability loop
                    // clears it on its first pass.
                    List<string> listOvalIdCheck = new List<string>();
                    Dictionary<string, string> mapParam = new Dictionary<string, string>();
                    Dictionary<string, string> mapSameParam = new Dictionary<string, string>();
                    string strCheckContent = mapProductCheckcontentrefUrl[strItemNumber];
                    string strLocalVersionCpe = mapProductCheckcontentrefName[strItemNumber];
                    // Scratch holder for configuration values before they go into a parameter map.
                    string strTmp = null;

                    //OVALファイルをHTTPサーバから取得する
                    nExitCode = 10;
                    // The product's own OVAL definition comes first. Its CPE supplies the product
                    // prefix, version, edition and platforms that drive every later request.
                    StringBuilder sbOval = objGetResponse.GetResponseOval(strCheckContent);

                    //Ovalファイルが正常値か確認する
                    nExitCode = 2;
                    ParseOval objParseOval = new ParseOval(sbOval);
                    // Validation runs right after parsing and before any lookup on the definition,
                    // the same order used each time a definition is parsed here.
                    objParseOval.CheckError();

                    //設定した製品名とCPE名が等しい物を検索する。Platform情報も取得
                    nExitCode = 10;
                    string strTmpCpe = objParseOval.GetJvnmetaRefid(strLocalVersionCpe);
                    // Thrown with nExitCode at 10, so the catch block tags the exception with the
                    // download and lookup phase unless it already has a code.
                    if (strTmpCpe == null)
                    {
                        string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");
                       
                        throw new VelriVanException("VC030006", errmsg);
                    }
                    // Only the first four fields go into the list requests as cpeName. The lists
                    // are therefore requested by product, with the version left out.
                    string strCpe = GetProductStringInCpe(strTmpCpe);
                    if (strCpe == null)
                    {
                        string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");
                        
                        throw new VelriVanException("VC030006", errmsg);
                    }
                    // V2 mode turns on when any configured string occurs anywhere in the CPE. This
                    // is a substring test, not an equality test.
                    if (listV2ModeCpe != null && listV2ModeCpe.Count > 0)
                    {
                        for (int iLoopV2 = 0; iLoopV2 < listV2ModeCpe.Count; iLoopV2++)
                        {
                            string strV2ModeCpe = listV2ModeCpe[iLoopV2];
                            if (strTmpCpe.IndexOf(strV2ModeCpe) != -1)
                            {
                                bV2Flag = true;
                                break;
                            }
                        }
                    }
                        
                    // Matching vulnerability definitions are found by comparing this version field
                    // exactly, as strings, with the version in each definition's CPE.
                    string sNewVersion = GetNewVersionInCpe(strTmpCpe);
                    // For "cpe:/a:v:p" the split gives four fields, so no version is found and the
                    // item fails with VC030006.
                    if (sNewVersion == null)
                    {
                        string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");
                        
                        throw new VelriVanException("VC030006", errmsg);
                    }

                    //OvalデータをParseOvalクラスに渡す
                    objParseOval.SetXCCDFRecommendValue(mapProductRecommendValue[strItemNumber]);
                    objParseOval.SetXCCDFOperation(mapProductOperator[strItemNumber]);
                    objParseOval.SetXCCDFDataType(mapProductCompType[strItemNumber]);

                    // The product's own definition is analysed under its own id, with V2 mode as
                    // decided from its CPE.
                    objParseOval.AnalysisOvalData(strLocalVersionCpe, bV2Flag);

                    // V2モードだがOVALIDがV2判定対応していない場合は、V2モードをオフにする
                    if (!objParseOval.GetV2ModeResult())
                    {
                        // Turning the flag off here also makes the vulnerability definitions below
                        // run without V2 mode, and leaves the item without register lists.
                        bV2Flag = false;
                    }

                    //正常に判定する事が出来た場合は、そのOVALID番号をリストに格納する
                    Boolean bResult = objParseOval.GetDefinitionResult(strLocalVersionCpe);
                    // With no entry written, GetProductInstalled returns null and
                    // GetProductCheckResult starts the item at 3.
                    if (bResult)
                    {
                        mapProductInstalled[strItemNumber] = strLocalVersionCpe;
                    }

                    //Platform取得
                    List<string> listPlatform = objParseOval.GetPlatformList();
                    // Must stay before the platform join below. The join cuts off the last
                    // character, and with no platforms the Substring call would get a length of -1
                    // and throw.
                    if(listPlatform.Count == 0)
                    {
                        string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");

                        throw new VelriVanException("VC030006", errmsg);
                    }

                    string strLocalRecommendValue = objParseOval.GetPCRecommendValue(strLocalVersionCpe);
                    // Stored before the platform-independent steps, so a later failure for this
                    // item still leaves this value in place.
                    mapSelectItemRecommendValue[strItemNumber] = strLocalRecommendValue;

                    string strVersionPolicy = mapVersionPolicy[strItemNumber];

                    // This loop runs at most twice. The first pass uses the edition taken from the
                    // CPE. If that edition contains "x64" or "wow64", b64flg becomes true and a
                    // second pass asks again with the mapped edition. Every mapped edition
                    // contains "x64" or "wow64", so the second pass sets b64flg back to false and
                    // the loop ends.
                    Boolean b64flg = false;
                    do
                    {
                        //OVALリストファイルをHTTPサーバから取得する
                        mapParam.Clear();

                        // Parameters are rebuilt from the configuration on every pass. Between the
                        // two passes only "mode" changes.
                        strTmp = confFileReader.GetElementValueByTagName("common", "domain");
                        mapParam["domain"] = strTmp;

                        strTmp = confFileReader.GetElementValueByTagName("common", "servlet");
                        mapParam["servlet"] = strTmp;

                        mapParam["ques"] = "?";

                        strTmp = confFileReader.GetElementValueByTagName("ovallist", "methodname");
                        mapParam["method"] = strTmp;

                        strTmp = confFileReader.GetElementValueByTagName("ovallist", "lang");
                        mapParam["lang"] = strTmp;
                        // This first list request asks for inventory ids. The second loop sends
                        // the same parameters with "vulnerability".
                        mapParam["internalType"] = "inventory";

                        string strPlatform = "";
                        for (int iLoopPlatform = 0; iLoopPlatform < listPlatform.Count; iLoopPlatform++)
                        {
                            strPlatform = strPlatform + listPlatform[iLoopPlatform] + ",";
                        }
                        // Drops the trailing comma. For platforms "a" and "b" the string "a,b,"
                        // becomes "a,b".
                        strPlatform = strPlatform.Substring(0, strPlatform.Length - 1);
                        mapParam["platform"] = strPlatform;

                        mapParam["cpeName"] = strCpe;

                        // Example: for "cpe:/a:v:p:1.0:u:~~~~x64~~" the edition is "x64".
                        string strEdition = GetEditionInCpe(strTmpCpe);

                        // The edition is read again from the unchanged CPE on each pass, so the
                        // second pass maps the original edition, not the first pass's value.
                        if (strEdition == null)
                        {
                            string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");
                            
                            throw new VelriVanException("VC030006", errmsg);
                        }

                        // Mapping on the second pass: an edition holding "x64" becomes "x32-wow64"
                        // if it also holds "32", otherwise "wow64". Any other edition becomes
                        // "x32-x64" or "x64" by the same "32" test.
                        if (b64flg == true)
                        {
                            // Trace for an original edition "wow64": the first pass sends "wow64".
                            // The second pass finds no "x64" and no "32", so it sends "x64", which
                            // then ends the loop. For "x32-x64" the second pass sends "x32-wow64".
                            if (strEdition.IndexOf("x64") != -1)
                            {
                                if (strEdition.Contains("32"))
                                {
                                    strEdition = "x32-wow64";
                                }
                                else
                                {
                                    strEdition = "wow64";
                                }
                            }
                            else
                            {
                                if (strEdition.Contains("32"))
                                {
                                    strEdition = "x32-x64";
                                }
                                else
                                {
                                    strEdition = "x64";
                                }
                            }
                        }

                        mapParam["mode"] = strEdition;

                        
                        string strGetParamOvalList = requestUrl.CreateURL(mapParam);
                        nExitCode = 10;
                        // Downloads the list at phase 10. Parsing the response below runs at phase
                        // 2.
                        StringBuilder sbOvalList = objGetResponse.GetResponseOval(strGetParamOvalList);


                        //OVALリストファイルが正常値か確認する
                        nExitCode = 2;
                        ParseOvalList objParseOvalList = new ParseOvalList();
                        // Status mode 1 is used on both passes of the inventory loop.
                        objParseOvalList.CheckStatus(sbOvalList, 1);

                        //OvalListファイルを解析する
                        nExitCode = 2;
                        // Each pass replaces listOvalId. Only listOvalIdCheck keeps ids from both
                        // passes.
                        listOvalId = objParseOvalList.OvalListXML(sbOvalList);

                        // The ids from both passes are collected in listOvalIdCheck. An id
                        // returned by both passes appears twice.
                        for (int iLoop = 0; iLoop < listOvalId.Count; iLoop++)
                        {
                            listOvalIdCheck.Add(listOvalId[iLoop]);
                        }

                        // For an edition like "x86", neither test matches, so b64flg stays false
                        // and the list is requested only once.
                        if (strEdition.IndexOf("x64") != -1 || strEdition.IndexOf("wow64") != -1)
                        {
                            if (b64flg == false)
                            {
                                b64flg = true;
                            }
                            else
                            {
                                b64flg = false;
                            }
                        }
                    } while (b64flg);

                    //ファイルから取得したOVALIDでループする
                    foreach (string strOvalNumber in listOvalIdCheck)
                    {
                        // The product's own id is skipped, so only related definitions are fetched
                        // here. An id listed twice is fetched and evaluated twice.
                        if (!strLocalVersionCpe.Equals(strOvalNumber))
                        {
                            mapSameParam.Clear();

                            strTmp = confFileReader.GetElementValueByTagName("common", "domain");
                            mapSameParam["domain"] = strTmp;

                            strTmp = confFileReader.GetElementValueByTagName("common", "servlet");
                            mapSameParam["servlet"] = strTmp;

                            mapSameParam["ques"] = "?";

                            strTmp = confFileReader.GetElementValueByTagName("ovaldata", "methodname");
                            mapSameParam["method"] = strTmp;

                            mapSameParam["ovalId"] = strOvalNumber;

                            strTmp = confFileReader.GetElementValueByTagName("ovaldata", "lang");
                            mapSameParam["lang"] = strTmp;

                            string strGetParamOvalDataSame = requestUrl.CreateURL(mapSameParam);
                            nExitCode = 10;
                            // Reassigning sbOval and objParseOval drops the product's own
                            // definition. Everything needed from it was read above.
                            sbOval = objGetResponse.GetResponseOval(strGetParamOvalDataSame);

                            //Ovalファイルが正常値か確認する
                            nExitCode = 2;
                            objParseOval = new ParseOval(sbOval);
                            objParseOval.CheckError();

                            //設定した製品名とCPE名が等しい物を検索する。Platform情報も取得
                            nExitCode = 10;
                            // The related definition's CPE is kept apart from strTmpCpe, which
                            // stays the selected product's CPE.
                            string strSameCpe = objParseOval.GetJvnmetaRefid(strOvalNumber);
                            if (strSameCpe == null)
                            {
                                string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");
                                throw new VelriVanException("VC030006", errmsg);
                            }
                            // bV2FlagSame is not reset per id. Once any related CPE turns it on,
                            // it stays on unless a later definition's GetV2ModeResult turns it
                            // off.
                            if (listV2ModeCpe != null && listV2ModeCpe.Count != 0)
                            {
                                foreach (string strV2ModeCpe in listV2ModeCpe)
                                {
                                    if(strSameCpe.IndexOf(strV2ModeCpe) != -1){
                                        bV2FlagSame = true;
                                        break;
                                    }
                                }
                            }
                            // Analysed with the shared flag as it stands after this id's CPE test,
                            // which an earlier id may already have turned on.
                            objParseOval.AnalysisOvalData(strOvalNumber, bV2FlagSame);

                            // V2モードだがOVALIDがV2判定対応していない場合は、V2モードをオフにする
                            if (!objParseOval.GetV2ModeResult())
                            {
                                // The value left after the last related id is the one used for
                                // every related finding evaluated later for this item.
                                bV2FlagSame = false;
                            }

                            //正常に判定する事が出来た場合は、そのOVALID番号をリストに格納する
                            bResult = objParseOval.GetDefinitionResult(strOvalNumber);
                            if (bResult)
                            {
                                // A duplicate id is added twice here. mapCpeTitle simply gets the
                                // same CPE again.
                                listDefOvalId.Add(strOvalNumber);
                                mapCpeTitle[strOvalNumber] = strSameCpe;
                            }
                        }
                    }

                    //OVAL脆弱性リストファイルをHTTPサーバから取得する
                    b64flg = false;
                    // Repeats the two-pass request of the inventory loop with internalType set to
                    // "vulnerability".
                    do
                    {
                        mapParam.Clear();

                        strTmp = confFileReader.GetElementValueByTagName("common", "domain");
                        mapParam["domain"] = strTmp;

                        strTmp = confFileReader.GetElementValueByTagName("common", "servlet");
                        mapParam["servlet"] = strTmp;

                        mapParam["ques"] = "?";

                        strTmp = confFileReader.GetElementValueByTagName("ovallist", "methodname");
                        mapParam["method"] = strTmp;

                        strTmp = confFileReader.GetElementValueByTagName("ovallist", "lang");
                        mapParam["lang"] = strTmp;
                        mapParam["internalType"] = "vulnerability";

                        string strPlatform = "";
                        for (int iLoopPlatform = 0; iLoopPlatform < listPlatform.Count; iLoopPlatform++)
                        {
                            strPlatform = strPlatform + listPlatform[iLoopPlatform] + ",";
                        }
                        strPlatform = strPlatform.Substring(0, strPlatform.Length - 1);
                        mapParam["platform"] = strPlatform;

                        mapParam["cpeName"] = strCpe;

                        // No null test is needed. The same CPE already gave a non-null edition in
                        // the inventory loop, which would have thrown otherwise.
                        string strEdition = GetEditionInCpe(strTmpCpe);

                        if (b64flg == true)
                        {
                            if (strEdition.IndexOf("x64") != -1)
                            {
                                if (strEdition.Contains("32"))
                                {
                                    strEdition = "x32-wow64";
                                }
                                else
                                {
                                    strEdition = "wow64";
                                }
                            }
                            else
                            {
                                if (strEdition.Contains("32"))
                                {
                                    strEdition = "x32-x64";
                                }
                                else
                                {
                                    strEdition = "x64";
                                }
                            }
                        }

                        mapParam["mode"] = strEdition;

                        string strGetParamOvalList = requestUrl.CreateURL(mapParam);
                        nExitCode = 10;
                        StringBuilder sbOvalList = objGetResponse.GetResponseOval(strGetParamOvalList);


                        //OVAL脆弱性リストファイルが正常値か確認する
                        nExitCode = 2;
                        ParseOvalList objParseOvalList = new ParseOvalList();

                        // The first pass checks status with mode 2 and the wow64 or x64 pass with
                        // mode 1.
                        if (b64flg)
                        {
                            objParseOvalList.CheckStatus(sbOvalList, 1);
                        }
                        else
                        {
                            objParseOvalList.CheckStatus(sbOvalList, 2);
                        }

                        //OvalListファイルを解析する
                        nExitCode = 2;

                        // Only the first pass clears the lists, discarding the inventory ids, so
                        // the second pass appends to the vulnerability ids rather than replacing
                        // them.
                        if (!b64flg)
                        {
                            listOvalIdCheck.Clear();
                            listOvalId.Clear();
                        }

                        // As in the inventory loop, listOvalId holds only the current pass, and
                        // listOvalIdCheck gathers both.
                        listOvalId = objParseOvalList.OvalListXML(sbOvalList);


                        for (int iLoop = 0; iLoop < listOvalId.Count; iLoop++)
                        {
                            listOvalIdCheck.Add(listOvalId[iLoop]);
                        }

                        if (strEdition.IndexOf("x64") != -1 || strEdition.IndexOf("wow64") != -1)
                        {
                            if (b64flg == false)
                            {
                                b64flg = true;
                            }
                            else
                            {
                                b64flg = false;
                            }
                        }
                    } while (b64flg);

                    // Vulnerability definitions whose CPE version equals the selected product's
                    // version give the item's result. When several match, each overwrites the
                    // previous, so the last matching id wins.
                    for (int iLoopOvalId = 0; iLoopOvalId < listOvalIdCheck.Count; iLoopOvalId++)
                    {
                        // Each vulnerability id is downloaded and parsed here, and again in the
                        // related-finding loop below.
                        string strOvalNumber = listOvalIdCheck[iLoopOvalId];

                        //OVALデータファイルをHTTPサーバから取得する
                        mapParam.Clear();

                        strTmp = confFileReader.GetElementValueByTagName("common", "domain");
                        mapParam["domain"] = strTmp;

                        strTmp = confFileReader.GetElementValueByTagName("common", "servlet");
                        mapParam["servlet"] = strTmp;

                        mapParam["ques"] = "?";

                        strTmp = confFileReader.GetElementValueByTagName("ovaldata", "methodname");
                        mapParam["method"] = strTmp;

                        mapParam["ovalId"] = strOvalNumber;

                        strTmp = confFileReader.GetElementValueByTagName("ovaldata", "lang");
                        mapParam["lang"] = strTmp;

                        string strGetParamOvalData = requestUrl.CreateURL(mapParam);
                        nExitCode = 10;
                        sbOval = objGetResponse.GetResponseOval(strGetParamOvalData);

                        //Ovalファイルが正常値か確認する
                        nExitCode = 2;
                        objParseOval = new ParseOval(sbOval);
                        objParseOval.CheckError();

                        //設定した製品名とCPE名が等しい物を検索する。Platform情報も取得
                        string strTmpIdCpe = objParseOval.GetJvnmetaRefid(strOvalNumber);
                        if (strTmpIdCpe == null)
                        {
                            string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");
                            
                            throw new VelriVanException("VC030006", errmsg);
                        }
                        // This is the vulnerability definition's version, taken from field index 4
                        // of its own CPE.
                        string sNewVersionOval = GetNewVersionInCpe(strTmpIdCpe);
                        if (sNewVersionOval == null)
                        {
                            string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");
                            
                            throw new VelriVanException("VC030006", errmsg);
                        }

                        //比較元製品と比較先製品の比較
                        if (sNewVersion.Equals(sNewVersionOval))
                        {
                            // Analysis and the lookups after it run at phase 10. A missing title
                            // or URL is therefore reported with code 10.
                            nExitCode = 10;
                            // Evaluated with the selected product's V2 setting, not the related
                            // products' setting.
                            objParseOval.AnalysisOvalData(strOvalNumber, bV2Flag);

                            //判定結果が正しい物として取得
                            Boolean bOvalAnaResult = objParseOval.GetDefinitionResult(strOvalNumber);
                            // A match whose definition evaluates false still writes false here,
                            // overwriting a true result from an earlier match.
                            mapSelectItemCheckResult[strItemNumber] = bOvalAnaResult;

                            //探索値取得
                            string strValue = objParseOval.GetPCValue(strOvalNumber);
                            mapSelectItemCheckValue[strItemNumber] = strValue;

                            //脆弱性名称取得
                            string strTitle = objParseOval.GetJvnmetaTitle(strOvalNumber);
                            if (strTitle == null)
                            {
                                string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");
                                
                                throw new VelriVanException("VC030006", errmsg);
                            }
                            mapSelectItemCheckTitle[strItemNumber] = strTitle;

                            //脆弱性詳細取得
                            string strUrl = objParseOval.GetJvnmetaRefurl(strOvalNumber);
                            if (strUrl == null)
                            {
                                string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");
                                
                                throw new VelriVanException("VC030006", errmsg);
                            }
                            mapSelectItemCheckUrl[strItemNumber] = strUrl;

                            // Written on every match, so the item's mode reflects bV2Flag even
                            // when no register lists are stored.
                            mapV2Mode[strItemNumber] = bV2Flag;

                            // Register lists are stored only in V2 mode. Otherwise any lists left
                            // from an earlier matching id stay in place.
                            if (bV2Flag)
                            {
                                mapRegValueList[strItemNumber] = objParseOval.GetPCRegValueList();
                                mapRegResultList[strItemNumber] = objParseOval.GetPCRegResultList();
                            }
                        }
                    }

                    // 比較結果も業務ルールに別実施
                    foreach (string strOvalNumber in listOvalIdCheck)
                    {
                        //OVALデータファイルをHTTPサーバから取得する
                        mapParam.Clear();

                        // This pass handles the ids whose version differs from the product's. It
                        // checks whether they belong to a related product found installed.
                        strTmp = confFileReader.GetElementValueByTagName("common", "domain");
                        mapParam["domain"] = strTmp;

                        strTmp = confFileReader.GetElementValueByTagName("common", "servlet");
                        mapParam["servlet"] = strTmp;

                        mapParam["ques"] = "?";

                        strTmp = confFileReader.GetElementValueByTagName("ovaldata", "methodname");
                        mapParam["method"] = strTmp;

                        mapParam["ovalId"] = strOvalNumber;

                        strTmp = confFileReader.GetElementValueByTagName("ovaldata", "lang");
                        mapParam["lang"] = strTmp;

                        string strGetParamOvalData = requestUrl.CreateURL(mapParam);
                        nExitCode = 10;
                        sbOval = objGetResponse.GetResponseOval(strGetParamOvalData);

                        //Ovalファイルが正常値か確認する
                        nExitCode = 2;
                        objParseOval = new ParseOval(sbOval);
                        objParseOval.CheckError();

                        //設定した製品名とCPE名が等しい物を検索する。Platform情報も取得
                        nExitCode = 10;
                        string strTmpIdCpe = objParseOval.GetJvnmetaRefid(strOvalNumber);
                        if (strTmpIdCpe == null)
                        {
                            string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");
                            throw new VelriVanException("VC030006", errmsg);
                        }
                        // The version is extracted again because this loop parses every definition
                        // anew.
                        string sNewVersionOval = GetNewVersionInCpe(strTmpIdCpe);
                        if (sNewVersionOval == null)
                        {
                            string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");
                            throw new VelriVanException("VC030006", errmsg);
                        }

                        //比較元製品と比較先製品の比較
                        if (!sNewVersion.Equals(sNewVersionOval))
                        {
                            // A definition with a different version counts as a related finding
                            // only when its full CPE equals the CPE of a related inventory
                            // definition that evaluated true. With no such definitions, nothing is
                            // recorded.
                            Boolean bSameCpe = false;
                            foreach (string sOvalId in listDefOvalId)
                            {
                                // mapCpeTitle holds an entry for every id in listDefOvalId, since
                                // both are filled together.
                                string strTitleOval = mapCpeTitle[sOvalId];

                                // Compares the complete CPE string, version and edition fields
                                // included, not just the product prefix.
                                if (strTmpIdCpe.Equals(strTitleOval))
                                {
                                    bSameCpe = true;
                                    break;
                                }
                            }

                            if (bSameCpe)
                            {
                                // Across several selected items the same id can be added again.
                                // mapProductSameCheck then keeps only the last item.
                                listProductSameCheck.Add(strOvalNumber);
                                mapProductSameCheck[strOvalNumber] = strItemNumber;
                                // Related findings use the shared bV2FlagSame, which reflects the
                                // related-product pass as a whole rather than this one id.
                                objParseOval.AnalysisOvalData(strOvalNumber, bV2FlagSame);

                                // Result, value and title are keyed by OVAL id. A second finding
                                // with the same id replaces the first one's entries.
                                mapSelectItemSameCheckResult[strOvalNumber] = objParseOval.GetDefinitionResult(strOvalNumber);
                                mapSelectItemSameCheckValue[strOvalNumber] = objParseOval.GetPCValue(strOvalNumber);

                                string strTitle = objParseOval.GetJvnmetaTitle(strOvalNumber);
                                if (strTitle == null)
                                {
                                    string errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC030006");
                                    throw new VelriVanException("VC030006", errmsg);
                                }
                                mapSelectItemSameCheckTitle[strOvalNumber] = strTitle;

                                // Shares mapV2Mode with the item-id entries, so GetV2ModeProduct
                                // answers for both kinds of key.
                                mapV2Mode[strOvalNumber] = bV2FlagSame;

                                if(bV2FlagSame)
                                {
                                    mapSameRegValueList[strOvalNumber] = objParseOval.GetPCRegValueList();
                                    mapSameRegResultList[strOvalNumber] = objParseOval.GetPCRegResultList();
                                }
                            }
                        }
                                
                    }
                }

                // Reached only when every selected item finished. Results written for earlier
                // items stay in place if a later item throws.
                nExitCode = 0;
            }
            catch (VelriVanException ex)
            {

                // An exception that already carries a non-zero exit code keeps it. Only a zero
                // code is replaced by the current phase code.
                if (ex.ExitCode == 0)
                {
                    ex.ExitCode = nExitCode;
                }
                throw ex;

            }
        }


        /// <summary>
        /// CheckStart の結果から、製品のチェック結果（1：最新、2：最新ではない、3：未インストール）と付加情報を求める
        /// </summary>
        /// <param name="item">製品名</param>
        /// <param name="strVersionDetail">検証詳細結果（"1"の場合はバージョンを表示しない）</param>
        /// <param name="strCsvDescription">付加情報（求めない場合はnull）</param>
        /// <returns>チェック結果</returns>
        public int GetProductCheckResult(string item, string strVersionDetail, out string strCsvDescription)
        {
            // nResult is the returned code and may change with related findings. nItemResult keeps
            // the item's own code and decides which parts of the description are built.
            int nResult = 0;
            int nItemResult = 0;
            strCsvDescription = null;

            // Worked cases: if the own definition is false or was never checked, the code is 3. If
            // it is installed and a matching vulnerability definition evaluated true, the code is
            // 1. If it is installed with no match or a false match, the code is 2.
            if (GetProductInstalled(item) == null)
            {
                nItemResult = 3;
                nResult = 3;
            }
            else if (GetSelectItemCheckResult(item))
            {
                nItemResult = 1;
                nResult = 1;
            }
            else
            {
                nItemResult = 2;
                nResult = 2;
            }

            // Indexed directly, so an item whose version policy was never set throws
            // KeyNotFoundException.
            String strPolicy = mapVersionPolicy[item];

            if (strPolicy.Equals("1"))
            {
                // check same product's result one at a time
                foreach(String itemInner in GetListProductSameCheck())
                {
                    // For each related finding of this item: a 3 becomes 1 or 2 by the finding's
                    // result, and a 1 becomes 2 on a false finding. Trace for findings true then
                    // false: 3, then 1, then 2.
                    String strValue = GetProductSameCheck(itemInner);

                    if (item.Equals(strValue))
                    {
                        bool blResult = GetSelectItemSameCheckResult(itemInner);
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
                    // With this policy, a missing product returns 3 and an empty description if
                    // nothing related was found. Any related finding changes the code to 2,
                    // whatever that finding's own result.
                    strCsvDescription = "";
                    // for check unknown
                    foreach(String itemInner in GetListProductSameCheck())
                    {
                        String strValue = GetProductSameCheck(itemInner);
                        if (item.Equals(strValue))
                        {
                            nResult = 2;
                        }
                    }
                }
            }

            // A code still at 3 skips the description, so strCsvDescription stays null under
            // policy "1" and "" otherwise.
            if (nResult != 3)
            {
                bool isVersionNumberDisplay = true;
                // strVersionDetail must not be null, since Equals is called on it.
                if (strVersionDetail.Equals("1"))
                {
                    isVersionNumberDisplay = false;
                }

                String strDisplay = "";
                // Without V2 mode the item's own part reads: the ok or ng label, a space, the
                // version and a space if shown, then the title.
                if (nItemResult != 3 && !GetV2ModeProduct(item))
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
                        String version = GetSelectItemCheckValue(item);
                        if (!String.IsNullOrEmpty(version))
                        {
                            strDisplay = strDisplay + version + " ";
                        }
                    }

                    String strDescription = GetSelectItemCheckTitle(item);
                    if (strDescription != null)
                    {
                        strDisplay += strDescription;
                    }
                }
                // Can run even when nItemResult is 3, because CheckStart records V2 mode for a
                // matched vulnerability definition whether or not the product was installed.
                if (GetV2ModeProduct(item))
                {
                    List<String> listValue = GetRegValueList(item);
                    Dictionary<String, int> mapResult = GetRegResultList(item);
                    for (int i = 0; i < listValue.Count; i++)
                    {
                        String strValue = listValue[i];
                        // Every value in the list is expected as a key in the result map.
                        // CheckStart stores both from the same definition.
                        int nResultInner = mapResult[strValue];
                        if (nResultInner == 1)
                        {
                            strDisplay = strDisplay + confFileReader.GetElementValueByTagName("checkresult", "resultok") + " ";
                        }
                        else if (nResultInner == 2)
                        {
                            strDisplay = strDisplay + confFileReader.GetElementValueByTagName("checkresult", "resultng") + " ";
                            // Under policy "1", one ng entry makes the code 2 even when the item
                            // and all related findings were ok.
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
                        // Trace for values "1.0" with code 1 and "2.0" with code 2: the text
                        // becomes the ok label, "1.0", the title, then the ng label, "2.0", the
                        // title, separated by single spaces.
                        if (isVersionNumberDisplay)
                        {
                            strDisplay = strDisplay + strValue + " ";
                        }
                        String strDescription = GetSelectItemCheckTitle(item);
                        if (strDescription != null)
                        {
                            strDisplay += strDescription;
                        }
                        // Adds a separating space except after the last entry. A skipped last
                        // entry leaves the previous entry's trailing space in place.
                        if (i+1 != listValue.Count) 
                        {
                            strDisplay += " ";
                        }
                    }
                }

                // Related findings are appended after the item's own part, each preceded by a
                // space when the item was installed.
                foreach(String itemInner in GetListProductSameCheck())
                {
                    String strValue = GetProductSameCheck(itemInner);
                    if (item.Equals(strValue))
                    {
                        if (nItemResult != 3)
                        {
                            strDisplay += " ";
                        }

                        // Each related finding is shown according to its own V2 mode, read by its
                        // OVAL id.
                        if (!GetV2ModeProduct(itemInner))
                        {
                            if (GetSelectItemSameCheckResult(itemInner))
                            {
                                strDisplay = strDisplay + confFileReader.GetElementValueByTagName("checkresult", "resultok") + " ";
                            }
                            else
                            {
                                strDisplay = strDisplay + confFileReader.GetElementValueByTagName("checkresult", "resultng") + " ";
                            }
                            if (isVersionNumberDisplay)
                            {
                                // Appends the value even when it is null or empty, unlike the
                                // item's own version, which is tested first.
                                strDisplay = strDisplay + GetSelectItemSameCheckValue(itemInner) + " ";
                            }
                            String strDescription = GetSelectItemSameCheckTitle(itemInner);
                            strDisplay += strDescription;
                        }
                        else
                        {
                            List<String> listValue = GetSameRegValueList(itemInner);
                            Dictionary<String, int> mapResult = GetSameRegResultList(itemInner);
                            for (int i = 0; i < listValue.Count; i++)
                            {
                                String strRegValue = listValue[i];
                                int nResultInner = mapResult[strRegValue];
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
                                String strDescription = GetSelectItemSameCheckTitle(itemInner);
                                strDisplay += strDescription;
                                if (i + 1 != listValue.Count)
                                {
                                    strDisplay += " ";
                                }
                            }
                        }
                    }
                }

                // The description is assigned only here, so for codes 1 and 2 it replaces the
                // empty string set in the other branch.
                strCsvDescription = strDisplay;
            }

            return nResult;
        }

        /// <summary>
        /// Reads "v2_mode1", "v2_mode2" and onward until a lookup throws. Any exception ends the
        /// list silently, so a configuration read failure looks the same as having no more entries.
        /// Returns null rather than an empty list when nothing was read.
        /// </summary>
        private List<string> CreateV2ModeProduct()
        {
            List<string> listV2ModeValue = new List<string>();
            try
            {
                int i = 1;
                while (true)
                {
                    // Keys are tried as "v2_mode1", "v2_mode2" and so on, so a gap in the
                    // numbering ends the list at the gap.
                    string strLoopTmp = "v2_mode" + i;
                    string strTmpV2ModeCpe = confFileReader.GetElementValueByTagName("v2modecpe", strLoopTmp);
                    listV2ModeValue.Add(strTmpV2ModeCpe);
                    i++;
                }
            }
            catch
            {
            }
            if(listV2ModeValue.Count == 0)
            {
                return null;
            }
            return listV2ModeValue;
        }

        /// <summary>
        /// Keeps the first four colon-separated fields. For "cpe:/a:vendor:product:1.0" this gives
        /// "cpe:/a:vendor:product". Returns null when there are fewer than four.
        /// </summary>
        public string GetProductStringInCpe(string strCpe)
        {
            string returnCpe = null;
            // Splitting "cpe:/a:vendor:product:1.0" on ':' gives "cpe", "/a", "vendor", "product"
            // and "1.0".
            string[] strArrayCpe = strCpe.Split(':');
            if (strArrayCpe.Length >= 4 && strArrayCpe[0] != null && strArrayCpe[1] != null && strArrayCpe[2] != null && strArrayCpe[3] != null)
            {
                returnCpe = strArrayCpe[0] + ":" + strArrayCpe[1] + ":" + strArrayCpe[2] + ":" + strArrayCpe[3];
            }
            return returnCpe;
        }

        /// <summary>
        /// Field index 4, for example "1.0" from "cpe:/a:vendor:product:1.0". Returns null when the
        /// CPE has fewer than five fields.
        /// </summary>
        private string GetNewVersionInCpe(string strCpe)
        {
            string returnCpe = null;
            string[] strArrayCpe = strCpe.Split(':');
            // For "cpe:/a:vendor:product" there are only four fields, so null is returned and
            // CheckStart throws VC030006.
            if(strArrayCpe.Length >= 5 && strArrayCpe[4] != null)
            {
                returnCpe = strArrayCpe[4];
            }

            return returnCpe;
        }

        /// <summary>
        /// Takes the seventh colon field, splits it on '~', and returns the piece at index 4. For
        /// "cpe:/a:v:p:1.0:u:~~~~x64~~" this gives "x64". Returns null when either part is too
        /// short.
        /// </summary>
        private string GetEditionInCpe(string strCpe)
        {
            string returnCpe = null;
            string[] strArrayCpe = strCpe.Split(':');
            // A CPE like "cpe:/a:v:p:1.0" has only five fields and gives null, which CheckStart
            // reports as VC030006.
            if (strArrayCpe.Length < 7)
            {
                return returnCpe;
            }
            string[] strArrayEditionCpe = strArrayCpe[6].Split('~');
            // A seventh field like "~x64" splits into only two pieces, so no edition is found.
            if (strArrayEditionCpe.Length < 5)
            {
                return returnCpe;
            }
            returnCpe = strArrayEditionCpe[4];

            return returnCpe;
        }
    }
}
