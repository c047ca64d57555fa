/*
 * Reads and updates the proxy settings held in the XML document of a SysConfXMLReader.
 * UpdateProxySetting creates or fills the url, username and password children of the first proxy
 * element, then saves the whole document to the file it came from. The getters read the first
 * //proxy child values back. Passwords are stored encrypted through AESCryptoService and decrypted
 * on read. Write failures become VC010036, url and user name read failures become VC040013, and
 * the password getter returns an empty string instead of throwing.
 */
using System;
using System.Xml;

namespace Jp.Velrivan.Checker.Common.Util
{
    public class SysConfProxySetting
    {
        /// <summary>
        /// Shared with the caller, so edits made here change the same document the caller's reader
        /// holds.
        /// </summary>
        private SysConfXMLReader xml;
        private ErrConfXMLReader errXml;

        public SysConfProxySetting(SysConfXMLReader reader)
        {
            this.xml = reader;
            // Loaded up front so error texts are available in the catch blocks; a missing
            // errMsg.xml makes this constructor itself fail with VC040013.
            this.errXml = new ErrConfXMLReader("CONF\\errMsg.xml");
        }


        /// <summary>
        /// プロキシの設定を更新する。
        /// </summary>
        /// <param name="url">Proxyサーバアドレス</param>
        /// <param name="userName">Proxy認証で用いるユーザ名</param>
        /// <param name="password">Proxy認証で用いるパスワード</param>
        public void UpdateProxySetting(string url, string userName, string password)
        {
            try
            {
                // The url, username and password elements are looked up under the first proxy
                // element only.
                XmlNodeList proxyList = xml.doc.GetElementsByTagName("proxy");

                // proxy要素が設定ファイルに記述されていない場合
                if (proxyList.Count == 0)
                {
                    // The new proxy element goes last under the document's root element.
                    XmlElement root = xml.doc.DocumentElement;
                    XmlElement proxy = xml.doc.CreateElement("proxy");
                    XmlElement urlElem = xml.doc.CreateElement("url");
                    urlElem.InnerText = url;
                    XmlElement usernameElem = xml.doc.CreateElement("username");
                    usernameElem.InnerText = userName;
                    XmlElement passwordElem = xml.doc.CreateElement("password");
                    // An empty password is stored as is, with no encryption; any other value is
                    // stored encrypted.
                    passwordElem.InnerText = (string.IsNullOrEmpty(password)) ? password : AESCryptoService.EncryptString(password);

                    proxy.AppendChild(urlElem);
                    proxy.AppendChild(usernameElem);
                    proxy.AppendChild(passwordElem);

                    root.AppendChild(proxy);
                }
                else
                {
                    // A bare name in SelectNodes matches only direct children of this proxy
                    // element, unlike the descendant search used to find proxy itself.
                    XmlNodeList urlElement = proxyList[0].SelectNodes("url");
                    XmlNodeList usernameElement = proxyList[0].SelectNodes("username");
                    XmlNodeList passwordElement = proxyList[0].SelectNodes("password");

                    if (urlElement.Count > 0)
                    {
                        // Only the first url child is overwritten, and any further url children
                        // keep their old text.
                        urlElement[0].InnerText = url;
                    }
                    else
                    {
                        // A missing child is created and appended at the end of proxy, so element
                        // order can differ from a block built in the branch above.
                        XmlElement urlElem = xml.doc.CreateElement("url");
                        urlElem.InnerText = url;
                        proxyList[0].AppendChild(urlElem);
                    }

                    if (usernameElement.Count > 0)
                    {
                        usernameElement[0].InnerText = userName;
                    }
                    else
                    {
                        XmlElement usernameElem = xml.doc.CreateElement("username");
                        usernameElem.InnerText = userName;
                        proxyList[0].AppendChild(usernameElem);
                    }

                    if (passwordElement.Count > 0)
                    {
                        passwordElement[0].InnerText = (string.IsNullOrEmpty(password)) ? password : AESCryptoService.EncryptString(password);
                    }
                    else
                    {
                        XmlElement passwordElem = xml.doc.CreateElement("password");
                        passwordElem.InnerText = (string.IsNullOrEmpty(password)) ? password : AESCryptoService.EncryptString(password);
                        proxyList[0].AppendChild(passwordElem);
                    }
                }

                // The file is saved back to the path it was loaded from, the local path of BaseURI.
                xml.doc.Save(new Uri(xml.doc.BaseURI).LocalPath);

            }catch{

                // Any failure, including encryption or save errors, is reported as VC010036, and
                // the cause is not kept.
                throw new VelriVanException("VC010036", errXml.GetElementValueByTagName("errmsg", "VC010036"));
            }
        }


        /// <summary>
        /// プロキシのURLを取得する。
        /// </summary>
        /// <returns>プロキシのURL</returns>
        public string GetProxyURL()
        {
            try
            {
                string url = string.Empty;

                // //proxy/url matches url children of a proxy element anywhere in the document;
                // only the first match in document order is read.
                XmlNodeList urlNodeList = xml.doc.SelectNodes("//proxy/url");

                // A value is returned only when a url element sits under proxy; otherwise the
                // result is empty.
                if (urlNodeList.Count > 0 && urlNodeList.Item(0).ParentNode.Name.Equals("proxy"))
                {
                    url = urlNodeList.Item(0).InnerText;
                }

                return url;

            }catch{

                // Unlike the reader constructors, this throw passes no third argument.
                throw new VelriVanException("VC040013", "設定ファイルの読み込み中に例外が発生しました。");
            }
        }


        /// <summary>
        /// プロキシのユーザ名を取得する。
        /// </summary>
        /// <returns>プロキシのユーザ名</returns>
        public string GetProxyUserName()
        {
            try
            {
                string userName = string.Empty;

                // Same lookup rule as the url getter, applied to username.
                XmlNodeList usernameNodeList = xml.doc.SelectNodes("//proxy/username");

                if (usernameNodeList.Count > 0 && usernameNodeList.Item(0).ParentNode.Name.Equals("proxy"))
                {
                    userName = usernameNodeList.Item(0).InnerText;
                }

                return userName;

            }catch{

                throw new VelriVanException("VC040013", "設定ファイルの読み込み中に例外が発生しました。");
            }
        }


        /// <summary>
        /// プロキシのパスワードを取得する。
        /// </summary>
        /// <returns>プロキシのパスワード</returns>
        public string GetProxyPassword()
        {
            // Stays empty unless decryption completes, so this is the value returned whenever the
            // try block throws.
            string password = string.Empty;

            try
            {
                string passwordStr = string.Empty;

                XmlNodeList passwordNodeList = xml.doc.SelectNodes("//proxy/password");

                if (passwordNodeList.Count > 0 && passwordNodeList.Item(0).ParentNode.Name.Equals("proxy"))
                {
                    passwordStr = passwordNodeList.Item(0).InnerText;
                }

                // A missing password or a value that fails to decrypt gives an empty string and no
                // error.
                password = AESCryptoService.DecryptString(passwordStr);

            }
            catch
            {
            }

            // Plain text is returned; UpdateProxySetting takes plain text and encrypts it again
            // before storing.
            return password;
        }
    }
}
