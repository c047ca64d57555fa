/*
 * Reads OVAL variable definitions out of an XML document into lookup tables keyed by variable id.
 * CollectVariableData walks every variables element and, inside each one, its local_variable,
 * constant_variable and external_variable descendants. It copies their attributes and text into
 * LocalvariableData, ConstantvariableData and ExternalvariableData holders. Each id is appended to
 * listVariablesId, and the holder is stored in the map for its kind. The constructor creates the
 * collections and nothing clears them, so a second call to CollectVariableData adds duplicate ids
 * to the list and overwrites map entries.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Jp.Velrivan.Checker.Common.Util
{
    /// <summary>
    /// OVALバリアブルデータ
    /// </summary>
    /// 
    /// <remarks>
    /// OVALバリアブルデータのメンバ変数と、関連する処理を実装するクラス
    /// </remarks>
    public class VariablesData
    {

        // メンバ変数
        //バリエーションのオブジェクトの情報セット
        public List<String> listVariablesId;
        //ローカル
        public Dictionary<String, LocalvariableData> mapLocalVar;
        //コンスト
        public Dictionary<String, ConstantvariableData> mapConstantVar;
        //エクスター
        public Dictionary<String, ExternalvariableData> mapExternalVar;

        public VariablesData()
        {
            // Because every collection exists from construction on, a caller that reads them
            // before or without collecting gets empty collections rather than null.
            listVariablesId = new List<String>();
            mapLocalVar = new Dictionary<String, LocalvariableData>();
            mapConstantVar = new Dictionary<String, ConstantvariableData>();
            mapExternalVar = new Dictionary<String, ExternalvariableData>();
        }

        /// <summary>
        /// Variables情報取得処理
        /// </summary>
        public void CollectVariableData(XmlElement docElement)
        {  // バリエーション情報
            // Every variables block is processed, and the searches below include nested
            // descendants.
            XmlNodeList variable_path = docElement.GetElementsByTagName("variables");
            for (int varsIdx = 0; varsIdx < variable_path.Count; varsIdx++)
            {  // ローカルバリエーション情報
                // Each variables block handles all local variables first, then constants, then
                // externals, so listVariablesId is grouped by kind rather than kept in document
                // order. For example, a local A, a constant B and a local C give the list A, C, B.
                XmlNodeList varlist = ((System.Xml.XmlElement)variable_path.Item(varsIdx)).GetElementsByTagName("local_variable");
                // Elements are matched by qualified name, so an element written with a namespace
                // prefix is not found.
                for (int localIdx = 0; localIdx < varlist.Count; localIdx++)
                {  //各構成要素毎にデータをとって保持しておく
                    LocalvariableData variables = new LocalvariableData();
                    String varID = ((System.Xml.XmlElement)varlist.Item(localIdx)).GetAttribute("id");
                    // The id list records duplicates in the order found, while each map keeps only
                    // the last entry for an id.
                    listVariablesId.Add(varID);
                    variables.strId = varID;
                    // GetAttribute returns an empty string for a missing attribute. These fields
                    // therefore become "" rather than staying null, unlike the component fields,
                    // which stay null when their element is absent.
                    variables.strDatatype = ((System.Xml.XmlElement)varlist.Item(localIdx)).GetAttribute("datatype");
                    variables.strOperation = ((System.Xml.XmlElement)varlist.Item(localIdx)).GetAttribute("operation");
                    XmlNodeList objectcomp = ((System.Xml.XmlElement)varlist.Item(localIdx)).GetElementsByTagName("object_component");
                    // Only the first component of each kind is kept; later ones are ignored.
                    if (objectcomp.Count != 0)
                    {
                        // InnerText joins all the descendant text of the component.
                        variables.strObjectcomponent = objectcomp.Item(0).InnerText;
                        // The text and these three attributes all come from the same first
                        // object_component, so they always describe one element.
                        variables.strObjectref = ((System.Xml.XmlElement)objectcomp.Item(0)).GetAttribute("object_ref");
                        variables.strItemfield = ((System.Xml.XmlElement)objectcomp.Item(0)).GetAttribute("item_field");
                        variables.strRecordfield = ((System.Xml.XmlElement)objectcomp.Item(0)).GetAttribute("record_field");
                    }
                    // The three component kinds are looked up independently, so one local variable
                    // can have several of them set at once.
                    XmlNodeList variablecomp = ((System.Xml.XmlElement)varlist.Item(localIdx)).GetElementsByTagName("variable_component");
                    if (variablecomp.Count != 0)
                    {
                        variables.strVariablecomponent = variablecomp.Item(0).InnerText;
                        variables.strVarref = ((System.Xml.XmlElement)variablecomp.Item(0)).GetAttribute("var_ref");
                    }
                    XmlNodeList litecomp = ((System.Xml.XmlElement)varlist.Item(localIdx)).GetElementsByTagName("literal_component");
                    if (litecomp.Count != 0)
                    {
                        variables.strLiteralcomponent = litecomp.Item(0).InnerText;
                    }
                    // An id that is also used by a constant or external variable does not clash
                    // here, because each kind has its own map; listVariablesId then holds that id
                    // more than once.
                    mapLocalVar[varID] = variables;
                }  // コンスタントバリエーション情報

                XmlNodeList conlist = ((System.Xml.XmlElement)variable_path.Item(varsIdx)).GetElementsByTagName("constant_variable");
                for (int constIdx = 0; constIdx < conlist.Count; constIdx++)
                {
                    ConstantvariableData convariables = new ConstantvariableData();
                    String varID = ((System.Xml.XmlElement)conlist.Item(constIdx)).GetAttribute("id");
                    listVariablesId.Add(varID);
                    convariables.strId = varID;
                    convariables.strDatatype = ((System.Xml.XmlElement)conlist.Item(constIdx)).GetAttribute("datatype");
                    convariables.strOperation = ((System.Xml.XmlElement)conlist.Item(constIdx)).GetAttribute("operation");
                    // The search covers all descendants, so value elements nested at any depth
                    // inside the constant are collected too.
                    XmlNodeList value = ((System.Xml.XmlElement)conlist.Item(constIdx)).GetElementsByTagName("value");
                    // Every value element is kept, in document order.
                    for (int valueIdx = 0; valueIdx < value.Count; valueIdx++)
                    {
                        String valuepath = value.Item(valueIdx).InnerText;
                        convariables.listValue.Add(valuepath);
                    }
                    mapConstantVar[varID] = convariables;
                }  //外部バリエーション情報

                XmlNodeList exterlist = ((System.Xml.XmlElement)variable_path.Item(varsIdx)).GetElementsByTagName("external_variable");
                for (int externIdx = 0; externIdx < exterlist.Count; externIdx++)
                {
                    ExternalvariableData extervariables = new ExternalvariableData();
                    String varID = ((System.Xml.XmlElement)exterlist.Item(externIdx)).GetAttribute("id");
                    listVariablesId.Add(varID);
                    extervariables.strId = varID;
                    extervariables.strDatatype = ((System.Xml.XmlElement)exterlist.Item(externIdx)).GetAttribute("datatype");
                    extervariables.strOperation = ((System.Xml.XmlElement)exterlist.Item(externIdx)).GetAttribute("operation");
                    // Possible values and possible restrictions go to separate lists, so their
                    // order relative to each other is not kept.
                    XmlNodeList possvalue = ((System.Xml.XmlElement)exterlist.Item(externIdx)).GetElementsByTagName("possible_value");
                    // Possible values and restrictions are kept as plain text, in document order.
                    for (int possValueIdx = 0; possValueIdx < possvalue.Count; possValueIdx++)
                    {
                        String value = possvalue.Item(possValueIdx).InnerText;
                        extervariables.listPossiblevalue.Add(value);
                    }
                    XmlNodeList possrest = ((System.Xml.XmlElement)exterlist.Item(externIdx)).GetElementsByTagName("possible_restriction");
                    for (int possRestIdx = 0; possRestIdx < possrest.Count; possRestIdx++)
                    {
                        String value = possrest.Item(possRestIdx).InnerText;
                        extervariables.listPossiblerestriction.Add(value);
                    }
                    // As with the other kinds, a later external variable with the same id replaces
                    // the earlier one in this map.
                    mapExternalVar[varID] = extervariables;
                }
            }
        }
    }

    /// <summary>
    /// A plain data holder; the value list is never null.
    /// </summary>
    public class ConstantvariableData
    {
        public String strId = null;
        public String strDatatype = null;
        public String strOperation = null;
        /// <summary>
        /// The list is created with the object, so CollectVariableData can add to it right away
        /// without a null check.
        /// </summary>
        public List<String> listValue = new List<String>();
    }

    /// <summary>
    /// A plain data holder; both lists are never null.
    /// </summary>
    public class ExternalvariableData
    {
        public String strId = null;
        public String strDatatype = null;
        public String strOperation = null;
        public List<String> listPossiblevalue = new List<String>();
        /// <summary>
        /// Each restriction is stored as its whole inner text. Its attributes and child structure
        /// are not kept.
        /// </summary>
        public List<String> listPossiblerestriction = new List<String>();
    }

    /// <summary>
    /// A plain data holder. A component field stays null when the variable has no component of that
    /// kind.
    /// </summary>
    public class LocalvariableData
    {
        public String strId = null;
        public String strDatatype = null;
        public String strOperation = null;
        /// <summary>
        /// Holds the joined text of the first object_component. The next three fields hold that
        /// same element's attributes.
        /// </summary>
        public String strObjectcomponent = null;
        public String strObjectref = null;
        public String strItemfield = null;
        public String strRecordfield = null;
        public String strVariablecomponent = null;
        /// <summary>
        /// The var_ref attribute of the first variable_component is kept as text and is not looked
        /// up in mapLocalVar, mapConstantVar or mapExternalVar here.
        /// </summary>
        public String strVarref = null;
        public String strLiteralcomponent = null;
    }
}
