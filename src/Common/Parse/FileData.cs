/*
 * Reads one file_object element into fields, then resolves them to a local file and stores a value
 * for it in strValue. CollectObjectData must run first to fill the path fields and the shared
 * var_ref, datatype and operation attributes. GetPCValue then builds a path from those fields and
 * calls HashFileReader or PropertyFileReader on it.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using Jp.Velrivan.Checker.Common.Reader;

namespace Jp.Velrivan.Checker.Common.Parse
{
	/// <summary>
	/// OVAL定義XML【objects】の【file_object】を扱うクラス
	/// </summary>
	public class FileData
	{
		/// <summary>
		/// Set only from a filepath child; when non-empty it takes precedence over path and
		/// filename in GetPCValue.
		/// </summary>
		private string strFilePath = null;
		public string strPath;
		private string strFileName = null;
		public string strmsChecksum = null;
		public string strVersion = null;


		//属性群
		public string strVar_ref = null;
		public string strDataType = null;
		public string strOperation = null;
		public string strValue = null;

		/// <summary>
		/// 【file_object】からデータを取り出して変数に格納する。
		/// </summary>
		/// <param name="objectNode">file_objectの【Element Node】</param>
		public void CollectObjectData(XmlNode objectNode)
		{
			XmlNodeList childList = objectNode.ChildNodes;

			for (int index = 0; index < childList.Count; index++)
			{
				if (childList.Item(index).NodeType != XmlNodeType.Element)
				{
					continue;
				}
				XmlNode element = childList.Item(index);
				string tag = element.Name;
				//要素の保存
				if (tag.Equals("filepath"))
				{
					this.strFilePath = element.InnerText;
				}
				else if (tag.Equals("path"))
				{
					this.strPath = element.InnerText;
				}
				else if (tag.Equals("filename"))
				{
					this.strFileName = element.InnerText;
				}
				else if (tag.Equals("ms_checksum"))
				{
					this.strmsChecksum = element.InnerText;
				}
				else if (tag.Equals("version"))
				{
					this.strVersion = element.InnerText;
				}

				//属性の保存
				if (tag.Equals("filepath") || tag.Equals("path") || tag.Equals("filename") || tag.Equals("ms_checksum") || tag.Equals("version"))
				{
					// Each attribute comes from the first matching child that supplies it;
					// GetAttribute returns an empty string when absent, so a later child can still
					// fill it.
					if (string.IsNullOrEmpty(this.strVar_ref))
					{
						this.strVar_ref = ((XmlElement)element).GetAttribute("var_ref");
					}
					if (string.IsNullOrEmpty(this.strDataType))
					{
						this.strDataType = ((XmlElement)element).GetAttribute("datatype");
					}
					if (string.IsNullOrEmpty(this.strOperation))
					{
						this.strOperation = ((XmlElement)element).GetAttribute("operation");
					}
				}
			}
		}

		/// <summary>
		/// パターン値の解釈（【file_object】の処理）
		/// </summary>
		/// <param name="strSum">ベリファイ版チェックサム</param>
		/// <param name="strVer">本製品データベースの対象ソフトのバージョン</param>
		public void GetPCValue(string strSum, string strVer)
		{
			char chrSeparator = Path.DirectorySeparatorChar;
			string strPath = null;

			if (!string.IsNullOrEmpty(this.strFilePath))
			{
				strPath = this.strFilePath;
			}
			else if (!string.IsNullOrEmpty(this.strPath))
			{
				if (!string.IsNullOrEmpty(this.strFileName))
				{
					// True only when the path already ends in the separator; e.g. on Windows,
					// C:\dir\ plus a.exe gives C:\dir\a.exe, and C:\dir gets a separator inserted
					// to reach the same result.
					if (this.strPath.Length - 1 == this.strPath.LastIndexOf(chrSeparator))
					{
						strPath = this.strPath + this.strFileName;
					}
					else
					{
						strPath = this.strPath + chrSeparator + this.strFileName;
					}

				}
				else
				{
					strPath = this.strPath;
				}
			}
			else if (!string.IsNullOrEmpty(this.strFileName))
			{
				strPath = this.strFileName;
			}
			else
			{
				// With no filepath, path or filename there is nothing to look up and strValue
				// stays unchanged, as it also does when the file does not exist.
				return;
			}
			FileInfo fileinfo = new FileInfo(strPath);
			if (fileinfo.Exists)
			{
				try
				{
					if (!string.IsNullOrEmpty(strSum))
					{
						this.strValue = HashFileReader.GetFileHash(strPath);
					}
					if (!string.IsNullOrEmpty(strVer))
					{
						// Runs after the checksum branch, so when both arguments are non-empty the
						// version result replaces the checksum.
						this.strValue = PropertyFileReader.GetExeFileVersion(strPath);
					}

				}
				catch (Exception e)
				{
					// Rethrows as a plain Exception that carries only the original message.
					throw new Exception(e.Message);
				}
			}
		}
	}
}
