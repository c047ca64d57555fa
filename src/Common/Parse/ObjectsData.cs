/*
 * Walks every objects element in an OVAL definitions document and builds one parser per recognised
 * object child, keyed by its id attribute. Each element child's id goes into listObjectsId in
 * document order, including kinds with no parser. File_object, registry_object and
 * filehash58_object children are each parsed by their own CollectObjectData and stored in the
 * matching dictionary.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Jp.Velrivan.Checker.Common.Util;

namespace Jp.Velrivan.Checker.Common.Parse
{
	/// <summary>
	/// OVAL定義XML【objects】を扱うクラス
	/// </summary>
	public class ObjectsData
	{
		//IDリスト
		public List<string> listObjectsId;
		//Mapセット
		public Dictionary<String, RegistryData> mapReg;
		public Dictionary<String, FileData> mapFile;
		public Dictionary<String, Filehash58Data> mapHash58;

		public ObjectsData()
		{
			listObjectsId = new List<string>();
			mapFile = new Dictionary<string, FileData>();
			mapReg = new Dictionary<string, RegistryData>();
			mapHash58 = new Dictionary<string, Filehash58Data>();
		}

		/// <summary>
		/// 【objects】からデータを取り出して変数に格納する。
		/// </summary>
		/// <param name="docElement">【oval_definitions】の【Element Node】</param>
		public void CollectObjectData(XmlElement docElement)
		{
			// GetElementsByTagName searches all descendants, so objects elements at any depth are
			// included.
			XmlNodeList objectsNodeList = docElement.GetElementsByTagName("objects");
			for (int index = 0; index < objectsNodeList.Count; index++)
			{
				XmlNodeList childList = objectsNodeList.Item(index).ChildNodes;
				for (int index2 = 0; index2 < childList.Count; index2++)
				{
					XmlNode element = childList.Item(index2);
					if (childList.Item(index2).NodeType == XmlNodeType.Element)
					{
						string id = ((XmlElement)childList.Item(index2)).GetAttribute("id");
						listObjectsId.Add(id);

						//file_objectの処理
						if ("file_object".Equals(element.Name))
						{
							FileData objFile = new FileData();
							objFile.CollectObjectData(element);
							// Indexer assignment means a duplicate id keeps the last object parsed
							// while listObjectsId holds the id twice; a missing id attribute gives
							// an empty-string key.
							mapFile[id] = objFile;
						}

					//registry_objectの処理
						else if ("registry_object".Equals(element.Name))
						{
							RegistryData objReg = new RegistryData();
							objReg.CollectObjectData(element);
							mapReg[id] = objReg;
						}

					//filehash58_objectの処理
						else if ("filehash58_object".Equals(element.Name))
						{
							Filehash58Data objHash = new Filehash58Data();
							objHash.CollectObjectData(element);
							mapHash58[id] = objHash;
						}
					}
				}
			}
		}
	}
}
