/*
 * Runs the command-line checker and the window through an HTTP proxy that asks for credentials,
 * against the StandIn API, and tests how proxy settings are saved in sysconfig.xml. Tree copies
 * the reference settings into a fresh folder tree, points the API domain at this host's name,
 * optionally adds a proxy element, and returns its 6_Tool folder for the checkers to run from.
 * InFolder switches the working directory for code that reads CONF\sysconfig.xml relative to it.
 * The Tinyproxy fixture starts the proxy before the class's tests and stops it after them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Jp.Velrivan.Checker.Common.Util;
using Jp.Velrivan.Checker.VersionChecker;
using Xunit;

namespace Jp.Velrivan.Checker.Tests
{
    /// <summary>
    /// Both checkers through Debian's tinyproxy (stubs/tinyproxy.conf: user velrivan, password proxypass).
    /// Mono sends requests for 127.0.0.1 past any proxy, so these name the API by this machine's host name.
    /// </summary>
    public class ProxyTests : IClassFixture<StandIn>, IClassFixture<Tinyproxy>
    {
        const string ProxyUrl = "http://127.0.0.1:58888";

        static ProxyTests()
        {
            Checker.RunHere();
        }

        /// <summary>
        /// A folder beside a copy of the settings whose API is named by host name and whose proxy
        /// element holds the children given; the checkers run from it.
        /// </summary>
        static string Tree(params string[] proxyChildren)
        {
            string root = Checker.NewFolder();
            string conf = Path.Combine(root, "4_Reference", "CONF");
            Directory.CreateDirectory(conf);
            Directory.CreateDirectory(Path.Combine(root, "6_Tool"));
            File.Copy(Path.Combine(Checker.Root, "4_Reference", "CONF", "errMsg.xml"), Path.Combine(conf, "errMsg.xml"));

            var doc = new XmlDocument();
            doc.Load(Path.Combine(Checker.Root, "4_Reference", "CONF", "sysconfig.xml"));
            // Only the copy is changed; the settings under Checker.Root stay as they are.
            doc.SelectSingleNode("/sysconfig/common/domain").InnerText = "http://" + Checker.Host + ":58080";
            if (proxyChildren.Length > 0)
            {
                XmlElement proxy = doc.CreateElement("proxy");
                // The arguments are read as name and value pairs, so their count must be even.
                for (int i = 0; i < proxyChildren.Length; i += 2)
                {
                    proxy.AppendChild(doc.CreateElement(proxyChildren[i])).InnerText = proxyChildren[i + 1];
                }
                // Without arguments no proxy element is added, which the hasProxy=false case
                // depends on.
                doc.DocumentElement.AppendChild(proxy);
            }
            doc.Save(Path.Combine(conf, "sysconfig.xml"));
            return Path.Combine(root, "6_Tool");
        }

        /// <summary>Runs the action with the folder as the working directory.</summary>
        static void InFolder(string folder, Action action)
        {
            string saved = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                action();
            }
            finally
            {
                Environment.CurrentDirectory = saved;
            }
        }

        [Fact]
        public void TheCommandLineCheckerGoesThroughTheProxyWithTheStoredCredentials()
        {
            // The password is stored encrypted with AESCryptoService.EncryptString, which is the
            // form the checker reads back.
            string folder = Tree("url", ProxyUrl, "username", "velrivan", "password", AESCryptoService.EncryptString("proxypass"));
            string file = Path.Combine(Checker.NewFolder(), "r.csv");
            string output;

            Assert.Equal(0, Checker.RunIn(folder, out output, "platform=windows", "file=" + file));
            Assert.Contains("Check done.", output);
            // The same marks as the direct CSV run, so going through the proxy does not change the
            // results.
            Assert.StartsWith(Checker.Host + ",○,,×,,－,,○,,○,,", Checker.Csv(file)[1]);
        }

        [Fact]
        public void WithoutCredentialsTheProxyRefusesTheCommandLineChecker()
        {
            string folder = Tree("url", ProxyUrl);
            string output;

            Assert.Equal(10, Checker.RunIn(folder, out output, "platform=windows", "file=" + Path.Combine(Checker.NewFolder(), "r.csv")));
            // A refused proxy ends in rc 10, the same code as an unreachable server, but with
            // message VC010020.
            Assert.Contains("rc=10 プロキシ認証がキャンセルされました。(VC010020)", output);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UpdateProxySettingSavesIntoTheProxyElementOfTheFileItReadAndKeepsTheRest(bool hasProxy)
        {
            // hasProxy covers both replacing an existing proxy element and creating a new one.
            string folder = hasProxy ? Tree("url", "http://127.0.0.1:1") : Tree();
            string file = Path.Combine(folder, "..", "4_Reference", "CONF", "sysconfig.xml");
            var before = new XmlDocument();
            before.Load(file);
            // a url outside proxy, ahead of it, is not the proxy's
            before.SelectSingleNode("/sysconfig/common").AppendChild(before.CreateElement("url")).InnerText = "http://other";
            before.Save(file);
            InFolder(folder, () =>
            {
                // A new reader afterwards returns the password as plain text, while the file holds
                // a different text, as checked below.
                new SysConfProxySetting(new SysConfXMLReader("CONF\\sysconfig.xml")).UpdateProxySetting(ProxyUrl, "velrivan", "proxypass");

                var setting = new SysConfProxySetting(new SysConfXMLReader("CONF\\sysconfig.xml"));
                Assert.Equal(new[] { ProxyUrl, "velrivan", "proxypass" },
                    new[] { setting.GetProxyURL(), setting.GetProxyUserName(), setting.GetProxyPassword() });
            });

            var after = new XmlDocument();
            after.Load(file);
            Assert.NotEqual("proxypass", after.SelectSingleNode("/sysconfig/proxy/password").InnerText);
            // The proxy element is removed from both documents, or only from after when before had
            // none. Equal OuterXml then shows that nothing else changed, including the url added
            // under common.
            foreach (XmlDocument doc in hasProxy ? new[] { before, after } : new[] { after })
            {
                doc.DocumentElement.RemoveChild(doc.SelectSingleNode("/sysconfig/proxy"));
            }
            Assert.Equal(before.OuterXml, after.OuterXml);
        }

        [Fact]
        public void TheWindowAsksForTheCredentialsAndRemembersThem()
        {
            string folder = Tree("url", ProxyUrl);
            // Restored once the window run ends, so that later tests in the process do not keep a
            // proxy this run may have set.
            IWebProxy savedProxy = WebRequest.DefaultWebProxy;
            bool asked = false;
            string[] result = null;

            InFolder(folder, () => WindowTests.RunWindow(new[] { "platform=windows", "file=" + Path.Combine(Checker.NewFolder(), "r.csv"), "autoaction=on" }, form =>
            {
                // asked makes sure the proxy dialog is answered only once. Ticking the checkbox
                // asks for the credentials to be remembered.
                if (form is ProxyAuthDialog && form.Visible && !asked)
                {
                    WindowTests.All<TextBox>(form).Single().Text = "velrivan";
                    WindowTests.All<MaskedTextBox>(form).Single().Text = "proxypass";
                    WindowTests.All<CheckBox>(form).Single().Checked = true;
                    // The button is found by this exact text, spaces included.
                    WindowTests.Click(form, " O K ");
                    asked = true;
                }
                else if (form is NoticeDialog)
                {
                    form.Close();
                }
                else if (form is VersionCheckerForm && WindowTests.Results(form) != null)
                {
                    // The first result row is taken, and closing the form ends the run.
                    result = WindowTests.Results(form).First();
                    form.Close();
                }
            }));
            WebRequest.DefaultWebProxy = savedProxy;

            Assert.True(asked);
            Assert.Equal(new[] { "VelriVan Editor", "最新です" }, new[] { result[0], result[1] });
            InFolder(folder, () =>
            {
                var setting = new SysConfProxySetting(new SysConfXMLReader("CONF\\sysconfig.xml"));
                // The remembered credentials read back in plain text, and the url gains a trailing
                // slash that Tree did not write.
                Assert.Equal(new[] { ProxyUrl + "/", "velrivan", "proxypass" },
                    new[] { setting.GetProxyURL(), setting.GetProxyUserName(), setting.GetProxyPassword() });
            });
        }
    }

    /// <summary>
    /// Starts tinyproxy with stubs/tinyproxy.conf for the tests of one class and stops it after them.
    /// </summary>
    public sealed class Tinyproxy : IDisposable
    {
        private readonly Process process;

        public Tinyproxy()
        {
            // -d keeps the proxy in the foreground, so this Process is the proxy itself and Kill
            // stops it. Standard error is redirected because that is where the ready line is read.
            var info = new ProcessStartInfo("tinyproxy", "-d -c " + Path.Combine(Checker.Root, "stubs", "tinyproxy.conf"))
            {
                UseShellExecute = false,
                RedirectStandardError = true,
            };
            // Set when the proxy reports that it accepts connections, or when standard error
            // closes (Data is null), so the wait also ends if the proxy exits.
            var ready = new ManualResetEvent(false);
            process = Process.Start(info);
            // The handler is attached before BeginErrorReadLine, so no early line is missed.
            process.ErrorDataReceived += (s, e) =>
            {
                if (e.Data == null || e.Data.Contains("Accepting connections"))
                {
                    ready.Set();
                }
            };
            process.BeginErrorReadLine();
            // Waits at most ten seconds; the constructor returns whether or not the signal came.
            ready.WaitOne(TimeSpan.FromSeconds(10));
        }

        public void Dispose()
        {
            process.Kill();
            // Dispose returns only after the process has ended.
            process.WaitForExit();
        }
    }
}
