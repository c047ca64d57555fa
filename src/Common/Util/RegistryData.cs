/*
 * Holds one OVAL registry object or state. CollectObjectData copies the text of the hive, key,
 * name and value children, along with the first non-empty var_ref, datatype and operation
 * attributes. GetPCValue then reads the local registry through Reader.RegistryReader and
 * overwrites strValue. Keys containing an asterisk are resolved by listing existing subkeys and
 * matching them with a regular expression built from the key. The public fields stay readable by
 * callers after both steps.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Jp.Velrivan.Checker.Common.Util
{
    /// <summary>
    /// OVALレジストリデータ
    /// </summary>
    /// 
    /// <remarks>
    /// OVALレジストリデータを保持する実装クラス
    /// </remarks>
    public class RegistryData
    {
        private String strHive = null;  //object[hive]
        public String strKey = null;  //object[key]
        private String strName = null;  //object[name]
        public String strVar_ref = null;
        public String strDataType = null;
        public String strOperation = null;
        public String strValue = null;

        /// <summary>
        /// 各変数にオブジェクト情報をセット
        /// </summary>
        /// 
        /// <param name="objectNode">オブジェクトノード</param>
        public void CollectObjectData(XmlNode objectNode)
        {  // Ovalのオブジェクト情報を取得
            // Only direct element children are read, and a repeated tag overwrites the earlier
            // value.
            XmlNodeList objchildren = objectNode.ChildNodes;
            for (int i = 0; i < objchildren.Count; i++)
            {
                if (objchildren.Item(i).NodeType == XmlNodeType.Element)
                {
                    XmlNode child = objchildren.Item(i);
                    string nodename = child.Name;
                    //タグ値を取得          
                    if (nodename.Equals("hive"))
                    {
                        strHive = child.InnerText;
                    }
                    else if (nodename.Equals("key"))
                    {
                        strKey = child.InnerText;
                    }
                    else if (nodename.Equals("name"))
                    {
                        strName = child.InnerText;
                    }
                    else if (nodename.Equals("value"))
                    {
                        strValue = child.InnerText;
                    }

                    // The three attributes are filled from the first of these four children that
                    // carries a non-empty value. For example, if key has no datatype and name has
                    // datatype="int", strDataType becomes "int".
                    if (nodename.Equals("hive") || nodename.Equals("key")
                           || nodename.Equals("name") || nodename.Equals("value"))
                    {
                        if (string.IsNullOrEmpty(strVar_ref))
                        {
                            strVar_ref = ((System.Xml.XmlElement)child).GetAttribute("var_ref");
                        }
                        if (string.IsNullOrEmpty(strDataType))
                        {
                            strDataType = ((System.Xml.XmlElement)child).GetAttribute("datatype");
                        }
                        if (string.IsNullOrEmpty(strOperation))
                        {
                            strOperation = ((System.Xml.XmlElement)child).GetAttribute("operation");
                        }
                    }
                }
            }
            // A missing name becomes an empty string. GetPCValue relies on this to tell a state
            // without a name apart from one with a name.
            if (strName == null)
            {
                strName = "";
            }
        }

        /// <summary>
        /// PCからObject上の各値を取得する
        /// </summary>
        /// 
        /// <param name="bStateExists">ステートの有無</param>
        public void GetPCValue(bool bStateExists) //GetPCValueReg
        {
            // Without a hive and a key, strValue keeps whatever CollectObjectData gave it.
            if (string.IsNullOrEmpty(strHive) || string.IsNullOrEmpty(strKey))
            {
                return;
            }
            if (strKey.IndexOf('*') == -1)
            {
                {
                    // Because hive and key were present, GetAttribute has set strDataType to at
                    // least an empty string, so Equals is not called on null. An empty or unlisted
                    // type takes the GetReg path.
                    if (strDataType.Equals("string") || strDataType.Equals("version"))
                    {
                        strValue = Reader.RegistryReader.GetReg(strHive, strKey, strName);
                    }
                    else if (strDataType.Equals("int"))
                    {
                        strValue = Reader.RegistryReader.GetRegDWORD(strHive, strKey, strName);
                    }
                    else
                    {
                        strValue = Reader.RegistryReader.GetReg(strHive, strKey, strName);
                    }
                }
            }
            else
            {
                string key = "";
                var subKey = "";
                List<string> listKey = new List<string>();
                // Only the part after the last '^' is kept. For example, "^SOFTWARE\Foo\*\Bar"
                // gives "SOFTWARE\Foo\*\Bar", cutting at '*' gives "SOFTWARE\Foo\", and the last
                // backslash keeps "SOFTWARE\Foo\" as the start key.
                string[] parentKey = strKey.Split('^');
                {
                    foreach (string item in parentKey)
                    {
                        key = item;
                    }
                }
                int index = key.IndexOf("*");
                if (index > 0)
                {
                    key = key.Substring(0, index);
                }
                index = key.LastIndexOf("\\");
                // If no backslash remains, LastIndexOf returns -1 and key becomes empty, so the
                // listing starts at the hive root.
                key = key.Substring(0, index + 1);

                string wildkey = strKey;
                // 存在するレジストリパスを再帰的に全てListに格納する
                Reader.RegistryReader.GetRegKeys(strHive, key, listKey);
                bool bMatch = false;
                // Pathのアスタリスクを正規表現に変換する
                if (listKey.Count > 0)
                {
                    // The key is escaped for the regex; then each asterisk becomes ".*", and '^'
                    // stays an anchor.
                    wildkey = System.Text.RegularExpressions.Regex.Escape(wildkey).Replace("\\^", "^");
                    wildkey = wildkey.Replace("\\*", ".*");
                    // 存在するレジストリパスと正規表現で照合
                    for (int i = 0; i < listKey.Count; i++)
                    {
                        // The first listed path that matches wins. The pattern has no end anchor,
                        // so a deeper path with a matching prefix also succeeds. For example,
                        // "^SOFTWARE\\Foo\\.*\\Bar" matches "SOFTWARE\Foo\X\Bar\Baz".
                        if (System.Text.RegularExpressions.Regex.Match(listKey[i], wildkey).Success)
                        //レジストリパスが存在するのかチェック
                        {
                            subKey = listKey[i];
                            bMatch = true;
                            break;
                        }
                    }
                    // ステート要素が存在しないばあい
                    if (string.IsNullOrEmpty(strName))
                    {
                        // With no value name, the result is the matched key path itself, or an
                        // empty string when nothing matched.
                        strValue = subKey;
                    }
                    else
                    {
                        // レジストリとステート要素が存在する場合
                        if (bMatch)
                        {
                            if (strDataType.Equals("string") || strDataType.Equals("version"))
                            {
                                strValue = Reader.RegistryReader.GetReg(strHive, subKey, strName);
                            }
                            else if (strDataType.Equals("int"))
                            {
                                strValue = Reader.RegistryReader.GetRegDWORD(strHive, subKey, strName);
                            }
                            else
                            {
                                strValue = Reader.RegistryReader.GetReg(strHive, subKey, strName);
                            }
                        }
                    }
                }
            }
        }
    }
}
