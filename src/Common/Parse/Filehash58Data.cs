/*
 * Reads one filehash58_object element into fields, then hashes the file it names and returns the
 * digest as lowercase hex. CollectObjectData must run first. GetPCValue resolves a path with the
 * same precedence used for file_object (filepath, then path joined with filename, then path, then
 * filename) and passes it to GetFileDigest, which picks the algorithm from strHashType. An empty
 * string comes back when no location is given, the file is missing, or the hash type is not one of
 * the five names matched.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Xml;

namespace Jp.Velrivan.Checker.Common.Parse
{
	/// <summary>
	/// OVAL定義XML【objects】の【filehash58_object】を扱うクラス
	/// </summary>
	public class Filehash58Data
	{
		//要素群
		private string strFilePath = null;
		public string strPath;
		private string strFileName = null;
		public string strHashType;
		public string strHash;

		//属性群
		public string strDataType = null;
		public string strOperation = null;

		/// <summary>
		/// 【filehash58_object】からデータを取り出して変数に格納する。
		/// </summary>
		/// <param name="objectNode">filehash58_objectの【Element Node】</param>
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
				else if (tag.Equals("hash_type"))
				{
					this.strHashType = element.InnerText;
				}
				else if (tag.Equals("hash"))
				{
					this.strHash = element.InnerText;
				}

				//属性の保存
				if (tag.Equals("filepath") || tag.Equals("path") || tag.Equals("filename") || tag.Equals("hash_type") || tag.Equals("hash"))
				{
					// Taken from the first listed child with a non-empty value; a missing
					// attribute yields an empty string, so later children can fill it.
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
		/// パターン値の解釈（【filehash58_object】の処理）
		/// </summary>
		public string GetPCValue()
		{
			StringBuilder sb = new StringBuilder();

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
					// Adds a separator only when path does not already end with one, so C:\dir and
					// C:\dir\ with a.exe both give C:\dir\a.exe on Windows.
					strPath = this.strPath.Length - 1 == this.strPath.LastIndexOf(chrSeparator) ? this.strPath + this.strFileName : this.strPath + chrSeparator + this.strFileName;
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
				return "";
			}
			FileInfo fileinfo = new FileInfo(strPath);
			if (fileinfo.Exists)
			{
				byte[] byteValue = GetFileDigest(strPath);
				if (byteValue == null)
				{
					return string.Empty;
				}

				for (int i = 0; i < byteValue.Length; i++)
				{
					byte b = byteValue[i];
					// Convert.ToString(b, 16) drops leading zeros and gives lowercase, so 10
					// becomes a and is padded to 0a, keeping two characters per byte; a 32-byte
					// SHA-256 digest yields 64 characters.
					if (b < 16)
					{
						sb.Append("0");
					}
					string strHex = Convert.ToString(b, 16);
					sb.Append(strHex);
				}
			}
			return sb.ToString();
		}

		private byte[] GetFileDigest(string strFileName)
		{
			using (FileStream fstream = File.OpenRead(strFileName))
			{
				// strHashType must have been set by a hash_type child, since it is dereferenced
				// here; names match ignoring case, so sha-256 selects SHA256.
				if (this.strHashType.Equals("MD5", StringComparison.InvariantCultureIgnoreCase))
				{
					MD5 md5 = MD5.Create();
					md5.ComputeHash(fstream);
					return md5.Hash;
				}
				else if (this.strHashType.Equals("SHA-1", StringComparison.InvariantCultureIgnoreCase))
				{
					SHA1 sha1 = SHA1.Create();
					sha1.ComputeHash(fstream);
					return sha1.Hash;
				}
				else if (this.strHashType.Equals("SHA-256", StringComparison.InvariantCultureIgnoreCase))
				{
					SHA256 sha256 = SHA256.Create();
					sha256.ComputeHash(fstream);
					return sha256.Hash;
				}
				else if (this.strHashType.Equals("SHA-384", StringComparison.InvariantCultureIgnoreCase))
				{
					SHA384 sha384 = SHA384.Create();
					sha384.ComputeHash(fstream);
					return sha384.Hash;
				}
				else if (this.strHashType.Equals("SHA-512", StringComparison.InvariantCultureIgnoreCase))
				{
					SHA512 sha512 = SHA512.Create();
					sha512.ComputeHash(fstream);
					return sha512.Hash;
				}
			}
			// Reached only for an unmatched hash type, after the stream is closed; the caller
			// turns null into an empty string.
			return null;
		}

	}
}
