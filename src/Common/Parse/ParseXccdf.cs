/*
 * Parses an XCCDF benchmark XML into lookup tables keyed by product item name. The constructor
 * loads the text into doc, or stops early when the input is null. CheckError then checks the
 * response status, and ParseXccdfXML walks Benchmark, Profile selects, Groups and Rules. For each
 * selected rule it finds the matching Value through check-export and fills the tables, after which
 * the getters return an entry or null. Almost every structural problem throws VelriVanException
 * with ERRMSG_030021. When several rules share an item name, some tables keep the first rule's
 * data and others the last.
 */
using Jp.Velrivan.Checker.Common.Util;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Jp.Velrivan.Checker.Common.Parse
{
    /// <summary>    
    /// XCCDF解析クラス
    /// </summary>
    /// 
    /// <remarks>
    /// 
    /// OVAL使用xml（GetOvalModel）の解析処理を行う場合に使用するクラス
    /// <para>
    /// [利用手順]<br />
    /// </para>
    /// </remarks>
    public class ParseXccdf : ParseResponse
    {
        /// <summary>
        /// Holds the id attribute of the first Benchmark element and stays null until ParseXccdfXML
        /// sets it. It picks the matching Profile in SetSelectIdref and the matching value selector
        /// in SetMapRecValue.
        /// </summary>
        private string benchmarkId;
         
        /// <summary>
        /// Stores the reader passed to the constructor, including a null one, unchanged.
        /// </summary>
        protected internal SysConfXMLReader confFileReader = null;
        
        //製品項目
        private List<string> listProductItemName;
        
        //Value値
        private Dictionary<string, string> mapRecommendValue;
        
        //Value 演算タイプ
        private Dictionary<string, string> mapCompType;
        
        //Value 演算子
        private Dictionary<string, string> mapCompOperator;
        
        //チェックContentURL（OVAL定義XML格納URL）
        private Dictionary<string, string> mapOvalURL;
        
        //ルールタイトル
        private Dictionary<string, string> mapRuleTitle;
        
        //ルールID
        private string strRuleId;
        /// <summary>
        /// Is filled from the scratch field strRuleId, which GetValuePos writes for the current
        /// rule. A later rule with the same item name overwrites the earlier entry.
        /// </summary>
        private Dictionary<string, string> mapRuleId;
        
        //ValueID
        private string strValueId;
        /// <summary>
        /// Is filled from the scratch field strValueId, which GetValuePos sets when it finds the
        /// matching Value. Later rules with the same item name overwrite it.
        /// </summary>
        private Dictionary<string, string> mapValueId;

        //以下項目追加　Ver1.6.0対応
        
        //検証基準
        private Dictionary<string, string> mapVerPolicy;

        //検証詳細結果
        private Dictionary<string, string> mapVerDetail;

        //チェックコンテンツ名
        private Dictionary<string, string> mapCheckcontentrefName;
        
        /// <summary>
        /// 製品リスト項目名を取得する処理を実行する。
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        ///
        /// <returns>
        /// 製品リスト項目名
        /// </returns>
        public List<string> GetListProductItemName()
        {
            // Returns the field itself, so callers see and can change the live list. Names are in
            // order of first appearance. The list is empty until ParseXccdfXML adds items.
            return listProductItemName;
        }

        /// <summary>
        /// Value(推奨値)を取得する処理を実行する。
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <param name="chkItemName">製品項目名</param>
        /// 
        /// <returns>
        /// Value(推奨値)
        /// </returns>
        public String GetRecValue(String chkItemName)
        {
            // Checking ContainsKey first turns an unknown item name into a null result instead of
            // a KeyNotFoundException. The other getters follow the same pattern.
            if (!mapRecommendValue.ContainsKey(chkItemName))
            {
                return null;
            }
            // The stored value comes from the first value element whose selector equals the
            // Benchmark id. It is taken from the first rule with this item name that has one.
            return mapRecommendValue[chkItemName];
        }

        /// <summary>
        /// Value 演算タイプを取得する処理を実行する。
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <param name="chkItemName">製品項目名</param>
        /// 
        /// <returns>
        /// Value 演算タイプ
        /// </returns>
        public String GetCompType(String chkItemName)
        {
            if (!mapCompType.ContainsKey(chkItemName))
            {
                return null;
            }
            // The first rule seen for an item name decides this value, because SetMapCompType
            // never overwrites it.
            return mapCompType[chkItemName];
        }

        /// <summary>
        /// Value 演算子を取得する処理を実行する。
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <param name="chkItemName">製品項目名</param>
        /// 
        /// <returns>
        /// Value 演算子比較対象情報
        /// </returns>
        public String GetCompOperator(String chkItemName)
        {
            if (!mapCompOperator.ContainsKey(chkItemName))
            {
                return null;
            }
            // As with the type, the first rule seen for the item name keeps its operator
            // attribute, which is an empty string when the Value has no operator.
            return mapCompOperator[chkItemName];
        }

        /// <summary>
        /// チェックContentURL（OVAL定義XML格納URL）取得
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <param name="chkItemName">製品項目名</param>
        /// 
        /// <returns>
        /// チェックContentURL（OVAL定義XML格納URL）
        /// </returns>
        public String GetOvalURL(String chkItemName)
        {
            if (!mapOvalURL.ContainsKey(chkItemName))
            {
                return null;
            }
            // The first rule seen for the item name supplies this href.
            return mapOvalURL[chkItemName];
        }

        /// <summary>
        /// ルールタイトル取得
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <param name="chkItemName">製品項目名</param>
        /// 
        /// <returns>
        /// ルールタイトル
        /// </returns>
        public String GetRuleTitle(String chkItemName)
        {
            if (!mapRuleTitle.ContainsKey(chkItemName))
            {
                return null;
            }
            // Rules that share an item name overwrite each other here, so the title comes from the
            // last such rule.
            return mapRuleTitle[chkItemName];
        }

        /// <summary>
        /// ルールID取得
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <param name="chkItemName">製品項目名</param>
        /// 
        /// <returns>
        /// ルールID
        /// </returns>
        public String GetRuleId(String chkItemName)
        {
            if (!mapRuleId.ContainsKey(chkItemName))
            {
                return null;
            }
            // The last rule with this item name wins. The id is read in GetValuePos only after a
            // check-export element was found.
            return mapRuleId[chkItemName];
        }

        /// <summary>
        /// ValueID取得
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <param name="chkItemName">製品項目名</param>
        /// 
        /// <returns>
        /// ValueID
        /// </returns>
        public String GetValueId(String chkItemName)
        {
            if (!mapValueId.ContainsKey(chkItemName))
            {
                return null;
            }
            // The value is the id of the Value element that GetValuePos matched, and the last rule
            // with this item name wins.
            return mapValueId[chkItemName];
        }

        /// <summary>
        /// 検証基準取得
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <param name="chkItemName">製品項目名</param>
        /// 
        /// <returns>
        /// 検証基準
        /// </returns>
        public String GetMapVerPolicy(String chkItemName)
        {
            if (!mapVerPolicy.ContainsKey(chkItemName))
            {
                return null;
            }
            // Returns the type attribute of jvndef:display_policy from the last rule with this
            // item name.
            return mapVerPolicy[chkItemName];
        }

        /// <summary>
        /// 検証詳細結果取得
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <param name="chkItemName">製品項目名</param>
        /// 
        /// <returns>
        /// 検証詳細結果
        /// </returns>
        public String GetVerDetail(String chkItemName)
        {
            if (!mapVerDetail.ContainsKey(chkItemName))
            {
                return null;
            }
            // Returns the type attribute of jvndef:display_detail from the last rule with this
            // item name.
            return mapVerDetail[chkItemName];
        }

        /// <summary>
        /// チェックコンテンツ名
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <param name="chkItemName">製品項目名</param>
        /// 
        /// <returns>
        /// チェックコンテンツ名
        /// </returns>
        public String GetCheckcontentrefName(String chkItemName)
        {
            if (!mapCheckcontentrefName.ContainsKey(chkItemName))
            {
                return null;
            }
            // Is written in SetMapOvalURL together with the href, so it has an entry exactly when
            // GetOvalURL does, and both come from the same rule.
            return mapCheckcontentrefName[chkItemName];
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>　
        public ParseXccdf(
            StringBuilder xmlResponse, 
            SysConfXMLReader fileReader)
        {
            // メンバ変数初期化
            benchmarkId = null;
            // All tables are created before the null check, so the getters work and return null or
            // empty even when no XML was given.
            listProductItemName = new List<string>();
            mapRecommendValue = new Dictionary<string, string>();
            mapCompType = new Dictionary<string, string>();
            mapCompOperator = new Dictionary<string, string>();
            mapOvalURL = new Dictionary<string, string>();
            mapRuleTitle = new Dictionary<string, string>();
            mapRuleId = new Dictionary<string, string>();
            mapValueId = new Dictionary<string, string>();
            mapVerPolicy = new Dictionary<string, string>();
            mapVerDetail = new Dictionary<string, string>();
            mapCheckcontentrefName = new Dictionary<string, string>();

            // The reader is stored before the early return, so it is set even for null input.
            confFileReader = fileReader;

            // On this path xmlReaderErr and doc stay null. CheckError and ParseXccdfXML both use
            // doc, so callers must not run them for such an instance.
            if (xmlResponse == null)
            {
                // ガイドラインから取得したOVAL情報が０件の場合
                return;
            }

            // エラーメッセージ取得用クラスのインスタンス取得
            xmlReaderErr = new ErrConfXMLReader("CONF\\errMsg.xml");

            //XML解析
            try
            {
                doc = new System.Xml.XmlDocument();
                // A null XmlResolver stops LoadXml from fetching external DTDs or entities, so
                // loading never reaches out to files or the network.
                doc.XmlResolver = null;
                // Any load error, such as malformed XML, is caught below and re-thrown as
                // ERRMSG_030022. The original exception is not kept.
                doc.LoadXml(xmlResponse.ToString());
            }
            catch (Exception)
            {
                // 例外通知
                throw new VelriVanException(Constants.ERRMSG_030022, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030022));
            }
        }

        /// <summary>
        /// エラーチェック
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        public void CheckError()
        {
            // Reads the status:Status element of doc that the constructor loaded, which fills
            // retCd, errCd, errMsg and totalResRet.
            CheckStatus();    //Status情報解析

            // An error status passes through the response's own code and message. Otherwise a
            // totalResRet of 0 throws ERRMSG_030020. This also happens when there is no
            // status:Status element, because totalResRet then keeps its initial 0.
            if (retCd == 1)
            {
                // 例外通知
                throw new VelriVanException(errCd, errMsg, 11);
            }
            else if (totalResRet == 0)
            {
                // 例外通知
                throw new VelriVanException(Constants.ERRMSG_030020, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030020), 1);
            }
        }
        
        /// <summary>
        ///  XCCDF解析処理
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        public void ParseXccdfXML()
        {
            // The whole document is searched and only the first Benchmark is used. Without one,
            // the else branch throws ERRMSG_030021.
            XmlNodeList benchNodeList = doc.GetElementsByTagName("Benchmark");

            // benchmarkId must be set before SetSelectIdref runs, because that method compares
            // Profile ids against it.
            if (0 < benchNodeList.Count && benchNodeList.Item(0).NodeType == System.Xml.XmlNodeType.Element)
            {
                // Benchmarkノード
                benchmarkId = ((System.Xml.XmlElement)benchNodeList.Item(0)).GetAttribute("id");

                // <select>要素ID
                List<string> selectIdRefList = SetSelectIdref(benchNodeList);

                // Groupノード要素取得
                XmlNodeList groupNodeList = ((System.Xml.XmlElement)benchNodeList.Item(0)).GetElementsByTagName("Group");
                // Groupノード毎に処理
                for (int i = 0; i < groupNodeList.Count; i++)
                {
                    // When no rule is selected, every Group is skipped and parsing ends with empty
                    // tables and no error.
                    if (selectIdRefList.Count != 0)
                    {
                        if (groupNodeList.Item(i).NodeType == System.Xml.XmlNodeType.Element)
                        {
                            // Valueノード要素取得
                            XmlNodeList valueNodeList = ((System.Xml.XmlElement)groupNodeList.Item(i)).GetElementsByTagName("Value");
                            // Ruleノード要素取得
                            XmlNodeList ruleNodeList = ((System.Xml.XmlElement)groupNodeList.Item(i)).GetElementsByTagName("Rule");

                            // Each Group must hold as many Value elements as Rule elements. For
                            // example, 2 and 2 pass, while 2 Values and 3 Rules throw
                            // ERRMSG_030021.
                            if (valueNodeList.Count == ruleNodeList.Count)
                            {
                                // Ruleノード要素取得
                                for (int j = 0; j < ruleNodeList.Count; j++)
                                {
                                    if (ruleNodeList.Item(j).NodeType == System.Xml.XmlNodeType.Element)
                                    {
                                        // Rules whose id is not among the selected idrefs are
                                        // skipped without error.
                                        if (selectIdRefList.Contains(((System.Xml.XmlElement)ruleNodeList.Item(j)).GetAttribute("id")))
                                        {
                                            // インスタンス初期化
                                            strRuleId = "";
                                            // The scratch ids are reset for each rule so that
                                            // values from the previous rule cannot leak.
                                            // GetValuePos fills them in again, and the tables copy
                                            // them after SetListCheckItemName returns.
                                            strValueId = "";

                                            // Value位置取得
                                            int valuePos = GetValuePos(valueNodeList, ruleNodeList, j);

                                            // GetValuePos already throws when no Value matches, so
                                            // this check mainly guards the element type of the
                                            // found Value before the tables are filled.
                                            if (valueNodeList.Count != 0 && valueNodeList.Item(valuePos).NodeType == System.Xml.XmlNodeType.Element)
                                            {

                                                // 製品項目名取得
                                                string chkItemName = SetListCheckItemName(ruleNodeList, j);

                                                // Value値取得
                                                SetMapRecValue(valueNodeList, valuePos, chkItemName);
                                                // Value 演算タイプ
                                                SetMapCompType(valueNodeList, valuePos, chkItemName);
                                                // Value 演算子
                                                SetMapCompOper(valueNodeList, valuePos, chkItemName);
                                                // ルールID取得
                                                mapRuleId[chkItemName] = strRuleId;
                                                // ValueID取得
                                                mapValueId[chkItemName] = strValueId;
                                                // チェックContentURL（OVAL定義XML格納URL）取得
                                                SetMapOvalURL(ruleNodeList, j, chkItemName);
                                                // ルールタイトル取得
                                                SetMapRuleTitle(ruleNodeList, j, chkItemName);
                                            }
                                            else
                                            {
                                                // ノードが存在しない
                                                throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
                                    }
                                }

                            }
                            else
                            {
                                throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
                            }
                        }
                        else
                        {
                            throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
                        }
                    }
                }
            }
            else
            {
                // A document with no Benchmark element ends here.
                throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
            }
        }

        /// <summary>
        /// 選択ルール一覧を取得
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <returns>
        /// 選択ルール一覧
        /// </returns>
        private List<string> SetSelectIdref(XmlNodeList benchNodeList)
        {
            // <select>要素ID
            List<string> selectIdRefList = new List<string>();

            // Profileノード要素取得
            XmlNodeList profileNodeList = ((System.Xml.XmlElement)benchNodeList.Item(0)).GetElementsByTagName("Profile");

            // Only a missing Profile throws. Profiles exist but none has an id equal to the
            // Benchmark id gives an empty list, and parsing then collects nothing.
            if (0 < profileNodeList.Count)
            {
                for (int i = 0; i < profileNodeList.Count; i++)
                {
                    // Every Profile with a matching id adds its selects, so several matching
                    // Profiles add up.
                    if (benchmarkId.Equals(((System.Xml.XmlElement)profileNodeList.Item(i)).GetAttribute("id")))
                    {
                        // <select>要素ID取得
                        XmlNodeList selectNodeList = ((System.Xml.XmlElement)profileNodeList.Item(i)).GetElementsByTagName("select");
                        if (0 < selectNodeList.Count)
                        {
                            for (int j = 0; j < selectNodeList.Count; j++)
                            {
                                if (selectNodeList.Item(j).NodeType == System.Xml.XmlNodeType.Element)
                                {
                                    // Duplicate idrefs are kept; Contains does not care about
                                    // them. A select with selected="false" deselects its rule.
                                    string selected = ((System.Xml.XmlElement)selectNodeList.Item(j)).GetAttribute("selected");
                                    // GetAttribute returns an empty string when selected is
                                    // missing, so a missing attribute counts as selected. Only the
                                    // literal "false" or "0" leave the rule out. For example,
                                    // selected="true" or no attribute adds the idref, and
                                    // selected="0" skips it.
                                    if (!selected.Equals("false") && !selected.Equals("0"))
                                    {
                                        // A select without idref adds an empty string, which
                                        // matches only a Rule whose id is also missing.
                                        selectIdRefList.Add(((System.Xml.XmlElement)selectNodeList.Item(j)).GetAttribute("idref"));
                                    }
                                }
                                else
                                {
                                    throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
            }
            return selectIdRefList;
        }


        /// <summary>
        /// Valueの位置を取得
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <returns>
        /// Valueの位置
        /// </returns>
        private int GetValuePos(XmlNodeList valueNodeList, XmlNodeList ruleNodeList, int itemPos)
        {
            // valuePos is an index into the Group's Value list. It is returned only when a Value's
            // id matches the check-export value-id.
            int valuePos = 0;
            String valueID = null;
            // check-export値を取得(ValueID)
            XmlNodeList checkNodeList = ((System.Xml.XmlElement)ruleNodeList.Item(itemPos)).GetElementsByTagName("check");
            // Only the first check element of the Rule, and the first check-export inside it, are
            // read.
            if (checkNodeList.Count != 0 && checkNodeList.Item(0).NodeType == System.Xml.XmlNodeType.Element)
            {
                checkNodeList = ((System.Xml.XmlElement)checkNodeList.Item(0)).GetElementsByTagName("check-export");
                if (checkNodeList.Count != 0 && checkNodeList.Item(0).NodeType == System.Xml.XmlNodeType.Element)
                {
                    // GetAttribute gives an empty string, never null, when value-id is missing. So
                    // valueID is null only when there is no check-export element, and an empty id
                    // then matches a Value without an id.
                    valueID = ((System.Xml.XmlElement)checkNodeList.Item(0)).GetAttribute("value-id");
                    //RuleIDを取得
                    strRuleId = ((System.Xml.XmlElement)ruleNodeList.Item(itemPos)).GetAttribute("id");
                }

                // A check without any check-export leaves valueID null and throws ERRMSG_030021.
                if (valueID == null)
                {
                    // ノードが存在しない
                    throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
                }
            }
            else
            {
                // ノードが存在しない
                throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
            }
            // Valueノード要素取得
            for (; valuePos < valueNodeList.Count; valuePos++)
            {
                // This is a linear search in document order, and the first Value whose id equals
                // valueID wins.
                if (valueNodeList.Item(valuePos).NodeType == System.Xml.XmlNodeType.Element)
                {
                    // Valueを判定
                    if (valueID.Equals(((System.Xml.XmlElement)valueNodeList.Item(valuePos)).GetAttribute("id")))
                    {
                        //ValueIDを取得
                        strValueId = ((System.Xml.XmlElement)valueNodeList.Item(valuePos)).GetAttribute("id");
                        break;
                    }
                }
            }
            // When no Value matched, the loop ends with valuePos equal to Count. For example, with
            // 3 Values, a match at index 1 returns 1, while no match gives 3 and throws.
            if (valuePos == valueNodeList.Count)
            {
                // ノードが存在しない
                throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
            }
            return valuePos;
        }

        /// <summary>
        /// 製品項目名、検証基準、検証詳細結果を取得する
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <returns>
        /// 製品項目名
        /// </returns>
        private String SetListCheckItemName(XmlNodeList ruleNodeList, int itemPos)
        {
            // The item name is the text of the first jvndef:title in the first
            // jvndef:display_units of the Rule. A missing element or an empty title throws
            // ERRMSG_030021.
            String chkItemName = null;
            // 製品項目名取得
            XmlNodeList displayUnitsNodeList = ((System.Xml.XmlElement)ruleNodeList.Item(itemPos)).GetElementsByTagName("jvndef:display_units");
            //ルールタイトル取得
            XmlNodeList titleNodeList;
            //検証基準取得
            XmlNodeList verpolicyNodeList;
            //検証詳細結果
            XmlNodeList verdetailNodeList;

            if (displayUnitsNodeList.Count != 0 && displayUnitsNodeList.Item(0).NodeType == System.Xml.XmlNodeType.Element)
            {
                titleNodeList = ((System.Xml.XmlElement)displayUnitsNodeList.Item(0)).GetElementsByTagName("jvndef:title");
                if (titleNodeList.Count != 0 && titleNodeList.Item(0).NodeType == System.Xml.XmlNodeType.Element)
                {
                    // FirstChild.Value gives the text only when the first child is a text-like
                    // node. For an element child it is null.
                    XmlNode childNode = ((System.Xml.XmlElement)titleNodeList.Item(0)).FirstChild;
                    if (childNode != null)
                    {
                        // 製品項目名取得
                        chkItemName = childNode.Value;
                        // Duplicate names are not added again, so rules that share a title share
                        // one entry in every table.
                        if (!listProductItemName.Contains(chkItemName))
                        {
                            // 製品項目一覧に項目名を追加
                            listProductItemName.Add(chkItemName);
                        }
                    }
                    else
                    {
                        throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
                    }
                }
                else
                {
                    throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
                }
            }
            else
            {
                throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
            }
            
            //検証基準取得
            verpolicyNodeList = ((System.Xml.XmlElement)ruleNodeList.Item(itemPos)).GetElementsByTagName("jvndef:display_policy");
            // Both jvndef:display_policy and jvndef:display_detail are required. Their type
            // attributes are stored with last-rule-wins, and a missing element throws
            // ERRMSG_030021.
            if (verpolicyNodeList.Count != 0 && verpolicyNodeList.Item(0).NodeType == System.Xml.XmlNodeType.Element)
            {
                // 検証基準取得
                mapVerPolicy[chkItemName] = ((System.Xml.XmlElement)verpolicyNodeList.Item(0)).GetAttribute("type");
            }
            else
            {
                throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
            }

            // 検証詳細結果
            verdetailNodeList = ((System.Xml.XmlElement)ruleNodeList.Item(itemPos)).GetElementsByTagName("jvndef:display_detail");
            if (verdetailNodeList.Count != 0 && verdetailNodeList.Item(0).NodeType == System.Xml.XmlNodeType.Element)
            {
                // 検証詳細結果取得
                mapVerDetail[chkItemName] = ((System.Xml.XmlElement)verdetailNodeList.Item(0)).GetAttribute("type");
            }
            else
            {
                throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
            }
            // The name returned here is the key that ParseXccdfXML uses for every table for this
            // rule.
            return chkItemName;
        }

        /// <summary>
        /// Value 演算タイプを取得する（未設定の製品項目のみ）
        /// </summary>
        private void SetMapCompType(XmlNodeList valueNodeList, int valuePos, String chkItemName)
        {
            // Value 演算タイプ
            if (!mapCompType.ContainsKey(chkItemName))
                mapCompType[chkItemName] = ((System.Xml.XmlElement)valueNodeList.Item(valuePos)).GetAttribute("type");
        }

        /// <summary>
        /// Value 演算子を取得する（未設定の製品項目のみ）
        /// </summary>
        private void SetMapCompOper(XmlNodeList valueNodeList, int valuePos, String chkItemName)
        {
            // Value 演算子
            if (!mapCompOperator.ContainsKey(chkItemName))
                mapCompOperator[chkItemName] = ((System.Xml.XmlElement)valueNodeList.Item(valuePos)).GetAttribute("operator");
        }

        /// <summary>
        /// Benchmark IDをselectorに持つvalue要素から推奨値を取得する（未設定の製品項目のみ）
        /// </summary>
        private void SetMapRecValue(XmlNodeList valueNodeList, int valuePos, String chkItemName)
        {
            // value要素取得
            XmlNodeList valueNodeList2 = ((System.Xml.XmlElement)valueNodeList.Item(valuePos)).GetElementsByTagName("value");
            // 選別方法で取得
            for (int i = 0; i < valueNodeList2.Count; i++)
            {
                // Only child elements named exactly "value" whose selector equals the Benchmark id
                // are used. The ContainsKey test keeps the first match across all rules. If
                // nothing matches, no entry is made and GetRecValue returns null.
                if (benchmarkId.Equals(((System.Xml.XmlElement)valueNodeList2.Item(i)).GetAttribute("selector")) && !mapRecommendValue.ContainsKey(chkItemName))
                {
                    // If the matching value element is empty, nothing is stored, and a later
                    // matching value element or rule can still supply the entry.
                    XmlNode childNode = ((System.Xml.XmlElement)valueNodeList2.Item(i)).FirstChild;
                    if (childNode != null)
                    {
                        // Value値（推奨値）
                        mapRecommendValue[chkItemName] = childNode.Value;
                    }
                }
            }
        }
        
        /// <summary>
        /// Requires check and check-content-ref elements, otherwise it throws VC030021. The href
        /// and the name kept are those of the first rule seen for each item name.
        /// </summary>
        private void SetMapOvalURL(XmlNodeList ruleNodeList, int itemPos, String chkItemName)
        {
            // チェックContentURL（OVAL定義XML格納URL）取得
            XmlNodeList checkNodeList = ((System.Xml.XmlElement)ruleNodeList.Item(itemPos)).GetElementsByTagName("check");
            // Only the first check element and its first check-content-ref are read.
            if (checkNodeList.Count != 0 && checkNodeList.Item(0).NodeType == System.Xml.XmlNodeType.Element)
            {
                checkNodeList = ((System.Xml.XmlElement)checkNodeList.Item(0)).GetElementsByTagName("check-content-ref");
                if (checkNodeList.Count != 0 && checkNodeList.Item(0).NodeType == System.Xml.XmlNodeType.Element)
                {
                    // This guard covers both tables, so href and name always come from the same
                    // rule.
                    if (!mapOvalURL.ContainsKey(chkItemName))
                    {
                        mapOvalURL[chkItemName] = ((System.Xml.XmlElement)checkNodeList.Item(0)).GetAttribute("href");
                        mapCheckcontentrefName[chkItemName] = ((System.Xml.XmlElement)checkNodeList.Item(0)).GetAttribute("name");
                    }
                }
                else
                {
                    throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
                }
            }
            else
            {
                throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
            }
        }

        /// <summary>
        /// ルールタイトル取得
        /// </summary>
        /// 
        /// <exception cref="VelriVanException">
        /// XML解析結果取得処理に失敗した場合に通知する。
        /// </exception>
        /// 
        /// <param name="chkItemName">製品項目名</param>
        private void SetMapRuleTitle(XmlNodeList ruleNodeList, int itemPos, String chkItemName)
        {
            // ルールタイトル取得
            XmlNodeList titleNodeList = ((System.Xml.XmlElement)ruleNodeList.Item(itemPos)).GetElementsByTagName("title");
            // Matching the plain name "title" skips jvndef:title, whose qualified name differs. It
            // takes the first such element anywhere inside the Rule, in document order.
            if (titleNodeList.Count != 0 && titleNodeList.Item(0).NodeType == System.Xml.XmlNodeType.Element)
            {
                // The first child must exist, otherwise ERRMSG_030021 is thrown. Later rules with
                // the same item name overwrite the title.
                XmlNode childNode = ((System.Xml.XmlElement)titleNodeList.Item(0)).FirstChild;
                if (childNode != null)
                {
                    // ルールタイトル
                    mapRuleTitle[chkItemName] = childNode.Value;
                }
                else
                {
                    throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
                }
            }
            else
            {
                throw new VelriVanException(Constants.ERRMSG_030021, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030021));
            }
        }
    }
}
