using Jp.Velrivan.Checker.Common.Util;
using System;
using System.Collections.Generic;
using System.Text;

namespace Jp.Velrivan.Checker.Common.Parse
{
    /// <summary>
    /// OVALリスト作成XML（GetOvalListModel）の解析クラス
    /// </summary>
    /// 
    /// <remarks>
    /// OVALリスト作成XML（GetOvalListModel）の解析を行い、返却値とする処理を実現する。
    /// <para>
    /// [利用手順]<br />
    /// 　１．OvalListXML()メソッドを実行する<br />
    /// 　　＜正常時＞<br />
    /// 　　　ＯＶＡＬリストが返却されます。<br />
    /// 　　＜異常時＞<br />
    /// 　　　VelriVanExceptionが返却されます。例外情報を確認してください。<br /><br />
    /// </para>
    /// </remarks>
    /// <seealso cref="ParseResponse">
    /// OVALリスト作成XML解析 スーパークラス
    /// </seealso>
    public class ParseOvalList : ParseResponse
    {
        /// <summary>
        /// GetOvalListModelXMLを解析する処理を実行する。
        /// </summary>
        /// 
        /// <param name="xmlResponse">OVALリスト作成XMLファイルを格納するStringBuilder</param>
        /// 
        /// <returns>
        /// OVALリスト
        /// </returns>
        /// 
        /// <exception cref="VelriVanException">
        /// GetOvalListModelXMLの解析に失敗した場合に通知される。
        /// </exception>
        public List<string> OvalListXML(StringBuilder xmlResponse)
        {
            // Stays empty only until GetOvalID succeeds; any failure in the try block is turned
            // into VC040010, so callers never receive a partial list.
            List<string> ovalListXML = new List<string>();

            // 設定値取得クラスのインスタンス
            xmlReaderErr = new ErrConfXMLReader("CONF\\errMsg.xml");

            // Every exception here is reported with the same code VC040010.
            try
            {
                // Vendor情報リストクラスのインスタンス
                OvalListXMLReader ovalVendorInfo = new OvalListXMLReader(xmlResponse);
                // Vendor情報リスト構造体取得
                ovalListXML = ovalVendorInfo.GetOvalID("VendorInfo");
            }
            catch (Exception)
            {
                // 例外通知
                throw new VelriVanException(Constants.ERRMSG_040010, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_040010));
            }

            // Returns the list built from the "VendorInfo" entries of the reply.
            return ovalListXML;
        }

        /// <summary>
        /// Status情報を解析する処理を実行する。
        /// </summary>
        /// 
        /// <param name="xmlResponse">InstalledSoftwareModelXMLファイル</param>
        /// 
        /// <param name="nProc">定義ファイル取得jarMainからの呼出しかどうか</param>
        /// 
        /// <exception cref="VelriVanException">
        /// ガイドラインマスタの設定値取得に失敗した場合に通知する。
        /// </exception>
        public void CheckStatus(StringBuilder xmlResponse, int nProc) {

            // 設定値取得クラスのインスタンス
            xmlReaderErr = new ErrConfXMLReader("CONF\\errMsg.xml");

            //XML解析
            try
            {
                // A fresh document replaces any earlier one, so CheckStatus below always reads
                // this reply.
                doc = new System.Xml.XmlDocument();
                // With no resolver, external entities and DTDs named in the reply are not fetched
                // while loading.
                doc.XmlResolver = null;
                doc.LoadXml(xmlResponse.ToString());
            }
            catch (Exception)
            {
                // 例外通知
                throw new VelriVanException(Constants.ERRMSG_040010, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_040010));
            }

            // Sets retCd, errCd, errMsg and totalResRet from the first status:Status element; if
            // none exists they keep their earlier values.
            CheckStatus();    //Status情報解析

            // retCd 1 means the service reported an error, and its own code and message are passed
            // on unchanged.
            if (retCd == 1)
            {
                // 例外通知
                throw new VelriVanException(errCd, errMsg, 11);
            }
            else if (totalResRet == 0 && nProc != 1)
            {
                // データが取得できない場合、例外を通知
                throw new VelriVanException(Constants.ERRMSG_030015, xmlReaderErr.GetElementValueByTagName("errmsg", Constants.ERRMSG_030015));
            }

        }
    }
}
