/*
 * Loads an XML settings file from a 4_Reference folder placed relative to the current directory,
 * then reads text values by parent and child tag names. SetFile must run first, since the lookup
 * reads the document it stores.
 */
using System;
using System.Xml;
using System.IO;

namespace Jp.Velrivan.Checker.Common.Util
{
	/// <summary>XMLファイルから設定情報を取得する機能を提供します。</summary>
	public class ConfXMLReader
	{
		/// <summary>XMLファイルを操作するクラス</summary>
		protected internal XmlDocument doc;

		/// <summary>操作対象ファイルを設定する。</summary>
		/// <param name="fileName">操作対象ファイル名。</param>
		protected internal void SetFile(System.String fileName)
		{
			doc = new XmlDocument();
			// With no resolver, loading fetches no external DTDs or entities.
			doc.XmlResolver = null;
			doc.Load(CreatePath(fileName));
		}

		/// <summary>タグに設定されている値を返します。</summary>
		/// <param name="parentTag">取得するプロパティ情報の親タグ</param>
		/// <param name="childTag">取得するプロパティ情報</param>
		/// <returns>設定値(該当なしの場合はnull値)。</returns>
		/// <exception cref="VelriVanException">指定したタグが見つからない場合。</exception>
		public virtual string GetElementValueByTagName(string parentTag, string childTag)
		{
			System.String valueStr = null;
			XmlNodeList parentNodes = doc.GetElementsByTagName(parentTag);
			bool appeared = false;

			// Every matching parent is visited, so when several qualify, the last one whose child
			// tag has content supplies the value.
			for (int i = 0; i < parentNodes.Count; i++)
			{
				XmlNode child = parentNodes.Item(i);
				if (child.NodeType == XmlNodeType.Element)
				{
					XmlNodeList veNodes = ((XmlElement)child).GetElementsByTagName(childTag);
					if (veNodes != null)
					{
						XmlElement veElem = (XmlElement)veNodes.Item(0);
						if (veElem != null)
						{
							XmlNodeList nlist = veElem.ChildNodes;
							if (nlist.Count != 0)
							{
								// Only the first child node counts; if that node is an element,
								// its Value is null, and null is returned without an exception.
								valueStr = nlist.Item(0).Value;
								appeared = true;
							}
						}
					}
				}
			}
			if (!appeared)
			{
				//例外処理
				throw new VelriVanException("VC090099", "設定ファイルにタグが見つかりません。", 2);
			}
			return valueStr;
		}

		/// <summary>[フォルダのパス]+[設定ファイル名]の文字列を返す。</summary>
		/// <param name="fileName">設定ファイル名。</param>
		/// <returns>[フォルダのパス]+[設定ファイル名]の文字列。</returns>
		private System.String CreatePath(System.String fileName)
		{
			System.String path = System.Environment.CurrentDirectory;
			int idx = path.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
			System.String pPath = path.Substring(0, idx);

			// パスに6_Toolが含まれないときは，もう一つ上の階層へ
			if (path.IndexOf("6_Tool", System.StringComparison.OrdinalIgnoreCase) == -1)
			{
				idx = pPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
				// The cut is taken on path, which starts with pPath, so the result matches.
				// Example: C:\x\y\z becomes C:\x, while C:\x\6_Tool\z becomes C:\x\6_Tool.
				pPath = path.Substring(0, idx);
			}

			return pPath + System.IO.Path.DirectorySeparatorChar + "4_Reference" + System.IO.Path.DirectorySeparatorChar + fileName.Replace('\\', System.IO.Path.DirectorySeparatorChar);
		}
	}
}
