/*
 * Parses a version-notification XML string and returns the description to show for the given tool
 * version. Every version element examined must carry a ver attribute. For an element whose ver
 * equals the version, the description child with the latest yyyy/MM/dd date wins. A missing
 * versioninfo element or ver attribute throws VC050001, and any other failure, such as malformed
 * XML, throws VC050002. An empty string is returned when no matching version yields a description.
 */
using Jp.Velrivan.Checker.Common.Util;
using System;
using System.Xml;
using System.Globalization;
 
namespace Jp.Velrivan.Checker.Common.Util
{
    public static class VersionInfoXMLReader
    {
        /// <summary>
        /// version is compared exactly and case-sensitively with each ver; a null version throws
        /// inside the try and so surfaces as VC050002.
        /// </summary>
        public static string GetNotification(string xmlString, string version)
        {
            // エラー設定ファイル
            ErrConfXMLReader errReader = new ErrConfXMLReader("CONF\\errMsg.xml");

            try
            {
                // 取得したXMLをDOMとして読み込む
                XmlDocument doc = new XmlDocument();
                // Malformed XML throws here, and the general catch below turns that into VC050002.
                doc.LoadXml(xmlString);

                // versioninfoタグがあれば処理を続行する
                if (doc.GetElementsByTagName("versioninfo").Count > 0)
                {
                    // version elements are collected from anywhere in the document, not only from
                    // under versioninfo.
                    XmlNodeList versionListElemList = doc.GetElementsByTagName("version");

                    // 説明
                    string desc = string.Empty;

                    // 取得した全てのversionタグのリストを走査
                    foreach (XmlNode versionNode in versionListElemList)
                    {
                        if (versionNode.Attributes["ver"] == null)
                        {
                            // versionタグにver属性がない場合は例外を投げる
                            string strErr = errReader.GetElementValueByTagName("errmsg", "VC050001");
                            // Thrown inside the try, but the first catch rethrows it unchanged, so
                            // it is not remapped to VC050002.
                            throw new VelriVanException("VC050001", strErr);
                        }

                        // ツールのバージョンとverの値が同じなら通知表示をする
                        if (version.Equals(versionNode.Attributes["ver"].Value))
                        {
                            // 最も新しい日付以外は通知表示をしない(使わない)
                            DateTime maxDate = DateTime.MinValue;

                            // Only direct children are examined, so description elements nested
                            // deeper are ignored.
                            foreach (XmlNode descNode in versionNode.ChildNodes)
                            {
                                // 要素ノードで、nameタグがdescriptionで、dateタグがあったら処理続行
                                if (descNode.NodeType == XmlNodeType.Element && descNode.Name.Equals("description") && descNode.Attributes["date"] != null)
                                {
                                    // descriptionタグのdate属性を格納
                                    string strDate = descNode.Attributes["date"].Value;

                                    // A date in another layout, such as one with dashes or a
                                    // one-digit month, fails to parse and is skipped. Because the
                                    // test below is strict, of two descriptions with the same
                                    // date, the first is kept.
                                    DateTime dateResult = DateTime.MinValue;

                                    // dateタグの文字列から日付データへ型変換できたら処理続行
                                    if (DateTime.TryParseExact(strDate, "yyyy/MM/dd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dateResult))
                                    {
                                        // とっておいた最大日付を超え
                                        if (dateResult > maxDate)
                                        {
                                            // 再度、最大日付に現在の候補を設定し
                                            maxDate = dateResult;

                                            // 説明を格納
                                            desc = descNode.InnerText;
                                        }
                                    }
                                }
                            }

                            // Scanning stops at the first matching version that produced text; a
                            // later entry for the same version is read only if the earlier one
                            // gave none.
                            if (string.IsNullOrEmpty(desc) == false)
                            {
                                break;
                            }
                        }
                    }

                    // 一番新しい説明を戻り値にセット
                    return desc;
                }
                else
                {
                    // ルート直下にversioninfoタグがない場合は例外を投げる
                    string strErr = errReader.GetElementValueByTagName("errmsg", "VC050001");
                    throw new VelriVanException("VC050001", strErr);
                }
            }
            catch (VelriVanException errException)
            {
                // 対応したMyJVNExceptionを再スロー
                throw errException;
            }
            catch (Exception)
            {
                // XMLの取得に失敗した場合は例外を投げる
                string strErr = errReader.GetElementValueByTagName("errmsg", "VC050002");
                // The original exception is discarded, and only the code and message are kept.
                throw new VelriVanException("VC050002", strErr);
            }
        }
    }
}
