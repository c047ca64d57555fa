/*
 * Collects OVAL states from every "states" element below the given element. Each direct child
 * element has its id added to listStatesId. For file_state, registry_state and filehash58_state
 * elements, a data object is built from the child and stored under that id.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Jp.Velrivan.Checker.Common.Parse;

namespace Jp.Velrivan.Checker.Common.Util
{
    /// <summary>
    /// OVALステートデータ
    /// </summary>
    /// 
    /// <remarks>
    /// OVALステートデータを評価有無を保持する実装クラス
    /// </remarks>
    public class StatesData
    {

        // メンバ変数
        // ステート情報セット
        public List<String> listStatesId;
        //レジストリ
        public Dictionary<String, RegistryData> mapReg;
        //ファイル
        public Dictionary<String, FileData> mapFile;
        //ハッシュ
        public Dictionary<String, Filehash58Data> mapHash58;

        public StatesData()
        {
            listStatesId = new List<String>();
            mapReg = new Dictionary<String, RegistryData>();
            mapFile = new Dictionary<String, FileData>();
            mapHash58 = new Dictionary<String, Filehash58Data>();
        }

        /// <summary>
        /// States情報取得処理
        /// </summary>
        public void CollectStateData(XmlElement docElement)
        {  // ステート情報
            // All "states" elements anywhere below docElement are processed, but only their direct
            // children are read.
            XmlNodeList stateslist = docElement.GetElementsByTagName("states");
            for (int statesIdx = 0; statesIdx < stateslist.Count; statesIdx++)
            {
                XmlNodeList statechildren = stateslist.Item(statesIdx).ChildNodes;

                for (int i = 0; i < statechildren.Count; i++)
                {
                    XmlNode child = statechildren.Item(i);
                    if (statechildren.Item(i).NodeType == XmlNodeType.Element)
                    {
                        String stateID = ((System.Xml.XmlElement)statechildren.Item(i)).GetAttribute("id");
                        //ステートID情報セット
                        listStatesId.Add(stateID);
                        // Tag names are compared through Name, so a prefixed element name does not
                        // match these three cases and adds only its id.
                        if ("file_state".Equals(child.Name))
                        { //ファイルからOVAL評価するオブジェクトの情報取得
                            FileData objfile = new FileData(); objfile.CollectObjectData(child);
                            mapFile[stateID] = objfile;
                        }
                        else if ("registry_state".Equals(child.Name))
                        { //レジストリからOVAL評価するオブジェクトの情報取得
                            RegistryData objreg = new RegistryData();
                            objreg.CollectObjectData(child);
                            mapReg[stateID] = objreg;
                        }
                        else if ("filehash58_state".Equals(child.Name))
                        {
                            Filehash58Data objhash = new Filehash58Data();
                            objhash.CollectObjectData(child);
                            mapHash58[stateID] = objhash;
                        }
                    }
                }
            }
        }
    }
}
