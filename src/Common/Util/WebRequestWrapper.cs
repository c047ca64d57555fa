/*
 * Wraps a WebRequest so a response can be fetched in one of two modes, chosen by the static
 * optionUi field. In command-line mode, GetResponse just forwards to the request. In gui mode, a
 * 407 from the proxy shows ProxyAuthDialog, stores the entered credentials on the default proxy,
 * builds a fresh request for the same URI through a WebProxy that carries them, and retries.
 * optionUi is shared by every instance, so one setting governs all later downloads.
 */
using System;
using System.Windows.Forms;

using System.Net;
 

namespace Jp.Velrivan.Checker.Common.Util
{
    /// <summary>
    /// WebRequestクラスのラッパー
    /// </summary>
    public class WebRequestWrapper
    {
        //実行モード(cui:コマンドラインモード,gui:画面操作可能モード)
        public static string optionUi;
        /// <summary>
        /// Replaced by a newly created request for the same URI after each accepted dialog.
        /// </summary>
        private WebRequest myRequest;


        //WebResponse取得メソッドを持つクラスのインスタンスを直接newできないと思われるので、ラップすることにした。
        public WebRequestWrapper(WebRequest request)
        {
            myRequest = request;
        }

        /// <summary>
        /// The default is command-line mode, in which no dialog is shown. Set the field to "gui" to
        /// enable the proxy login prompt.
        /// </summary>
        static WebRequestWrapper() {
            optionUi = "cui";
        }


        /// <summary>
        /// インターネットリソースへのレスポンスを取得する。
        /// </summary>
        /// <returns>インターネットリソースへのレスポンス。</returns>
        public WebResponse GetResponse()
        {
            // The comparison ignores case, so "GUI" also selects the dialog path.
            if (optionUi.Equals("gui", StringComparison.OrdinalIgnoreCase))
            {
                return GetResponseProxyAuthDlg();
            }
            else
            {
                return myRequest.GetResponse();
            }
        }

        /// <summary>
        /// インターネットリソースへのレスポンスを取得する。407エラー時に認証情報を入力させるダイアログを表示する。
        /// </summary>
        /// <returns>インターネットリソースへのレスポンス。</returns>
        private WebResponse GetResponseProxyAuthDlg()
        {
            // True only after an accepted dialog, which makes the loop send the new request once
            // more.
            bool dlgFlag = false;
            WebResponse result = null;

            // Repeats until a request succeeds; each 407 shows the dialog again, and cancelling
            // rethrows the 407.
            do
            {
                try
                {
                    result = myRequest.GetResponse();
                    // Clearing the flag ends the loop as soon as a response arrives.
                    dlgFlag = false;
                }
                catch (WebException se)
                {
                    //Proxy認証画面が出る前はProtocolErrorになる。
                    if (se.Status == WebExceptionStatus.ProtocolError)
                    {
                        //407エラー発生か確認し
                        if (((HttpWebResponse)se.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                        {
                            //Proxyのアドレス取得
                            string proxy = myRequest.Proxy.GetProxy(myRequest.RequestUri).ToString();

                            //Proxyの現在の認証情報を取得
                            NetworkCredential credentials = (NetworkCredential)myRequest.Proxy.Credentials;
                            // Empty strings are the defaults when the proxy has no credentials
                            // set.
                            string username = "";
                            string password = "";
                            if (credentials != null)
                            {
                                username = credentials.UserName;
                                password = credentials.Password;
                            }

                            //Proxy認証用ダイアログを表示
                            ProxyAuthDialog dialog = new ProxyAuthDialog(proxy, username, password);
                            dialog.ShowDialog();

                            // Assigning to WebRequest.DefaultWebProxy changes the credentials seen
                            // by later requests that use the default proxy, not only this one.
                            if(dialog.DialogResult == DialogResult.OK)
                            {
                                //入力された認証情報を設定
                                WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(dialog.Username, dialog.Password);
                                // Disposed only after Username and Password have been read from
                                // it.
                                dialog.Dispose();

                                //再度アクセス
                                myRequest = WebRequest.Create(myRequest.RequestUri.AbsoluteUri);
                                // The address from GetProxy is reused, so the retry goes through
                                // the same proxy that answered 407.
                                WebProxy webProxy = new WebProxy(proxy);
                                webProxy.Credentials = WebRequest.DefaultWebProxy.Credentials; //new WebProxyを作ったら初期値が入ったので、DefaultProxyを代入して、認証情報を付加した物を用いる。
                                myRequest.Proxy = webProxy;

                                dlgFlag = true;
                            }
                            else
                            {
                                dialog.Dispose();
                                // Cancelling rethrows the original 407, which the download methods
                                // in GetResponse map to VC010020.
                                throw se;
                            }

                        }
                        else
                        {
                            //407エラー以外は投げる。
                            throw se;
                        }
                    }
                    else
                    {
                        //ProtocolError以外は投げる。
                        throw se;
                    }
                }
            } while (dlgFlag);

            // Non-null here, because the loop exits only after a successful GetResponse or by
            // throwing.
            return result;
        }
    }
}
