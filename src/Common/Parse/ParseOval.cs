/*
 * Parses an OVAL XML response and evaluates its definitions against the local Windows machine. The
 * constructor loads the XML. AnalysisOvalData then collects variables, objects and states, and
 * pushes resolved variable values into the objects and states. Next it evaluates each file_test,
 * registry_test and filehash58_test by reading a local value and comparing it with a recommended
 * value. Finally it folds those test results through each definition's nested criteria into one
 * true/false per definition id. The XCCDF setters supply fallback value, operation, data type and
 * operand, and must be called before AnalysisOvalData; results are read afterwards through the
 * getters, while the metadata getters read the loaded document directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using Jp.Velrivan.Checker.Common.Util;
using Jp.Velrivan.Checker.Common.Reader;

namespace Jp.Velrivan.Checker.Common.Parse {
	/// <summary>
	/// All analysis state lives in instance fields, so one instance serves one loaded document. The
	/// result, PC-value, recommended-value and criteria maps are filled by AnalysisOvalData and
	/// never cleared. The two registry collections are replaced at the start of each call.
	/// </summary>
	public class ParseOval : ParseResponse {

		/// <summary>
		/// familyのタグ名
		/// </summary>
		private String strFamily;

		/// <summary>
		/// classのタグ名
		/// </summary>
		private String strClass;

		/// <summary>
		/// 表示メッセージ出力がtrueの場合
		/// </summary>
		private bool bSetMessage = false;

		/// <summary>
		/// variablesのデータ
		/// </summary>
		private VariablesData varData = new VariablesData();

		/// <summary>
		/// objectsのデータ
		/// </summary>
		private ObjectsData objData = new ObjectsData();

		/// <summary>
		/// statesのデータ
		/// </summary>
		private StatesData statData = new StatesData();

		/// <summary>
		/// definitionsのidリスト
		/// </summary>
		private List<string> listDefinitionId = new List<string>();

		/// <summary>
		///  definitionリザルトマップ
		/// </summary>
		private Dictionary<string, bool> mapDefinitionsIdResult = new Dictionary<string, bool>();

		/// <summary>
		/// testリザルトマップ
		/// </summary>
		private Dictionary<string, bool> mapTestsResult = new Dictionary<string, bool>();

		/// <summary>
		/// 演算子定義マップ
		/// </summary>
		private Dictionary<string, Dictionary<string, List<string>>> mapCriteriaLists = new Dictionary<string, Dictionary<string, List<string>>>();

		/// <summary>
		/// 演算子ポジションカウント
		/// </summary>
		private int nOperatorPosition = 0;

		/// <summary>
		/// 演算子ポジション：演算子定義マップ
		/// </summary>
		private Dictionary<string, List<string>> mapOperatorLists;

		/// <summary>
		/// 演算子定義リスト
		/// </summary>
		private List<string> listOperators;

		/// <summary>
		/// 推奨値
		/// </summary>
		private string strXCCDFRecommendValue = null;

		/// <summary>
		/// 推奨演算子
		/// </summary>
		private string strXCCDFOperation = null;

		/// <summary>
		/// 推奨データタイプ
		/// </summary>
		private string strXCCDFDataType = null;

		/// <summary>
		/// testIdマップ
		/// </summary>
		private Dictionary<string, string> mapTestId = new Dictionary<string, string>();

		/// <summary>
		/// PC操作値マップ
		/// </summary>
		private Dictionary<string, string> mapPcValue = new Dictionary<string, string>();

		/// <summary>
		/// 推奨値マップ
		/// </summary>
		private Dictionary<string, string> mapRecommendValue = new Dictionary<string, string>();

		/// <summary>
		/// 推奨比較オペランド
		/// </summary>
		private string strXCCDFOperand = null;

		/// <summary>
		/// 16進数
		/// </summary>
		private const int HEX = 16;
		
		/// <summary>
		/// V2モード解析フラグ
		/// </summary>
		private bool bV2ModeAnalysis = false;
		
		/// <summary>
		/// レジストリテストの値リスト
		/// </summary>
		private Dictionary<string, int> mapRegValueResult = null;
		
		/// <summary>
		/// レジストリテストの値リスト
		/// </summary>
		private List<string> regValues = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="xmlResponse">解析するOVALのデータ</param>
		public ParseOval(StringBuilder xmlResponse) {

			// A null response returns before the document and the error-message reader are
			// created, so every later method that reads either relies on a non-null argument here.
			if (xmlResponse == null) {
				return;
			}

			//パラメータ
			this.xmlReaderErr = new ErrConfXMLReader("CONF\\errMsg.xml");
			try {
				//解析するOVALをセットする
 				this.doc = new XmlDocument();
				// Whitespace between elements is kept as text nodes. That is why the loops below
				// test for Element nodes and the criteria walk skips whitespace-only Text nodes.
				this.doc.PreserveWhitespace = true;
				this.doc.LoadXml(xmlResponse.ToString());

			} catch (Exception) {
				// Any load failure, such as malformed XML, is reported as VC040011 and the
				// original exception is dropped.
				throw new VelriVanException("VC040011", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040011"));
			}

		}

		/// <summary>
		/// エラーチェック
		/// </summary>
		public void CheckError() {
			//リクエストステータスの確認
			CheckStatus();
			//CHECKステータス != 0 を確認
			if(retCd == 1){
				// The status check runs first, and a retCd of 1 raises errCd and errMsg as
				// CheckStatus left them before the result count is examined.
				throw new VelriVanException(errCd, errMsg, 11);
			}
			//件数 == 0 を確認
			if (totalResRet == 0) {
				// A total of zero is rejected only after the status has passed.
				throw new VelriVanException("VC030015", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC030015"));
			}
		}

		/// <summary>
		/// 解析結果取得
		/// </summary>
		/// <param name="strId">ID</param>
		/// <returns>結果</returns>
		public bool GetDefinitionResult(string strId) {
			// Ids that were never evaluated read as false instead of throwing. This covers every
			// id when AnalysisOvalData has not run, or threw before GetFinalResult.
			if (!this.mapDefinitionsIdResult.ContainsKey(strId)) {
				return false;
			}
			return this.mapDefinitionsIdResult[strId];
		}

		/// <summary>
		/// 推奨値を設定
		/// </summary>
		/// <param name="strValue">推奨値</param>
		public void SetXCCDFRecommendValue(string strValue) {
			// A non-null value becomes the recommended value whenever the OVAL state supplies
			// none. It also switches that test to the XCCDF operation and data type instead of the
			// OVAL ones.
			this.strXCCDFRecommendValue = strValue;
		}

		/// <summary>
		/// 推奨の演算子を設定
		/// </summary>
		/// <param name="strOperation">推奨の演算子</param>
		public void SetXCCDFOperation(string strOperation) {
			// Read only when the recommended value came from SetXCCDFRecommendValue; if that path
			// is taken while this is still null, the test throws VC040008.
			this.strXCCDFOperation = strOperation;
		}

		/// <summary>
		/// 推奨値のデータタイプを設定
		/// </summary>
		/// <param name="strdataType">推奨値のデータタイプ</param>
		public void SetXCCDFDataType(string strdataType) {
			// When null, the fallback data type is "version" for file and registry tests and
			// "string" for hash tests.
			this.strXCCDFDataType = strdataType;
		}

		/// <summary>
		/// 推奨比較オペランドを設定
		/// </summary>
		/// <param name="strTrans">推奨比較オペランド</param>
		public void SetXCCDFOperand(string strTrans) {
			// A non-null operand changes the default string comparison in ValueCompare. The PC
			// value is parsed as a decimal integer and the operand as hexadecimal, and the test
			// passes when every operand bit is set in the PC value.
			this.strXCCDFOperand = strTrans;
		}

	/// <summary>
		/// 取得したPCの値を取得する
		/// </summary>
		/// <param name="strId">ID</param>
		/// <returns>PCから取得した値</returns>
		public string GetPCValue(string strId) {

			// The lookup has two steps: the definition id selects a test id in mapTestId, and that
			// test id selects the value read from the machine. A miss at either step gives an
			// empty string.
			string strTestId = null;
			if (this.mapTestId.ContainsKey(strId)) {
				strTestId = this.mapTestId[strId];
				if (this.mapPcValue.ContainsKey(strTestId)) {
					return this.mapPcValue[strTestId];
				}
			}
			return String.Empty;
		}
		
		/// <summary>
		/// 取得したPCの値を取得する
		/// </summary>
		/// <returns>PCから取得した値</returns>
		public List<string> GetPCRegValueList (){
			// Null until AnalysisOvalData reaches its registry setup. Afterwards it holds the
			// distinct values taken from matching registry subkeys across all registry tests of
			// the last analysis, in collection order.
			return this.regValues;
		}
		
		/// <summary>
		/// 取得したPCの値を取得する
		/// </summary>
		/// <returns>PCから取得した値</returns>
		public Dictionary<string, int> GetPCRegResultList (){
			// Maps each collected registry value to 1 when its V2 comparison passed and 2 when it
			// failed. Entries are added only while V2 analysis is on.
			return this.mapRegValueResult;
		}

		/// <summary>
		/// V2モードの解析結果を取得
		/// </summary>
		/// <returns>true:V2モード解析 false：通常モード解析</returns>
		public bool GetV2ModeResult(){
			// Set only by AnalysisOvalData when V2 mode was requested and a definition title
			// carries the marker. A call with V2 mode off leaves the flag as it was.
			return this.bV2ModeAnalysis;
		}

		/// <summary>
		/// 推奨値を取得する
		/// </summary>
		/// <param name="strId">ID</param>
		/// <returns>推奨値</returns>
		public string GetPCRecommendValue(string strId) {

			// Uses the same two-step lookup as GetPCValue. For registry tests without a state, the
			// stored value is the raw key text of the registry object.
			string strTestId = null;
			if (this.mapTestId.ContainsKey(strId)) {
				strTestId = this.mapTestId[strId];
				if (this.mapRecommendValue.ContainsKey(strTestId)) {
					return this.mapRecommendValue[strTestId];
				}
			}
			return String.Empty;
		}

		/// <summary>
		/// OVAL解析
		/// </summary>
		/// <param name="strTargetOvalId">対象IDのOVAL</param>
		public void AnalysisOvalData(string strTargetOvalId, bool bV2Mode) {
			
			try {
				// The steps run in a fixed order: check the first definition's family and class,
				// collect data, substitute variables, evaluate tests, and only then build the
				// criteria. Criterion nodes read mapTestsResult at the moment they are collected,
				// so the tests must be evaluated first.
				XmlElement docElement = doc.DocumentElement;
	
				// Familyのタグ名を取得
				this.strFamily = GetFamilyData(docElement);
				// Classのタグ名を取得
				this.strClass = GetClassData(docElement);
	
				// family タグ名の情報が取得できない場合
				// class タグ名の情報が取得できない場合
				if (string.IsNullOrEmpty(this.strFamily) || 
					string.IsNullOrEmpty(this.strClass)) {
					// bSetMessage marks that the exception already carries its own code. The catch
					// at the end then rethrows it instead of replacing it with VC040012.
					bSetMessage = true;
					throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
				}
	
				// 変数情報の収集
				this.varData.CollectVariableData(docElement);
				// オブジェクト情報の収集
				this.objData.CollectObjectData(docElement);
				// ステート情報の収集
				this.statData.CollectStateData(docElement);
	
				// 情報の解析
				//　variableの値を取得してobjectのreg_objectに入れる
				ExchangeVariableObjectref(varData, objData);
				//　objectの値を取得してstateのreg_objectに入れる
				ExchangeObjectData(objData, varData);
				//　stateの値を取得してstateのreg_objectに入れる
				ExchangeStateData(statData, varData);
				
				// Values from an earlier call are discarded here. Within one call, both
				// collections are shared by every registry_test in document order.
				mapRegValueResult = new Dictionary<string,int>();
				regValues = new List<string>();
				
				if(bV2Mode){
						// V2 mode applies when any definition's title ends with "velrivan_v2_mode"
						// (16 characters). A definition without a title gives null here and throws.
						XmlNodeList analysisNodeList = docElement.GetElementsByTagName("definitions").Item(0).ChildNodes;
						for (int i = 0; i < analysisNodeList.Count; i++) {
							
							XmlNode analysisNode = analysisNodeList.Item(i);
							if (analysisNodeList.Item(i).NodeType == XmlNodeType.Element) {
								String tagName = GetDefinitionTitle(analysisNode);
								int idNumber = tagName.IndexOf ("velrivan_v2_mode");
								// The title must end with the marker. For a 40-character title
								// ending in it, IndexOf returns 24 and 40 - 16 = 24, so the check
								// passes. IndexOf finds only the first occurrence, so a title
								// containing the marker twice fails.
								if(idNumber != -1 && idNumber == tagName.Length - 16){
									this.bV2ModeAnalysis = true;
								}
							}
						}
				}
	
				// Every tests element is walked, and each element child is dispatched by tag name
				// to one of three handlers. Other test types store no result, so criteria that
				// reference them evaluate to "0".
				XmlNodeList testsNodeList = docElement.GetElementsByTagName("tests");
				for (int i = 0; i < testsNodeList.Count; i++) {
	
					XmlNodeList nodeList = testsNodeList.Item(i).ChildNodes;
					for (int j = 0; j < nodeList.Count; j++) {
						XmlNode testNode = nodeList.Item(j);
						if (nodeList.Item(j).NodeType == XmlNodeType.Element) {
	
							String tagName = testNode.Name;
							// The id attribute keys mapPcValue, mapRecommendValue and
							// mapTestsResult; a missing id gives the empty string as the key.
							String testId = ((XmlElement)nodeList.Item(j)).GetAttribute("id");
	
							if (tagName.Equals("file_test")) {
								/* ファイルの場合の処理 */
								FileData objectFile = null;
								FileData stateFile = null;
								XmlNodeList testFileChildNodes = testNode.ChildNodes;
								for (int k = 0; k < testFileChildNodes.Count; k++) {
									XmlNode testChildNode = testFileChildNodes.Item(k);
									if (testFileChildNodes.Item(k).NodeType == XmlNodeType.Element) {
										if (testChildNode.Name.Equals("object")) {
											String object_Ref = ((XmlElement)testChildNode).GetAttribute("object_ref");
											// The object reference is mandatory and must name a
											// collected file object. A missing or unknown state
											// reference only leaves stateFile null, and the test
											// then falls back to the XCCDF value.
											if (!this.objData.mapFile.ContainsKey(object_Ref)) {
												bSetMessage = true;
												throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
											}
											objectFile = this.objData.mapFile[object_Ref];
										} else if (testChildNode.Name.Equals("state")) {
											String state_ref = ((XmlElement)testChildNode).GetAttribute("state_ref");
											if (this.statData.mapFile.ContainsKey(state_ref)) {
												stateFile = this.statData.mapFile[state_ref];
											}
										}
									}
								}
	
								// 推奨値の設定
								bool flag = true;
								// The recommended value is taken from the state checksum, then the
								// state version, then the XCCDF value. flag records whether the
								// OVAL state supplied it, which decides below where operation and
								// data type come from.
								string recommendValue = null;
								string checksum = null;
								string version = null;
								if (stateFile != null) {
									if (!string.IsNullOrEmpty(stateFile.strmsChecksum)) {
										recommendValue = stateFile.strmsChecksum;
										checksum = stateFile.strmsChecksum;
									} else if (!string.IsNullOrEmpty(stateFile.strVersion)) {
										recommendValue = stateFile.strVersion;
										version = stateFile.strVersion;
									} else if (this.strXCCDFRecommendValue != null) {
										recommendValue = this.strXCCDFRecommendValue;
										// With the XCCDF fallback, a null checksum field routes
										// the value as a version, while an empty but non-null one
										// routes it as a checksum. This decides which of the two
										// arguments GetPCValue receives.
										if (stateFile.strmsChecksum == null) {
											version = recommendValue;
										} else {
											checksum = recommendValue;
										}
										flag = false;
									} else {
										bSetMessage = true;
										throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
									}
								} else if (this.strXCCDFRecommendValue != null) {
									recommendValue = this.strXCCDFRecommendValue;
									flag = false;
								} else {
									bSetMessage = true;
									throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
								}
	
								// オペレーションとデータタイプの設定
								string operation = null;
								string dataType = null;
								// The state's operation is used first, then the object's, and one
								// of them is required. The data type follows the same order and
								// defaults to "version".
								if (flag) {
									// OVAL情報を使用
									if (stateFile != null) {
										if (!string.IsNullOrEmpty(stateFile.strOperation)) {	// 演算子判定
											operation = stateFile.strOperation;
										} else if (!string.IsNullOrEmpty(objectFile.strOperation)) {	// 演算子判定
											operation = objectFile.strOperation;
										} else {
											bSetMessage = true;
											throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
										}
	
										if (!string.IsNullOrEmpty(stateFile.strDataType)) {	// データタイプ判定
											dataType = stateFile.strDataType;
										} else {
											dataType = !string.IsNullOrEmpty(objectFile.strDataType) ? objectFile.strDataType : "version";
										}
									} else {
										if (!string.IsNullOrEmpty(objectFile.strOperation)) {	// 演算子判定
											operation = objectFile.strOperation;
										} else {
											bSetMessage = true;
											throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
										}
	
										dataType = !string.IsNullOrEmpty(objectFile.strDataType) ? objectFile.strDataType : "version";
									}
								} else {
									// OVAL情報の以外を使用
									if (this.strXCCDFOperation != null) {
										operation = this.strXCCDFOperation;
									} else {
										bSetMessage = true;
										throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
									}
	
									dataType = this.strXCCDFDataType != null ? this.strXCCDFDataType : "version";
								}
	
								//　PCファイルのバージョン情報の取得	
								if (this.strFamily.Equals("windows") && 
									Environment.OSVersion.Platform == PlatformID.Win32NT) {
									// Local values are read only when the first definition's
									// family is exactly "windows" (case-sensitive) and the process
									// runs on an NT platform. Anything else aborts the whole
									// analysis with VC040008.
									objectFile.GetPCValue(checksum, version);
								}else {
									bSetMessage = true;
									throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
								}
								// PCから取得した値の格納
								if (!string.IsNullOrEmpty(objectFile.strValue)) {
									// A test whose local value is empty stores nothing. It then
									// has no result, and any criterion that references it counts
									// as "0".
									mapPcValue[testId] = objectFile.strValue;
									mapRecommendValue[testId] = recommendValue;
									// GetDefinitionID returns an id only when the target equals
									// the first definition's id. For any other target, a test that
									// found a value aborts with VC030003.
									string id = GetDefinitionID(docElement, strTargetOvalId);
									if (id == null) {
										bSetMessage = true;
										throw new VelriVanException("VC030003", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC030003"));
									}
									// Each storing test overwrites this entry, so the target id
									// ends up pointing at the last test that stored a value.
									this.mapTestId[id] = testId;
									// 値を比較
									mapTestsResult[testId] = ValueCompare(operation, dataType, recommendValue, objectFile.strValue);
								}
							} else if (tagName.Equals("registry_test")) {
								/* レジストリの場合の処理 */
								RegistryData objectReg = null;
								RegistryData stateReg = null;
								XmlNodeList testRegChildNodes = testNode.ChildNodes;
								// Set only when the state reference resolves to a collected
								// registry state. This splits registry tests into key enumeration
								// (no state) and value comparison (with a state).
								bool recommendValueFlag = false;
								for (int k = 0; k < testRegChildNodes.Count; k++) {
									XmlNode testChildNode =  testRegChildNodes.Item(k);
									if (testRegChildNodes.Item(k).NodeType == XmlNodeType.Element) {
										if (testChildNode.Name.Equals("object")) {
											String object_Ref = ((XmlElement)testChildNode).GetAttribute("object_ref");
											// As with file tests, the object reference must
											// resolve or the whole analysis stops with VC040008.
											if (!this.objData.mapReg.ContainsKey(object_Ref)) {
												bSetMessage = true;
												throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
											}
											objectReg = this.objData.mapReg[object_Ref];
										} else if (testChildNode.Name.Equals("state")) {
											String state_ref = ((XmlElement)testChildNode).GetAttribute("state_ref");
											if (this.statData.mapReg.ContainsKey(state_ref)) {
												stateReg = this.statData.mapReg[state_ref];
												recommendValueFlag = true;
											}
										}
									}
								}
								
								if(!recommendValueFlag){
									// Without a state, RegistryXML enumerates the subkeys that
									// match the object's key and fills the shared regValues and
									// mapRegValueResult. Its return value is not used.
									RegistryXML(doc, nodeList, j, testId, bV2ModeAnalysis);
									// The PC value shown is the last distinct value collected so
									// far in this analysis, possibly by an earlier registry_test,
									// or empty when none was found.
									mapPcValue[testId] = (regValues.Count == 0) ? String.Empty : regValues[regValues.Count - 1];
									string id = GetDefinitionID(docElement, strTargetOvalId);
									if (id == null) {
										bSetMessage = true;
										throw new VelriVanException("VC030003", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC030003"));
									}
									// The mapping is recorded before the outcome is known, even
									// when no subkey matched.
									this.mapTestId[id] = testId;
									bool testCheckFlag = false;
									// For tests after the first in V2 mode, the test passes if
									// any collected value compared equal (result 1). Otherwise it
									// passes when any key matched at all.
									if(testNode != testNode.ParentNode.SelectSingleNode("*") && bV2ModeAnalysis){
										// SelectSingleNode("*") yields the first element child of
										// the tests element, so the first test always takes the
										// count branch. Example: results {1.0→2, 2.0→1} make a
										// later V2 test pass because 2.0 compared equal.
										foreach (string tempVersion in mapRegValueResult.Keys) {
											if(1 == mapRegValueResult[tempVersion]){
												testCheckFlag = true;
												break;
											}
										}
									}else if (regValues.Count != 0) {
										// Outside V2 mode, a stateless test passes as soon as
										// regValues is non-empty, and that can include values left
										// by earlier registry tests of the same call.
										testCheckFlag = true;
									}
									mapTestsResult[testId] = testCheckFlag;
								}else {
									// With a state, the state's value is preferred over the XCCDF
									// value. recommendValueFlag2 then plays the role that flag
									// plays in the file branch.
									bool recommendValueFlag2 = true;
									//推奨値の設定
									string recommendValue = null;
									if(stateReg != null && !string.IsNullOrEmpty(stateReg.strValue)){
										recommendValue = stateReg.strValue;
									}else if (this.strXCCDFRecommendValue != null) {
										recommendValue = this.strXCCDFRecommendValue;
										recommendValueFlag2 = false;
									} else {
										bSetMessage = true;
										throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
									}
									//データ種別・データタイプの設定
									string operation = null;
									string dataType = null;
									if(recommendValueFlag2){
										// OVAL情報を使用
										if(stateReg != null){
											if (!string.IsNullOrEmpty(stateReg.strOperation)) {	// 演算子判定
												operation = stateReg.strOperation;
											} else if (!string.IsNullOrEmpty(objectReg.strOperation)) {	// 演算子判定
												operation = objectReg.strOperation;
											}else {
												bSetMessage = true;
												throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
											}
											
											if (!string.IsNullOrEmpty(stateReg.strDataType)) {	// データタイプ判定
												dataType = stateReg.strDataType;
											} else {
												// Unlike file tests, a registry test on the OVAL
												// path defaults its data type to "string".
												dataType = !string.IsNullOrEmpty(objectReg.strDataType) ? objectReg.strDataType : "string";
											}
										}else {
											if (!string.IsNullOrEmpty(objectReg.strOperation)) {	// 演算子判定
												operation = objectReg.strOperation;
											}else {
												bSetMessage = true;
												throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
											}
											dataType = !string.IsNullOrEmpty(objectReg.strDataType) ? objectReg.strDataType : "string";
										}
									} else {
										// OVAL情報の以外を使用
										if (this.strXCCDFOperation != null) {
											operation = this.strXCCDFOperation;
										} else {
											bSetMessage = true;
											throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
										}
									
										// The XCCDF path defaults to "version" here, unlike the
										// "string" default of the OVAL path above.
										dataType = this.strXCCDFDataType != null ? this.strXCCDFDataType : "version";
									}
									
									if(this.strFamily.Equals("windows") &&
										Environment.OSVersion.Platform == PlatformID.Win32NT){
										if(String.IsNullOrEmpty(objectReg.strDataType)){
											// When the state is null, this line throws and
											// surfaces as VC040012. The XCCDF data type is the
											// fallback assigned here.
											objectReg.strDataType = !string.IsNullOrEmpty(stateReg.strDataType) ? stateReg.strDataType : this.strXCCDFDataType;
										}
										objectReg.GetPCValue(true);
									}else {
										bSetMessage = true;
										throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
									}
									// PCから取得した値を格納
									if(!string.IsNullOrEmpty(objectReg.strValue)){
										// As with file tests, the PC value, recommended value and
										// comparison result are recorded only for a non-empty
										// local value.
										mapPcValue[testId] = objectReg.strValue;
										mapRecommendValue[testId] = recommendValue;
										string id = GetDefinitionID(docElement, strTargetOvalId);
										if (id == null) {
											bSetMessage = true;
											throw new VelriVanException("VC030003", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC030003"));
										}
										this.mapTestId[id] = testId;
										//値の比較
										mapTestsResult[testId] = ValueCompare(operation, dataType, recommendValue, objectReg.strValue);
									}
								}
							} else if (tagName.Equals("filehash58_test")){
								/* SHA-1 ハッシュ値の場合の処理 */
								Filehash58Data objectfilehash58 = null;
								Filehash58Data statefilehash58 = null;
								XmlNodeList testFileChildNodes = testNode.ChildNodes;
								for (int k = 0; k < testFileChildNodes.Count; k++) {
									XmlNode testChildNode = testFileChildNodes.Item(k);
									if (testFileChildNodes.Item(k).NodeType == XmlNodeType.Element) {
										if (testChildNode.Name.Equals("object")) {
											String object_Ref = ((XmlElement)testChildNode).GetAttribute("object_ref");
											if (!this.objData.mapHash58.ContainsKey(object_Ref)) {
												bSetMessage = true;
												throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
											}
											objectfilehash58 = this.objData.mapHash58[object_Ref];
										} else if (testChildNode.Name.Equals("state")) {
											String state_ref = ((XmlElement)testChildNode).GetAttribute("state_ref");
											// Here the state reference is mandatory as well: an
											// unknown state_ref throws VC040008, unlike in file
											// and registry tests.
											if (!this.statData.mapHash58.ContainsKey(state_ref)) {
												bSetMessage = true;
												throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
											}
											statefilehash58 = this.statData.mapHash58[state_ref];
										}
									}
								}
	
								if (!this.strFamily.Equals("windows") || 
									Environment.OSVersion.Platform != PlatformID.Win32NT) {
									// The platform is checked before any hash is read, so a
									// non-Windows family or platform aborts before the objects are
									// touched.
									bSetMessage = true;
									throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
								}
	
								// 推奨値の設定
								bool flag = true;
								// An empty state hash falls back to the XCCDF value. flag false
								// then takes operation and data type from the XCCDF settings, and
								// both values empty throws VC040008.
								string recommendValue = statefilehash58.strHash;
								if (string.IsNullOrEmpty(recommendValue)) {
									recommendValue = this.strXCCDFRecommendValue;
									flag = false;
									if (string.IsNullOrEmpty(recommendValue)) {
										bSetMessage = true;
										throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
									}
								}
	
								// オペレーションとデータ型の設定
								string operation = null;
								string dataType = null;
								if (flag) {
									// OVAL情報を使用
									if (!string.IsNullOrEmpty(statefilehash58.strOperation)) {
										operation = statefilehash58.strOperation;
									} else if (!string.IsNullOrEmpty(objectfilehash58.strOperation)) {
										operation = objectfilehash58.strOperation;
									} else {
										bSetMessage = true;
										throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
									}
	
									if (!string.IsNullOrEmpty(statefilehash58.strDataType)) {	// データタイプ判定
										dataType = statefilehash58.strDataType;
									} else {
										// The OVAL path defaults hash data to "string", which
										// later enables the case-insensitive rewrite of the
										// operator.
										dataType = !string.IsNullOrEmpty(objectfilehash58.strDataType) ? objectfilehash58.strDataType : "string";
									}
								} else {
									// OVAL情報の以外を使用
									if (this.strXCCDFOperation != null) {
										operation = this.strXCCDFOperation;
									} else {
										bSetMessage = true;
										throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
									}
	
									dataType = this.strXCCDFDataType != null ? this.strXCCDFDataType : "string";
								}
								//　PCファイルのハッシュ値の取得	
								string value = objectfilehash58.GetPCValue();
								if (string.IsNullOrEmpty(value) &&
									objectfilehash58.strHashType.Equals("SHA-1", StringComparison.InvariantCultureIgnoreCase)) {
									// SHAのみサポートする対応
									objectfilehash58.strHashType = "SHA";
									// The retry runs once, and only when the first read gave
									// nothing for a hash type of "SHA-1". The changed strHashType
									// stays on the object afterwards.
									value = objectfilehash58.GetPCValue();
								}
								// PCから取得した値の格納
								if (!string.IsNullOrEmpty(value)) {
									mapPcValue[testId] = value;
									mapRecommendValue[testId] = recommendValue;
									string id = GetDefinitionID(docElement, strTargetOvalId);
									if (id == null) {
										bSetMessage = true;
										throw new VelriVanException("VC030003", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC030003"));
									}
									this.mapTestId[id] = testId;
									// 値を比較
									if (dataType.Equals("string", StringComparison.InvariantCultureIgnoreCase)) {
										// For string data, the exact operators are widened to
										// their case-insensitive forms. A state hash written
										// "AB12" then matches "ab12" read from the machine.
										if (operation.Equals("not equal", StringComparison.InvariantCultureIgnoreCase)) {
											operation = "case insensitive not equal";
										}
										if (operation.Equals("equals", StringComparison.InvariantCultureIgnoreCase)) {
											operation = "case insensitive equals";
										}
									}
									mapTestsResult[testId] = ValueCompare(operation, dataType, recommendValue, value);
								}
							}
						}
					}
				}
				// Definitionsについて解析
				XmlNodeList definitionsNodeList = docElement.GetElementsByTagName("definitions").Item(0).ChildNodes;
				// Only the first definitions element is read, and every element child is treated
				// as a definition. Its id is queued for GetFinalResult, and its criteria child is
				// flattened into mapCriteriaLists under that id.
				for (int i = 0; i < definitionsNodeList.Count; i++) {
					if (definitionsNodeList.Item(i).NodeType == XmlNodeType.Element) {
						//IDを取得して、definitionの解析結果リストに保存する
						string id = ((XmlElement)definitionsNodeList.Item(i)).GetAttribute("id");
						// A repeated id is queued twice, and its later criteria replace the
						// earlier ones in mapCriteriaLists.
						this.listDefinitionId.Add(id);
	
						// 脆弱性情報を取得して演算子を分岐
						XmlNodeList nodeList = definitionsNodeList.Item(i).ChildNodes;
						for (int j = 0; j < nodeList.Count; j++) {
							if (nodeList.Item(j).NodeType == XmlNodeType.Element) {
								XmlNode criteriaNode = nodeList.Item(j);
								if ("criteria".Equals(criteriaNode.Name)) {
									// ネストしている演算子を求める
									this.nOperatorPosition = 0;
									// The counter and position map are reset for each criteria
									// element, so each definition's root criteria gets position
									// "1", which GetResultDefinition expects.
									this.mapOperatorLists = new Dictionary<string, List<string>>();
									// Example: criteria AND { passing criterion, criteria OR {
									// failing criterion, passing criterion } } yields position "1"
									// → [AND, 1, OR, 2] and position "2" → [OR, 0, 1].
									CollectDefinitionCriteriaData(criteriaNode,null,0);
									//ドキュメントのIDをキーにして、mapOperatorListを格納
									this.mapCriteriaLists[id] = this.mapOperatorLists;
	
								}else if("metadata".Equals(criteriaNode.Name)){
									// メタデータを取得
									GetDefinitionMetadata(criteriaNode, id, 1, 1, 1);
								}
							}
						}
					}
				}
	
				// 解析結果を確定
				GetFinalResult();
	
			} catch (Exception e) {
				// An exception that is not already flagged, such as a null reference from a
				// missing element or a failed integer parse, is replaced by VC040012. A flagged
				// exception passes through with its own code.
				if (!bSetMessage) {
					throw new VelriVanException("VC040012", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040012"));
				}
				throw e;
			}
		}

		/// <summary>
		/// ノードから演算子または変数のIDを取得する。
		/// </summary>
		/// <param name="node">definitionsのノード</param>
		/// <param name="list">演算子の要素位置リスト</param>
		/// <param name="nPos">演算子の要素位置</param>
		private void CollectDefinitionCriteriaData(XmlNode node, List<string> list, int nPos) {
	
			//①criteria演算子
			//②extend_definition [@definition_ref]IDを格納する
			//③criterion [@test_ref]IDを格納する
			//の３つノードを繰り返し解析する
			string tagValue = null;
			// The walk appends to the list parameter, not to this field. The field only hands each
			// newly created child list to the recursive call.
			this.listOperators = null;
			while (node != null) {
				// Whitespace-only text is skipped. Other non-element nodes, such as comments,
				// reach the name checks below and match none of them.
				if (node.NodeType == XmlNodeType.Text &&
					node.Value.Trim().Length == 0) {
					node = node.NextSibling;
					continue;
				}
	
				string tagName = node.Name;
				if (tagName.Equals("criteria")) {
					// 演算子を格納する
					tagValue = ((XmlElement)node).GetAttribute("operator");
					// A criteria without an operator attribute counts as AND.
					if (string.IsNullOrEmpty(tagValue)) {
						tagValue = "AND";
					}
	
					// movo要素の演算子の位置を格納する
					if (list != null) {
						// A nested criteria is recorded in its parent list as two entries: its
						// operator name, then the position it is about to receive (counter plus
						// one). GetResultOperator uses that pair to find the child list.
						list.Add(tagValue);
						this.mapOperatorLists[nPos.ToString()] = list;
	
						// 演算子の位置を格納する（例：34の値は 間違い: AND( OR(空,空) OR(空,空) )  正解:AND( OR(空,空) )）
						list.Add((this.nOperatorPosition + 1).ToString());
						this.mapOperatorLists[nPos.ToString()] = list;
					}
	
					// Positions are assigned in document order across the whole criteria tree,
					// starting at 1 for the root.
					this.nOperatorPosition = this.nOperatorPosition + 1;
					// 子の演算子格納するリストを新規作成 例：AND( OR()    OR()  )
					this.listOperators = new List<string>();
					this.listOperators.Add(tagValue);
					this.mapOperatorLists[this.nOperatorPosition.ToString()] = this.listOperators;
					CollectDefinitionCriteriaData(node.FirstChild, this.listOperators, this.nOperatorPosition);
	
				} else if (tagName.Equals("extend_definition")) {
					// criteria  は該当しない
					// definition_refの値をリストに格納する
					// criteriaの中にcriteriaの子ノードがあり、子ノードにもcriteriaがある場合に
					// 判断するため、definition_refの値は、定義のIDとして判別し、リストに格納する
					tagValue = ((XmlElement)node).GetAttribute("definition_ref");
					// A definition reference is stored as its raw id. GetResultOperator treats any
					// entry that is not an operator name, "0" or "1" as such an id and evaluates
					// that definition recursively.
					list.Add(tagValue);
					this.mapOperatorLists[nPos.ToString()] = list;
				} else if (tagName.Equals("criterion")) {
	
					string testRef = ((XmlElement)node).GetAttribute("test_ref");
					if (this.mapTestsResult.ContainsKey(testRef)) {
						// A criterion becomes "1" or "0" from the stored test result. A test that
						// stored nothing, because it had another type or read an empty value,
						// counts as "0".
						tagValue = this.mapTestsResult[testRef]==true ? "1" : "0";
					}else {
						tagValue = "0";
					}
					list.Add(tagValue);
					this.mapOperatorLists[nPos.ToString()] = list;
				}
				node = node.NextSibling;
			}
		}

		/// <summary>
		/// 解析結果の確定
		/// </summary>
		private void GetFinalResult() {
			// Each queued definition is evaluated on its own. A definition reached through
			// extend_definition is re-evaluated each time, not read from mapDefinitionsIdResult.
			for (int i = 0; i < this.listDefinitionId.Count; i++) {
				string id = this.listDefinitionId[i];
				this.mapDefinitionsIdResult[id] = GetResultDefinition(id);
			}
		}

		/// <summary>
		/// IDに対応する演算子リストを解析する。
		/// </summary>
		/// <param name="strId">definitionのID</param>
		/// <returns>結果</returns>
		private bool GetResultDefinition(string strId) {
			// 演算子位置１から解析開始
			this.nOperatorPosition = 1;
			// Evaluation always starts at position "1", the root criteria. An id with no criteria
			// list throws KeyNotFoundException, which AnalysisOvalData reports as VC040012 unless
			// the flag is set.
			return GetResultOperator(this.mapCriteriaLists[strId], this.nOperatorPosition.ToString());
		}

		/// <summary>
		/// 解析マップから演算子と値を取得する。
		/// </summary>
		/// <param name="mapOperator">演算子にネストする演算子要素とidのマップ</param>
		/// <param name="strPos">演算子位置</param>
		/// <returns>演算結果</returns>
		private bool GetResultOperator(Dictionary<string, List<string>> mapOperator, String strPos) {
			// Each entry after index 0 adds one true or false count. An operator name consumes the
			// next entry as a child position and evaluates that list, "0" and "1" are test
			// results, and anything else is a definition id. The counts are then combined by the
			// operator at index 0.
			int nTrue = 0;
			int nFalse = 0;
			// Tracing the example: list "1" = [AND, 1, OR, 2] counts one true from "1", then OR
			// consumes "2". List "2" = [OR, 0, 1] has one true and one false, so it is true. AND
			// then sees two true and no false and returns true.
			List<string> listOperators = mapOperator[strPos];

			//②criteria演算子をループする
			for (int i = 1; i < listOperators.Count; i++) {

				// リストの演算子に合わせて、子リストの演算子も同時に実行し
				// listResultに演算結果を格納するようにしている
				if (listOperators[i].Equals("AND")) {
					// Advancing i consumes the child position, so a key such as "2" is never
					// mistaken for a definition id.
					i = i + 1;
					if(GetResultOperator(mapOperator, listOperators[i])){
						nTrue = nTrue + 1;
					}else {
						nFalse = nFalse + 1;
					}
				} else if (listOperators[i].Equals("OR")) {
					i = i + 1;
					if(GetResultOperator(mapOperator, listOperators[i])){
						nTrue = nTrue + 1;
					}else {
						nFalse = nFalse + 1;
					}
				} else if (listOperators[i].Equals("NOT")) {
					i = i + 1;
					if(GetResultOperator(mapOperator, listOperators[i])){
						nTrue = nTrue + 1;
					}else {
						nFalse = nFalse + 1;
					}
				} else if (listOperators[i].Equals("XOR")) {
					i = i + 1;
					if(GetResultOperator(mapOperator, listOperators[i])){
						nTrue = nTrue + 1;
					}else {
						nFalse = nFalse + 1;
					}
				} else if (listOperators[i].Equals("ONE")) {
					i = i + 1;
					if(GetResultOperator(mapOperator, listOperators[i])){
						nTrue = nTrue + 1;
					}else {
						nFalse = nFalse + 1;
					}
				} else if (listOperators[i].Equals("0")) {
					nFalse = nFalse + 1;
				} else if (listOperators[i].Equals("1")) {
					nTrue = nTrue + 1;
				}else{
					// 文字列が数値以外の場合はdefinition の結果をListに格納する
					if(GetResultDefinition(listOperators[i])){
						nTrue = nTrue + 1;
					}else {
						nFalse = nFalse + 1;
					}
				}
			}
			// 結果のカウント数から演算結果を返す
			return CombineResultsByOperator(nTrue, nFalse, listOperators[0]);
		}

		/// <summary>
		/// trueかfalseの結果と演算子から最終結果を取得する
		/// </summary>
		/// <param name="nTrue">Trueの数</param>
		/// <param name="nFalse">Falseの数</param>
		/// <param name="strOperate">演算子のタグ名</param>
		/// <returns>演算結果</returns>
		private bool CombineResultsByOperator(int nTrue, int nFalse, string strOperate) {

			// An unknown operator name leaves the result false. With no operands, AND returns true
			// because nothing is false, and OR returns false.
			bool bResult = false;
			// 演算子に従って、最終演算結果を返却する
			if (strOperate.Equals("AND")) {
				// Example: three true and none false gives true; two true and one false gives
				// false.
				bResult = nFalse == 0 ? true : false;
			} else if (strOperate.Equals("OR")) {
				bResult = nTrue == 0 ? false : true;
			} else if (strOperate.Equals("NOT")) {
				bResult = nTrue == 0 || nFalse != 0 ? true : false;
			} else if (strOperate.Equals("XOR")) {
				// XOR gives true exactly when the true count is odd. For example, 1 true gives
				// true, and 2 true and 1 false gives false.
				bResult = nTrue % 2 == 1 ? true : false;
			} else if (strOperate.Equals("ONE")) {
				// ONE is true when exactly one operand is true.
				bResult = nTrue == 1 ? true : false;
			}

			return bResult;
		}

		/// <summary>
		/// 値の比較を行う
		/// </summary>
		/// <param name="strOperation">オペレーション</param>
		/// <param name="strDataType">データタイプ</param>
		/// <param name="strStatValue">脆弱性判定用の値</param>
		/// <param name="strPCValue">PCから取得した値</param>
		/// <returns>対象結果</returns>
		private bool ValueCompare(string strOperation, string strDataType,
				string strStatValue, string strPCValue) {

			bool bResult = false;

			// A null or empty local value fails every comparison before the data type is examined,
			// so even "not equal" returns false for it.
			if(string.IsNullOrEmpty(strPCValue)){
				return bResult;
			}
			// テスト用、ステートの演算子例
			string[] strDefaultOperators = { "equals", "not equal", "case insensitive equals",
											 "case insensitive not equal", "pattern match" };

			// Operators are matched by array index, with equality as the final else of each
			// branch, so an unrecognised operator name compares for equality.
			string[] strIntegerOperators = { "equals", "not equal", "greater than",
											 "greater than or equal", "less than",
											 "less than or equal", "bitwise and", "bitwise or" };

			string[] strVersionOperators = { "equals", "not equal", "greater than",
											 "greater than or equal", "less than",
											 "less than or equal" };

			// ドット区切りの数字の場合
			string[] strChecksumOperators = { "equals", "not equal", "greater than",
											 "greater than or equal", "less than",
											 "less than or equal" };

			// 数字の入力の場合
			if (strDataType.Equals("int") || strDataType.Equals("number")) {
				
				// Data types are matched case-sensitively: "int" or "number" here, then "version".
				// Anything else, such as "string" or a differently cased "Int", takes the string
				// branch.
				int nPCValue = 0;
				int nStatValue = 0;

				// "not equal" and the default equality compare raw strings, so "01" and "1" are
				// unequal. The ordering operators parse both sides with int.Parse, where an empty
				// recommended value counts as 0 and a non-numeric local value throws
				// FormatException.
				if (strIntegerOperators[1].Equals(strOperation)) {
					bResult = !strPCValue.Equals(strStatValue);
				} else if (strIntegerOperators[2].Equals(strOperation)) {
					nPCValue = int.Parse(strPCValue);
					if (!strStatValue.Equals("")) {
						nStatValue = int.Parse(strStatValue);
					}
					bResult = (nPCValue > nStatValue ? true : false);
				} else if (strIntegerOperators[3].Equals(strOperation)) {
					nPCValue = int.Parse(strPCValue);
					if (!strStatValue.Equals("")) {
						nStatValue = int.Parse(strStatValue);
					}
					bResult = (nPCValue >= nStatValue) ? true : false;
				} else if (strIntegerOperators[4].Equals(strOperation)) {
					nPCValue = int.Parse(strPCValue);
					if (!strStatValue.Equals("")) {
						nStatValue = int.Parse(strStatValue);
					}
					bResult = (nPCValue < nStatValue) ? true : false;
				} else if (strIntegerOperators[5].Equals(strOperation)) {
					nPCValue = int.Parse(strPCValue);
					if (!strStatValue.Equals("")) {
						nStatValue = int.Parse(strStatValue);
					}
					bResult = (nPCValue <= nStatValue) ? true : false;
				} else if (strIntegerOperators[6].Equals(strOperation)) {
					nPCValue = int.Parse(strPCValue);
					if (!strStatValue.Equals("")) {
						nStatValue = int.Parse(strStatValue);
					}
					// bitwise and passes when every bit of the recommended value is set locally.
					// Recommended 5 (101) with local 7 (111) gives 5 & 7 = 5, so true; local 4
					// gives 4, so false.
					bResult = ((nStatValue & nPCValue) == nStatValue) ? true : false;
				} else if (strIntegerOperators[7].Equals(strOperation)) {
					nPCValue = int.Parse(strPCValue);
					if (!strStatValue.Equals("")) {
						nStatValue = int.Parse(strStatValue);
					}
					// bitwise or passes when the local value sets no bit outside the recommended
					// value. Recommended 5 with local 4 gives 5 | 4 = 5, so true; local 2 gives 7,
					// so false.
					bResult = ((nStatValue | nPCValue) == nStatValue) ? true : false;
				} else {
					bResult = strPCValue.Equals(strStatValue);
				}
				
			} else if (strDataType.Equals("version")) { 
				// 「.」で区切られているバージョンの場合
				
				// Stat情報の数字情報をリストに格納 例：2.44.1444 => 2,44,1444
				int nPcNum = 0;
				int nTestNum = 0;
				int nTmp = 0;
				// Each string is split into runs of ASCII digits, with any other character as a
				// separator, so "2.44.1444" becomes [2, 44, 1444]. nPcNum marks where the current
				// run starts and nTestNum counts its digits. An empty run, or one too long for an
				// int, fails TryParse and is dropped.
				List<string> listCalculation = new List<string>(){ "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
				List<int> listStatValue = new List<int>();
				List<int> listPCValue = new List<int>();

				for (int i = 0; i < strStatValue.Length; i++) {
					// Substring(i, (i + 1) - i) takes the single character at position i.
					if (!listCalculation.Contains(strStatValue.Substring(i, (i + 1) - i))) {
						if (int.TryParse(strStatValue.Substring(nPcNum, nTestNum), out nTmp)) {
							listStatValue.Add(nTmp);
						}
						nPcNum = i + 1;
						nTestNum = 0;
					} else {
						nTestNum = nTestNum + 1;
					}
				}
				// An empty recommended version yields an empty list, which is padded with zeros to
				// the PC value's length. A version ending in a non-digit leaves an empty final
				// run, which is skipped like the others.
				if (int.TryParse(strStatValue.Substring(nPcNum), out nTmp)) {
					listStatValue.Add(nTmp);
				}

				//PCから取得したバージョン情報の数字情報をリストに格納
				nPcNum = 0;
				nTestNum = 0;
				for (int i = 0; i < strPCValue.Length; i++) {
					if (!listCalculation.Contains(strPCValue.Substring(i, (i + 1) - i))) {
						if (int.TryParse(strPCValue.Substring(nPcNum, nTestNum), out nTmp)) {
							listPCValue.Add(nTmp);
						}
						nPcNum = i + 1;
						nTestNum = 0;
					} else {
						nTestNum = nTestNum + 1;
					}
				}
				// The run after the last separator is taken with Substring(nPcNum) because the
				// loop adds a run only when it reaches a separator.
				if (int.TryParse(strPCValue.Substring(nPcNum), out nTmp)) {
					listPCValue.Add(nTmp);
				}

				// The shorter list is padded with zeros, so "2.1" compares as 2.1.0 against
				// "2.1.0".
				int nStatSize = listStatValue.Count;
				int nPCSize = listPCValue.Count;

				// それぞれのリストのサイズが違うとき0置く
				if (nStatSize > nPCSize) {
					for (int i = 0; i < (nStatSize - nPCSize); i++) {
						listPCValue.Add(0);
					}
				} else if (nPCSize > nStatSize) {
					for (int i = 0; i < (nPCSize - nStatSize); i++) {
						listStatValue.Add(0);
					}
				}

				// The loop stops at the first differing pair and keeps it; when all components
				// match, the kept pair is equal. Example: "2.44.1444" against local "2.45", padded
				// to 2.45.0, stops at 44 vs 45, so "greater than" is true. Two values without
				// digits both leave 0.
				int nSetStatValue = 0;
				int nSetPCValue = 0;
				// 比較
				for (int i = 0; i < listStatValue.Count; i++) {
					nSetStatValue = listStatValue[i];
					nSetPCValue = listPCValue[i];
					if (nSetStatValue != nSetPCValue) {
						break;
					}
				}

				// 判定演算子
				if (strVersionOperators[1].Equals(strOperation)) {
					// Each operator compares only that one pair. "greater than or equal" and "less
					// than or equal" are written as the negation of the opposite strict test.
					bResult = (nSetPCValue == nSetStatValue) ? false : true;
				} else if (strVersionOperators[2].Equals(strOperation)) {
					bResult = (nSetPCValue > nSetStatValue) ? true : false;
				} else if (strVersionOperators[3].Equals(strOperation)) {
					bResult = (nSetPCValue < nSetStatValue) ? false : true;
				} else if (strVersionOperators[4].Equals(strOperation)) {
					bResult = (nSetPCValue < nSetStatValue) ? true : false;
				} else if (strVersionOperators[5].Equals(strOperation)) {
					bResult = (nSetPCValue > nSetStatValue) ? false : true;
				} else {
					bResult = (nSetPCValue == nSetStatValue) ? true : false;
				}
			}else {
				// 文字列の場合
				// 大文字小文字の比較
				if (strDefaultOperators[1].Equals(strOperation)) {

					// Plain "not equal" is a case-sensitive ordinal comparison.
					bResult = !strPCValue.Equals(strStatValue);
					// ケースのみ無視する場合
				} else if (strDefaultOperators[2].Equals(strOperation)) {

					bResult = strPCValue.Equals(strStatValue, StringComparison.InvariantCultureIgnoreCase);
					// ケースのみ無視した比較
				} else if (strDefaultOperators[3].Equals(strOperation)) {

					bResult = !strPCValue.Equals(strStatValue, StringComparison.InvariantCultureIgnoreCase);
					// パターンマッチの場合
				} else if (strDefaultOperators[4].Equals(strOperation)) {
					// Only "*" is rewritten to ".*", and the rest is used as a .NET regular
					// expression as written. The match is unanchored, so "abc*" finds "xabcdef",
					// and an invalid pattern throws ArgumentException.
					strStatValue = strStatValue.Replace("*", ".*");
					bResult = new System.Text.RegularExpressions.Regex(strStatValue).Match(strPCValue).Success;
				}else {
	
					// Exact, case-sensitive equality is the default here, and the XCCDF operand
					// below can override it.
					bResult = strPCValue.Equals(strStatValue);
					
					// 推奨値がパターン１の場合
					if (this.strXCCDFOperand != null) {

						//プロパティの値であることがわかっているため、
						//変換失敗の場合もパターン２で処理する
						try {
							// Example: local "6" with operand "4" gives 6 & 0x4 = 4, so the test
							// passes even though "6" differs from the recommended value. A
							// non-decimal local value or a non-hex operand raises FormatException,
							// which is caught and keeps the equality result.
							int nPropertyValue = int.Parse(strPCValue);
							int nRecommendValue = Convert.ToInt32(strXCCDFOperand, HEX);
							bResult = ((nPropertyValue & nRecommendValue) == nRecommendValue);
						} catch (FormatException) {
							//パターン２へ
						}
					}
				}
			}
			return bResult;

		}

		/// <summary>
		/// 変数objectray値を置き換える
		/// </summary>
		/// <param name="variableData">変数XMLから取得した情報</param>
		/// <param name="objectData">オブジェクトXMLから取得した情報</param>
		private void ExchangeVariableObjectref(VariablesData variableData,ObjectsData objectData) {

			// Only local variables are resolved here. When a local variable's object reference
			// names a registry object, that object reads its local value, and the value becomes
			// the variable's literal component that GetVariablesData returns.
			foreach (String strVariablesId in variableData.listVariablesId){
				if(variableData.mapLocalVar.ContainsKey(strVariablesId)){
					LocalvariableData localVarData = variableData.mapLocalVar[strVariablesId];
					string strObjectref = localVarData.strObjectref;
					if(objectData.mapReg.ContainsKey(strObjectref)){
						RegistryData regObjData = objectData.mapReg[strObjectref];
						regObjData.GetPCValue(true);
						localVarData.strLiteralcomponent = regObjData.strValue;
					}
				}
			}
			return;
		}

		/// <summary>
		/// オブジェクトの値を置き換える
		/// </summary>
		/// <param name="objectData">オブジェクトXMLから取得した情報</param>
		/// <param name="variableData">変数XMLから取得した情報</param>
		private void ExchangeObjectData(ObjectsData objectData, VariablesData variableData){

			// For each collected object with a var_ref, the resolved value replaces a file
			// object's path or a registry object's key. Data type and operation are filled only
			// where the object has none. An empty resolved value leaves the original path or key
			// in place.
			foreach (String objectsId in objectData.listObjectsId){
				//fileの場合var_refの値パス名指定
				if(objectData.mapFile.ContainsKey(objectsId)){
					FileData fileData = objectData.mapFile[objectsId];
					if(!string.IsNullOrEmpty(fileData.strVar_ref)){
						string strValue = GetVariablesData(variableData, fileData.strVar_ref);
						if(!string.IsNullOrEmpty(strValue)){
							fileData.strPath = strValue;
						}
						if(string.IsNullOrEmpty(fileData.strDataType)){
							strValue = GetVariablesDatatypeData(variableData, fileData.strVar_ref);
							if(!string.IsNullOrEmpty(strValue)){
								fileData.strDataType = strValue;
							}
						}
						if(string.IsNullOrEmpty(fileData.strOperation)){
							strValue = GetVariablesOperationData(variableData, fileData.strVar_ref);
							if(!string.IsNullOrEmpty(strValue)){
								fileData.strOperation = strValue;
							}
						}
					}
				}
				//regの場合var_refの値キー指定
				if(objData.mapReg.ContainsKey(objectsId)){
					RegistryData regData = objectData.mapReg[objectsId];
					if(!string.IsNullOrEmpty(regData.strVar_ref)){
						string strValue = GetVariablesData(variableData, regData.strVar_ref);
						if(!string.IsNullOrEmpty(strValue)){
							regData.strKey = strValue;
						}
						if(string.IsNullOrEmpty(regData.strDataType)){
							strValue = GetVariablesDatatypeData(variableData, regData.strVar_ref);
							if(!string.IsNullOrEmpty(strValue)){
								regData.strDataType = strValue;
							}
						}
						if(string.IsNullOrEmpty(regData.strOperation)){
							strValue = GetVariablesOperationData(variableData, regData.strVar_ref);
							if(!string.IsNullOrEmpty(strValue)){
								regData.strOperation = strValue;
							}
						}
					}
				}
			}
			return;
		}

		/// <summary>
		/// ステート変数変数の値を置き換える
		/// </summary>
		/// <param name="statData">ステートXMLから取得した情報</param>
		/// <param name="variableData">変数XMLから取得した情報</param>
		private void ExchangeStateData(StatesData statData, VariablesData variableData){

			// States get the same substitution as objects: the value goes into the path of file
			// states and the key of registry states, and a state's own data type and operation win
			// over the variable's.
			foreach (String stateId in statData.listStatesId){
				//var_refの値
				if(statData.mapFile.ContainsKey(stateId)){

					FileData fileData = statData.mapFile[stateId];

					if(!string.IsNullOrEmpty(fileData.strVar_ref)){
						string strValue = GetVariablesData(variableData, fileData.strVar_ref);
						if(!string.IsNullOrEmpty(strValue)){
							fileData.strPath = strValue;
						}
						if(string.IsNullOrEmpty(fileData.strDataType)){
							strValue = GetVariablesDatatypeData(variableData, fileData.strVar_ref);
							if(!string.IsNullOrEmpty(strValue)){
								fileData.strDataType = strValue;
							}
						}
						if(string.IsNullOrEmpty(fileData.strOperation)){
							strValue = GetVariablesOperationData(variableData, fileData.strVar_ref);
							if(!string.IsNullOrEmpty(strValue)){
								fileData.strOperation = strValue;
							}
						}
					}
				}
				if(statData.mapReg.ContainsKey(stateId)){
					RegistryData regData = statData.mapReg[stateId];
					if(!string.IsNullOrEmpty(regData.strVar_ref)){
						string strValue = GetVariablesData(variableData, regData.strVar_ref);
						if(!string.IsNullOrEmpty(strValue)){
							regData.strKey = strValue;
						}
						if(string.IsNullOrEmpty(regData.strDataType)){
							strValue = GetVariablesDatatypeData(variableData, regData.strVar_ref);
							if(!string.IsNullOrEmpty(strValue)){
								regData.strDataType = strValue;
							}
						}
						if(string.IsNullOrEmpty(regData.strOperation)){
							strValue = GetVariablesOperationData(variableData, regData.strVar_ref);
							if(!string.IsNullOrEmpty(strValue)){
								regData.strOperation = strValue;
							}
						}
					}
				}
			}
			return;
		}

		/// <summary>
		/// 変数情報を取得する
		/// </summary>
		/// <param name="variableData">変数XMLから取得した情報</param>
		/// <returns>取得した変数情報</returns>
		private string GetVariablesData(VariablesData variableData, string strVarRef){
			// Every entry of listVariablesId equal to strVarRef is visited, so a repeated id
			// overwrites the value. Constant and external variables contribute only their first
			// listed value, and an unknown var_ref returns null.
			String strValue = null;
			// Only the variable that var_ref names is read. Within it, an external value overrides
			// a constant value, which overrides a local value.
			foreach(string strVariablesId in variableData.listVariablesId.FindAll(id => id.Equals(strVarRef))){
				if(variableData.mapLocalVar.ContainsKey(strVariablesId)){
					strValue = variableData.mapLocalVar[strVariablesId].strLiteralcomponent;
				}
				if(variableData.mapConstantVar.ContainsKey(strVariablesId)){
					ConstantvariableData constVariableData = variableData.mapConstantVar[strVariablesId];
					if(constVariableData.listValue.Count != 0 ){
						strValue = constVariableData.listValue[0];
					}
				}
				if(variableData.mapExternalVar.ContainsKey(strVariablesId)){
					ExternalvariableData extVariableData = variableData.mapExternalVar[strVariablesId];
					if(extVariableData.listPossiblevalue.Count != 0 ){
						strValue = extVariableData.listPossiblevalue[0];
					}
				}
			}
			return strValue;
		}

		/// <summary>
		/// 変数情報で定義されているデータタイプを取得する
		/// </summary>
		/// <param name="variableData">変数XMLから取得した情報</param>
		/// <returns>取得した変数情報のデータタイプ</returns>
		private string GetVariablesDatatypeData(VariablesData variableData, string strVarRef){
			// Returns null for an unknown var_ref, and the callers then keep the object's or
			// state's own data type.
			string strDatatype = null;
			foreach(string strVariablesId in variableData.listVariablesId.FindAll(id => id.Equals(strVarRef))){
				// For the data type, an external variable is checked before a constant and a
				// constant before a local.
				if(variableData.mapExternalVar.ContainsKey(strVariablesId)){
					strDatatype = variableData.mapExternalVar[strVariablesId].strDatatype;
				}else if(variableData.mapConstantVar.ContainsKey(strVariablesId)){
					strDatatype = variableData.mapConstantVar[strVariablesId].strDatatype;
				}else if(variableData.mapLocalVar.ContainsKey(strVariablesId)){
					strDatatype = variableData.mapLocalVar[strVariablesId].strDatatype;
				}
			}
			return strDatatype;
		}

		/// <summary>
		/// 変数情報で定義されているオペレーションを取得する
		/// </summary>
		/// <param name="variableData">変数XMLから取得した情報</param>
		/// <returns>取得した変数情報命のオペレーション</returns>
		private  string GetVariablesOperationData(VariablesData variableData, string strVarRef){
			// Because of the else-if chain, an id in the external map is answered from there even
			// when its operation is empty. An unknown var_ref returns null.
			string strOperation = null;
			foreach(string strVariablesId in variableData.listVariablesId.FindAll(id => id.Equals(strVarRef))){
				if(variableData.mapExternalVar.ContainsKey(strVariablesId)){
					strOperation = variableData.mapExternalVar[strVariablesId].strOperation;
				}else if(variableData.mapConstantVar.ContainsKey(strVariablesId)){
					strOperation = variableData.mapConstantVar[strVariablesId].strOperation;
				}else if(variableData.mapLocalVar.ContainsKey(strVariablesId)){
					strOperation = variableData.mapLocalVar[strVariablesId].strOperation;
				}
			}
			return strOperation;
		}

		/// <summary>
		/// OVAL解析からIDを取得する
		/// </summary>
		/// <param name="docElement">XMLの情報</param>
		/// <param name="strOvalId">対象OVALのID</param>
		/// <returns>IDの値</returns>
		private string GetDefinitionID(XmlElement docElement, string strOvalId) {
			string idValue = null;

			/* OVALの解析実行 */
			idValue = ((XmlElement)((XmlElement)docElement.GetElementsByTagName("definitions").Item(0)).GetElementsByTagName("definition").Item(0)).GetAttribute("id");
			if (strOvalId.Equals(idValue)) {
				return idValue;
			}
			return null;
		}

		/// <summary>
		/// OVAL解析からファミリ情報を取得する
		/// </summary>
		/// <param name="docElement">XMLの情報</param>
		/// <returns>familyの値</returns>
		private string GetFamilyData(XmlElement docElement) {
			// Reads metadata descendants of the first definition only. Each metadata with an
			// affected element overwrites family, so the last such metadata wins, using its first
			// affected element. No affected element leaves null, and a missing attribute gives an
			// empty string; AnalysisOvalData rejects both.
			string family = null;

			/* OVALの解析実行 */
			XmlNodeList metadataList = ((XmlElement)((XmlElement)docElement.GetElementsByTagName("definitions").Item(0)).GetElementsByTagName("definition").Item(0)).GetElementsByTagName("metadata");
			for (int i = 0; i < metadataList.Count; i++) {
				XmlNodeList affectedList = ((XmlElement)metadataList.Item(i)).GetElementsByTagName("affected");
				if (affectedList.Count > 0) {
					family = ((XmlElement)affectedList.Item(0)).GetAttribute("family");
				}
			}
			return family;
		}

		/// <summary>
		/// OVAL解析からクラス情報を取得する
		/// </summary>
		/// <param name="docElement">XMLの情報</param>
		/// <returns>クラス情報の値</returns>
		private string GetClassData(XmlElement docElement) {
			/* OVALの解析実行 */
			return ((XmlElement)((XmlElement)docElement.GetElementsByTagName("definitions").Item(0)).GetElementsByTagName("definition").Item(0)).GetAttribute("class");
		}

		/// <summary>
		/// OVALからタイトルを取得する
		/// </summary>
		/// <param name="definitionNode">XMLから取得したノード情報</param>
		/// <returns>タイトル名の値</returns>
		private string GetDefinitionTitle(XmlNode definitionNode) {
			// Titles are searched among the descendants of each element child, so a title under
			// metadata is found. The last child containing a title wins.
			string title = null;
			/* OVALの解析実行 */
			XmlNodeList childNodeList = definitionNode.ChildNodes;
			for (int i = 0; i < childNodeList.Count; i++) {
				if (childNodeList.Item(i).NodeType == XmlNodeType.Element) {
					XmlNodeList titleList = ((XmlElement)childNodeList.Item(i)).GetElementsByTagName("title");
					if (titleList.Count > 0) {
						title = titleList.Item(0).InnerText;
					}
				}
			}
			return title;
		}

		/// <summary>
		/// OVALからメタデータ情報を取得する
		/// </summary>
		/// <param name="metadataNode">XMLから取得したノード情報</param>
		/// <param name="strId">取得するメタデータのID</param>
		/// <param name="nSetMapTitleValue">jvn-title取得数</param>
		/// <param name="nSetMapIdValue">jvn-ref.id取得数</param>
		/// <param name="nSetMapUrlValue">jvn-ref.url取得数</param>
		/// <returns>タイトル情報</returns>
		private string GetDefinitionMetadata(XmlNode metadataNode, string strId,
			int nSetMapTitleValue, int nSetMapIdValue, int nSetMapUrlValue) {

			// The three counts act as selectors, and a value of 2 picks what is returned. Titles
			// answer to nSetMapTitleValue, and for reference elements the URL selector takes
			// precedence over the id selector. Each match overwrites result, so the last one wins;
			// with no selector at 2, the result stays null.
			string result = null;

			/* OVALの解析実行 */
			XmlNodeList childNodeList = metadataNode.ChildNodes;
			for (int i = 0; i < childNodeList.Count; i++) {
				if (childNodeList.Item(i).NodeType == XmlNodeType.Element) {
					XmlNode node = childNodeList.Item(i);

					// 子のノードの場合、oval-metadata
					if ("jvnmeta:oval-metadata".Equals(node.Name)) {

						// 子のノードの場合、jvnmeta:title,jvnmeta:reference
						XmlNodeList jvnMetaNodeList = node.ChildNodes;
						for (int j = 0; j < jvnMetaNodeList.Count; j++) {
							if (jvnMetaNodeList.Item(j).NodeType == XmlNodeType.Element) {
								XmlNode jvnMetaNode = jvnMetaNodeList.Item(j);

								// Names are compared with their literal prefix, so elements
								// written with another prefix are not recognised.
								string tagName = jvnMetaNode.Name;
								if (tagName.Equals("jvnmeta:title")) {
									if (nSetMapTitleValue == 2) {
										result = jvnMetaNode.InnerText;
									}
								} else if (tagName.Equals("jvnmeta:reference")) {
									if (nSetMapUrlValue == 2) {
										result = ((XmlElement)jvnMetaNode).GetAttribute("ref_url");
									} else if (nSetMapIdValue == 2) {
										result = ((XmlElement)jvnMetaNode).GetAttribute("ref_id");
									}
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// OVALから脆弱性IDのリストを取得する。
		/// </summary>
		/// <returns>脆弱性IDのリスト</returns>
		public List<string> GetDefinitionList() {

			/* OVALの解析実行 */
			List<string> stringList = new List<string>();
			// Lists the ids of all element children of the first definitions element, in document
			// order. An element without an id contributes an empty string, duplicates are kept,
			// and no prior analysis is needed.
			XmlNodeList definitionsNodeList = doc.DocumentElement.GetElementsByTagName("definitions").Item(0).ChildNodes;
			for (int i = 0; i < definitionsNodeList.Count; i++) {
				if (definitionsNodeList.Item(i).NodeType == XmlNodeType.Element) {
					//IDを取得して、definitionのリストに保存する
					stringList.Add( ((XmlElement)definitionsNodeList.Item(i)).GetAttribute("id"));
				}
			}
			return stringList;
		}

		/// <summary>
		/// OVALから指定の脆弱性IDに対応するjvnmeta:titleを取得する。
		/// </summary>
		/// <param name="strId">jvnmeta:titleを取得するID</param>
		/// <returns>jvnmeta:title</returns>
		public string GetJvnmetaTitle(string strId) {

			string strResult = null;

			//①パラメータ
			this.xmlReaderErr = new Util.ErrConfXMLReader("CONF\\errMsg.xml");
			try {

				// Every definition with a matching id is searched, and each of its metadata
				// elements overwrites strResult, an empty value becoming null. The last metadata
				// element therefore decides. An unknown id returns null, and any failure, such as
				// a document without definitions, becomes VC040012.
				XmlNodeList definitionsNodeList = doc.DocumentElement.GetElementsByTagName("definitions").Item(0).ChildNodes;
				for (int i = 0; i < definitionsNodeList.Count; i++) {
					if (definitionsNodeList.Item(i).NodeType == XmlNodeType.Element) {
						string id = ((XmlElement)definitionsNodeList.Item(i)).GetAttribute("id");
						if (strId.Equals(id)) {
							XmlNodeList nodeList = definitionsNodeList.Item(i).ChildNodes;
							for (int j = 0; j < nodeList.Count; j++) {
								if (nodeList.Item(j).NodeType == XmlNodeType.Element) {

									XmlNode metadataNode = nodeList.Item(j);
									if ("metadata".Equals(metadataNode.Name)) {
										// Selector 2 in the title position requests the text of
										// jvnmeta:title.
										strResult = GetDefinitionMetadata(metadataNode, id, 2, 0, 0);
										if (string.IsNullOrEmpty(strResult)) {
											strResult = null;
										}
									}
								}
							}
						}
					}
				}
			} catch (Exception) {
				throw new VelriVanException("VC040012", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040012"));
			}
			return strResult;
		}

		/// <summary>
		/// OVALから脆弱性IDに対応するjvnmeta:refidを取得する。
		/// </summary>
		/// <param name="strId">jvnmeta:refidを取得するID</param>
		/// <returns>jvnmeta:refid</returns>
		public string GetJvnmetaRefid(string strId) {
			string strResult = null;

			//①パラメータ
			this.xmlReaderErr = new Util.ErrConfXMLReader("CONF\\errMsg.xml");
			try {
				// Uses the same search as GetJvnmetaTitle, including the last-metadata-wins rule
				// and the VC040012 mapping.
				XmlNodeList definitionsNodeList = doc.DocumentElement.GetElementsByTagName("definitions").Item(0).ChildNodes;
				for (int i = 0; i < definitionsNodeList.Count; i++) {
					if (definitionsNodeList.Item(i).NodeType == XmlNodeType.Element) {
						string id = ((XmlElement)definitionsNodeList.Item(i)).GetAttribute("id");
						if (strId.Equals(id)) {
							XmlNodeList nodeList = definitionsNodeList.Item(i).ChildNodes;
							for (int j = 0; j < nodeList.Count; j++) {
								if (nodeList.Item(j).NodeType == XmlNodeType.Element) {

									XmlNode metadataNode = nodeList.Item(j);
									if ("metadata".Equals(metadataNode.Name)) {
										// The middle selector requests the ref_id attribute of
										// jvnmeta:reference.
										strResult = GetDefinitionMetadata(metadataNode, id, 0, 2, 0);
										if (string.IsNullOrEmpty(strResult)) {
											strResult = null;
										}
									}
								}
							}
						}
					}
				}

			} catch (Exception) {
				throw new VelriVanException("VC040012", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040012"));
			}
			return strResult;
		}

		/// <summary>
		/// OVALから脆弱性IDに対応するjvnmeta:refurlを取得する。
		/// </summary>
		/// <param name="strId">jvnmeta:refurlを取得するID</param>
		/// <returns>jvnmeta:refurl</returns>
		public string GetJvnmetaRefurl(string strId) {
			string strResult = null;

			//①パラメータ
			this.xmlReaderErr = new Util.ErrConfXMLReader("CONF\\errMsg.xml");
			try {

				XmlNodeList definitionsNodeList = doc.DocumentElement.GetElementsByTagName("definitions").Item(0).ChildNodes;
				for (int i = 0; i < definitionsNodeList.Count; i++) {
					if (definitionsNodeList.Item(i).NodeType == XmlNodeType.Element) {
						string id = ((XmlElement)definitionsNodeList.Item(i)).GetAttribute("id");
						if (strId.Equals(id)) {
							XmlNodeList nodeList = definitionsNodeList.Item(i).ChildNodes;
							for (int j = 0; j < nodeList.Count; j++) {
								if (nodeList.Item(j).NodeType == XmlNodeType.Element) {

									XmlNode metadataNode = nodeList.Item(j);
									if (metadataNode.Name.Equals("metadata")) {
										// The last selector requests ref_url, which
										// GetDefinitionMetadata checks before ref_id.
										strResult = GetDefinitionMetadata(metadataNode, id, 0, 0, 2);
										if (string.IsNullOrEmpty(strResult)) {
											strResult = null;
										}
									}
								}
							}
						}
					}
				}


			} catch (Exception) {
				throw new VelriVanException("VC040012", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040012"));
			}
			return strResult;
		}

		/// <summary>
		/// OVALから該当製品情報全てを取得する
		/// </summary>
		/// <returns>該当製品情報全ての値</returns>
		public List<string> GetPlatformList() {

			List<string> stringList = new List<string>();
			//①パラメータ
			this.xmlReaderErr = new Util.ErrConfXMLReader("CONF\\errMsg.xml");
			try {
				/* OVALの解析実行 */
				XmlNodeList metadataList = ((XmlElement)((XmlElement)doc.DocumentElement.GetElementsByTagName("definitions").Item(0)).GetElementsByTagName("definition").Item(0)).GetElementsByTagName("metadata");
				for (int i = 0; i < metadataList.Count; i++) {
					XmlNodeList affectedList = ((XmlElement)metadataList.Item(i)).GetElementsByTagName("affected");
					for (int j = 0; j < affectedList.Count; j++) {
						XmlNodeList platformList = ((XmlElement)affectedList.Item(j)).GetElementsByTagName("platform");

						for (int k = 0; k < platformList.Count; k++) {
							XmlNode platformNode = platformList.Item(k);
							stringList.Add(platformNode.InnerText);
						}
					}
				}
			} catch (Exception) {
				throw new VelriVanException("VC040012", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040012"));
			}
			return stringList;
		}
		
		/// <summary>
		/// レジストリテストのキーを取得し、PCのレジストリと照合する
		/// </summary>
		/// <param name="doc">XMLの情報</param>
		/// <param name="regTestNL">テストのノードリスト</param>
		/// <param name="index">対象テストの位置</param>
		/// <param name="strTestId">テストのID</param>
		/// <param name="bV2Mode">V2モード</param>
		/// <returns>常にfalse</returns>
		private bool RegistryXML(XmlDocument doc, XmlNodeList regTestNL, int index, String strTestId, bool bV2Mode) {

			// These start empty and are overwritten by each registry_object whose id equals the
			// object reference, so the last such object wins.
			String hive = "";
			String key = "";
			String dataType = "";
			String operation = "";
			List<String> keys = new List<String>();
			List<String> match_keys = new List<String>();
			try{
				
				// The test element is taken by index from the caller's node list, and only its
				// first object child is read. A test without one fails with a null reference that
				// the catch turns into VC040008.
				XmlElement regOB = (XmlElement)regTestNL.Item(index);
				XmlNodeList regOBNL = regOB.GetElementsByTagName("object");
				XmlElement regOBNLE = (XmlElement)regOBNL.Item(0);
				String objectRef = regOBNLE.GetAttribute("object_ref");
				
				XmlNodeList docOBEL = this.doc.DocumentElement.GetElementsByTagName("objects");
				for (int i = 0; i < docOBEL.Count; i++) {
					XmlElement docOBE = (XmlElement)docOBEL.Item(i);
					XmlNodeList regobjNL = docOBE.GetElementsByTagName("registry_object");
					for (int j = 0; j < regobjNL.Count; j++) {
						XmlElement regobjE = (XmlElement)regobjNL.Item(j);
						String objId = regobjE.GetAttribute("id");
						
						if (objId.Equals(objectRef)) {
							XmlNodeList hiveNL = regobjE.GetElementsByTagName("hive");
							if (hiveNL.Count > 0) {
								hive = hiveNL.Item(0).InnerText;
							}
							XmlNodeList keyNL = regobjE.GetElementsByTagName("key");
							if (keyNL.Count > 0) {
								XmlElement keyElement = (XmlElement)keyNL.Item(0);
								dataType = keyElement.GetAttribute("datatype");
								operation = keyElement.GetAttribute("operation");
								key = keyNL.Item(0).InnerText;
							}
						}
					}
				}
				// Outside V2 mode, and for the first test element, matching subkeys are
				// collected. In V2 mode any later test compares the collected values instead, so
				// the collecting test must come first among the test children.
				if(regOB == regOB.ParentNode.SelectSingleNode("*") || !bV2Mode) {
					// The raw key is recorded as the test's recommended value before any registry
					// lookup.
					this.mapRecommendValue[strTestId] = key;
					
					// The enumeration root comes from the key: take the text after the last '^',
					// cut before a '*' that is not its first character, then cut after the last
					// backslash. Example: ^SOFTWARE\Foo\Bar* gives SOFTWARE\Foo\Bar, then
					// SOFTWARE\Foo\. A key without a backslash gives an empty root.
					string[] wildKeys = key.Split('^');
					string wildKey = "";
					foreach (string wK in wildKeys) {
						wildKey = wK;
					}
					int wildIndex = wildKey.IndexOf("*");
					if(wildIndex > 0){
						wildKey = wildKey.Substring(0, wildIndex);
					}
					wildIndex = wildKey.LastIndexOf("\\");
					wildKey= wildKey.Substring(0, wildIndex + 1);
					
					RegistryReader.GetRegKeys(hive, wildKey, keys);
					if (keys != null && keys.Count > 0) {
						string converter = key;
						// The key is escaped before '*' becomes ".*" so that registry separators
						// and other characters match literally in the regex; '^' stays an anchor.
						converter = System.Text.RegularExpressions.Regex.Escape(converter).Replace("\\^", "^");
						// In the example, Escape gives \^SOFTWARE\\Foo\\Bar\*, restoring the
						// anchor gives ^SOFTWARE\\Foo\\Bar\*, and this step gives
						// ^SOFTWARE\\Foo\\Bar.*. That pattern matches, case-sensitively, any name
						// starting with SOFTWARE\Foo\Bar.
						converter = converter.Replace("\\*", ".*");
						for (int i = 0; i < keys.Count; i++) {
							// pattern match uses that regex. Any other operation requires the
							// whole key to equal the enumerated name, ignoring case.
							if (operation.Equals("pattern match")) {
								if (new System.Text.RegularExpressions.Regex(converter).Match(keys[i]).Success){
									match_keys.Add(keys[i]);
								}
							}else {
								if (key.Equals(keys[i], StringComparison.InvariantCultureIgnoreCase)) {
									match_keys.Add(keys[i]);
								}
							}
						}
						for (int i = 0; i < match_keys.Count; i++) {
							string value = string.Empty;
							// Each match keeps only the part after the enumeration root, cut
							// before the first double backslash, so SOFTWARE\Foo\Bar 2.1 gives
							// "Bar 2.1". A repeated value is added once, and values from earlier
							// tests of the same analysis remain.
							string allKey = match_keys[i].Substring(wildKey.Length);
							if(allKey.IndexOf("\\\\") == -1){
								value = allKey;
							}else {
								value = allKey.Substring(0, allKey.IndexOf("\\\\"));
							}
							if (!regValues.Contains(value)){
								regValues.Add(value);
							}
						}
					}
				}else {
					// v2モード
					if(regValues.Count > 0) {
						for(int i = 0 ; i < regValues.Count ; i++) {
							// Each collected value is compared with the key's last segment, using
							// the key element's operation and data type. Example: key
							// SOFTWARE\Foo\2.0, "greater than or equal", "version" stores 1 for a
							// collected "2.1" and 2 for "1.9".
							int changeValue = ValueCompare(operation, dataType, key.Substring(key.LastIndexOf("\\") + 1), regValues[i]) ? 1 : 2;
							mapRegValueResult[regValues[i]] = changeValue;
						}
					}
				}
			}catch(Exception){
				// Every failure inside, including regex and comparison errors, becomes VC040008
				// with bSetMessage set, so AnalysisOvalData rethrows it unchanged.
				bSetMessage = true;
				throw new VelriVanException("VC040008", this.xmlReaderErr.GetElementValueByTagName("errmsg", "VC040008"));
			} finally {
				keys = null;
				match_keys = null;
			}
			
			// The return value is always false. Results are passed back only through regValues,
			// mapRegValueResult and mapRecommendValue.
			return false;
		}
	}
}
