/*
 * Holds the parsing state that the parser subclasses share: the loaded XmlDocument, the
 * error-message reader, and the status fields that CheckStatus fills in. A subclass must load doc
 * before it calls CheckStatus. It then reads retCd, errCd, errMsg and totalResRet to decide
 * whether to throw. The fields live on the instance, so a second CheckStatus call on the same
 * object overwrites them, except where a branch leaves a field untouched.
 */
using Jp.Velrivan.Checker.Common.Util;
using System;
using System.Xml;

namespace Jp.Velrivan.Checker.Common.Parse
{
    /// <summary>
    /// XML解析 スーパークラス
    /// </summary>
    /// 
    /// <remarks>
    /// 引数として与えられたテキストから、XML解析を行い返却することを実現する。
    /// </remarks>
    public class ParseResponse
    {

        // インスタンス変数
        protected internal ErrConfXMLReader xmlReaderErr = null;      // エラーメッセージ取得用クラスのインスタンス
        protected internal XmlDocument doc = null;                    // 解析したXML
        protected internal int retCd = 0;                             // 処理結果コード
        protected internal int totalResRet = 0;                       // データ有無
        protected internal String errCd = null;                       // エラーコード
        protected internal String errMsg = null;                      // エラーメッセージ

        /// <summary>
        /// Status情報解析
        /// </summary>
        protected internal void CheckStatus()
        {
            // GetElementsByTagName matches the qualified name "status:Status" literally, so the
            // element must carry exactly that prefix. Only the first match is read. If there is no
            // match, every status field keeps its earlier value, which is 0 or null on a new
            // instance.
            XmlNodeList statusList = doc.DocumentElement.GetElementsByTagName("status:Status");
            if (0 < statusList.Count && statusList.Item(0).NodeType == System.Xml.XmlNodeType.Element)
            {
                // GetAttribute returns an empty string when the attribute is missing, so a missing
                // or non-numeric retCd makes int.Parse throw FormatException here.
                retCd = int.Parse(((System.Xml.XmlElement)statusList.Item(0)).GetAttribute("retCd"));				//処理結果
                if (retCd == 1)
                {
                    errCd = ((System.Xml.XmlElement)statusList.Item(0)).GetAttribute("errCd");							//エラーコード
                    errMsg = ((System.Xml.XmlElement)statusList.Item(0)).GetAttribute("errMsg");						//エラーメッセージ
                }
                else
                {
                    // totalResRet is parsed only when retCd is not 1, and it has the same
                    // FormatException risk when it is missing.
                    totalResRet = int.Parse(((System.Xml.XmlElement)statusList.Item(0)).GetAttribute("totalResRet"));	//データ有無
                }
            }
        }
    }
}
