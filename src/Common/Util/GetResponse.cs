/*
 * Downloads text over HTTP: definition files, XCCDF content and a version notice, all through one
 * shared request routine. Each public method first loads CONF\errMsg.xml so failures can be
 * reported with messages looked up by ID, then fetches the URL. A proxy authentication refusal is
 * reported as VC010020 and other request failures as VC050003.
 */
using System;
using System.Linq;
using System.Text;

using System.Windows.Forms;
using System.Net;
using System.IO;

namespace Jp.Velrivan.Checker.Common.Util
{
    /// <summary>
    /// サーバにリクエストを発行して返却されたメッセージをStringBuilderで返却する。
    /// </summary>
    public class GetResponse
    {
        /// <summary>
        /// Response bodies are read as UTF-8; the Content-Type charset is not consulted.
        /// </summary>
        private Encoding  Enc = Encoding.GetEncoding("utf-8");

        /// <summary>
        /// OVAL定義ファイルのURL取得。
        /// </summary>
        /// <param name="reqURL"></param>
        /// <returns></returns>
        public StringBuilder GetResponseOval(string reqURL)
        {

            // Created before the request, so a missing or unreadable message file aborts with
            // VC040013 before any network access.
            ErrConfXMLReader xmlErr = new ErrConfXMLReader("CONF\\errMsg.xml");

            try
            {
                return GetResponseCommon(reqURL);
            }
            catch (WebException ex)
            {
                // Only an HTTP 407 reply maps to VC010020; other web failures, such as timeouts or
                // other HTTP error codes, fall to VC050003.
                if (ex.Status == WebExceptionStatus.ProtocolError
                    && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                {
                    //認証中にキャンセルされた場合はここへ飛ぶ
                    throw new VelriVanException("VC010020", xmlErr.GetElementValueByTagName("errmsg", "VC010020"));

                }
                else
                {
                    throw new VelriVanException("VC050003", xmlErr.GetElementValueByTagName("errmsg", "VC050003"));
                }
            }
            catch (Exception)
            {
                // Catches non-web failures such as an invalid URL from WebRequest.Create; the
                // VelriVanException thrown in the WebException handler above is not caught again
                // here.
                throw new VelriVanException("VC050003", xmlErr.GetElementValueByTagName("errmsg", "VC050003"));
            }
        }

        /// <summary>
        /// XCCDFダウンロード
        /// </summary>
        /// <param name="reqURL">XCCDF URL</param>
        /// <returns>XCCDF</returns>
        public StringBuilder GetResponseXccdf(string reqURL)
        {
            // Same error mapping as GetResponseOval; only the resource behind the URL differs.
            ErrConfXMLReader xmlErr = new ErrConfXMLReader("CONF\\errMsg.xml");

            try
            {
                return GetResponseCommon(reqURL);
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError
                    && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                {
                    //認証中にキャンセルされた場合はここへ飛ぶ
                    throw new VelriVanException("VC010020", xmlErr.GetElementValueByTagName("errmsg", "VC010020"));

                }
                else
                {
                    throw new VelriVanException("VC050003", xmlErr.GetElementValueByTagName("errmsg", "VC050003"));
                }
            }
            catch (Exception)
            {
                throw new VelriVanException("VC050003", xmlErr.GetElementValueByTagName("errmsg", "VC050003"));
            }
        }

        /// <summary>
        /// バージョン通知ファイル取得。
        /// </summary>
        /// <param name="reqURL"></param>
        /// <returns></returns>
        public StringBuilder GetResponseVersion(string reqURL)
        {
            ErrConfXMLReader xmlErr = new ErrConfXMLReader("CONF\\errMsg.xml");

            try
            {
                return GetResponseCommon(reqURL);
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError
                    && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                {
                    //認証中にキャンセルされた場合はここへ飛ぶ
                    throw new VelriVanException("VC010020", xmlErr.GetElementValueByTagName("errmsg", "VC010020"));

                }
                else
                {
                    throw new VelriVanException("VC050003", xmlErr.GetElementValueByTagName("errmsg", "VC050003"));
                }
            }
            catch (Exception)
            {
                throw new VelriVanException("VC050003", xmlErr.GetElementValueByTagName("errmsg", "VC050003"));
            }
        }

        /// <summary>
        /// Reads the whole response line by line and appends the lines without their terminators,
        /// so a body of "a", newline, "b" comes back as "ab".
        /// </summary>
        private StringBuilder GetResponseCommon(string reqURL)
        {
            StringBuilder sb = new StringBuilder();

            WebRequest myRequest;
            myRequest = WebRequest.Create(reqURL);
            WebRequestWrapper myRequestWrapper = new WebRequestWrapper(myRequest);

            using (StreamReader sr = new StreamReader(myRequestWrapper.GetResponse().GetResponseStream(), Enc))
            {
                String resRow = String.Empty;
                while ((resRow = sr.ReadLine()) != null)
                {
                    sb.Append(resRow);
                }
            }

            return sb;
        }
    }
}
