// API サーバのスタンドイン（stubs/）。本物の API サーバはここでは使えないため、その代わりに
// common/domain のポートで HTTP を受け、stubs/data のサンプル文書からチェックリスト（XCCDF）、OVAL リスト、
// OVAL 定義、バージョン情報を返す。URL・メソッド名・ポートは sysconfig.xml から読む。
// 使い方： mono ApiStandIn.exe <sysconfig.xml> <データフォルダ>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace Jp.Velrivan.Checker.Stubs
{
    public class ApiStandIn
    {
        private const string STATUS_NS = "urn:velrivan:status";

        private static XmlDocument conf;
        private static string dataDir;

        static void Main(string[] args)
        {
            conf = Load(args[0]);
            dataDir = args[1];

            HttpListener listener = new HttpListener();
            // どのホスト名で呼ばれても受ける（プロキシ経由ではこのマシンのホスト名で来る）。
            listener.Prefixes.Add("http://+:" + new Uri(Conf("common", "domain")).Port + "/");
            listener.Start();
            Console.WriteLine("listening on " + Conf("common", "domain"));

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string answer = Answer(context.Request);
                if (answer == null)
                {
                    context.Response.StatusCode = 404;
                    answer = string.Empty;
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/xml; charset=UTF-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// リクエストに応答する文書を返す。該当するパスがなければ null（404）。
        /// </summary>
        private static string Answer(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath;
            if (path.Equals(Conf("common", "path")))
            {
                return File.ReadAllText(Path.Combine(dataDir, "versioninfo.xml"));
            }
            if (!path.Equals(Conf("common", "servlet")))
            {
                return null;
            }

            string method = request.QueryString["method"];
            if (method == Conf("xccdflist", "methodname"))
            {
                return Xccdf(request.QueryString["benchmarkId"], request.QueryString["cpeName"]);
            }
            if (method == Conf("ovallist", "methodname"))
            {
                return OvalList(request.QueryString["internalType"], request.QueryString["cpeName"]);
            }
            if (method == Conf("ovaldata", "methodname"))
            {
                return OvalData(request.QueryString["ovalId"]);
            }
            return Error("E0001", "指定されたメソッドはありません。");
        }

        /// <summary>
        /// ベンチマークを返す。cpeName（「+」区切り）があれば、その CPE で始まる製品のルールだけを残す。
        /// </summary>
        private static string Xccdf(string benchmarkId, string cpeName)
        {
            string file = Path.Combine(dataDir, "xccdf", benchmarkId + ".xml");
            if (string.IsNullOrEmpty(benchmarkId) || !File.Exists(file))
            {
                return Error("E0002", "指定されたベンチマークはありません。");
            }
            XmlDocument doc = Load(file);
            // 「+」はクエリ文字列の解釈で空白になる
            string[] cpes = (cpeName ?? string.Empty).Split(new char[] { '+', ' ' }, StringSplitOptions.RemoveEmptyEntries);

            int count = 0;
            foreach (XmlElement rule in doc.GetElementsByTagName("Rule").Cast<XmlElement>().ToList())
            {
                string cpe = ((XmlElement)rule.GetElementsByTagName("platform")[0]).GetAttribute("idref");
                if (cpes.Length == 0 || cpes.Any(c => cpe.StartsWith(c, StringComparison.OrdinalIgnoreCase)))
                {
                    count++;
                }
                else
                {
                    // 製品ごとの Group（Value と Rule）を除く
                    rule.ParentNode.ParentNode.RemoveChild(rule.ParentNode);
                }
            }
            // OVAL 定義の参照先をこのサーバの URL にする
            foreach (XmlElement reference in doc.GetElementsByTagName("check-content-ref"))
            {
                reference.SetAttribute("href", Conf("common", "domain") + reference.GetAttribute("href"));
            }
            return WithStatus(doc, count);
        }

        /// <summary>
        /// class が internalType で、CPE が cpeName で始まる定義の ID の一覧を返す。
        /// </summary>
        private static string OvalList(string internalType, string cpeName)
        {
            List<XmlElement> found = Definitions().Where(d => d.GetAttribute("class") == internalType
                && Cpe(d).StartsWith(cpeName ?? string.Empty, StringComparison.OrdinalIgnoreCase)).ToList();

            StringBuilder xml = new StringBuilder();
            xml.Append("<OvalListResult xmlns:status=\"" + STATUS_NS + "\">\n");
            xml.Append("  <VendorInfo>\n    <Vendor>\n      <Product>\n        <OvalList>\n");
            foreach (XmlElement definition in found)
            {
                xml.Append("          <OvalListItem oid=\"" + definition.GetAttribute("id") + "\" />\n");
            }
            xml.Append("        </OvalList>\n      </Product>\n    </Vendor>\n  </VendorInfo>\n");
            xml.Append("  <status:Status retCd=\"0\" totalResRet=\"" + found.Count + "\" />\n");
            xml.Append("</OvalListResult>\n");
            return xml.ToString();
        }

        /// <summary>
        /// 指定された ID の定義を持つ OVAL 文書を返す。
        /// </summary>
        private static string OvalData(string ovalId)
        {
            XmlElement definition = Definitions().FirstOrDefault(d => d.GetAttribute("id") == ovalId);
            if (definition == null)
            {
                return Error("E0003", "指定されたOVAL定義はありません。");
            }
            return WithStatus(definition.OwnerDocument, 1);
        }

        /// <summary>
        /// サンプルの OVAL 文書ごとに、その先頭の定義を返す。
        /// </summary>
        private static IEnumerable<XmlElement> Definitions()
        {
            return Directory.GetFiles(Path.Combine(dataDir, "oval"), "*.xml").OrderBy(f => f)
                .Select(f => (XmlElement)Load(f).GetElementsByTagName("definition")[0]);
        }

        private static string Cpe(XmlElement definition)
        {
            return ((XmlElement)definition.GetElementsByTagName("jvnmeta:reference")[0]).GetAttribute("ref_id");
        }

        private static string WithStatus(XmlDocument doc, int count)
        {
            XmlElement status = doc.CreateElement("status", "Status", STATUS_NS);
            status.SetAttribute("retCd", "0");
            status.SetAttribute("totalResRet", count.ToString());
            doc.DocumentElement.AppendChild(status);
            return doc.OuterXml;
        }

        private static string Error(string errCd, string errMsg)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Result />");
            XmlElement status = doc.CreateElement("status", "Status", STATUS_NS);
            status.SetAttribute("retCd", "1");
            status.SetAttribute("errCd", errCd);
            status.SetAttribute("errMsg", errMsg);
            doc.DocumentElement.AppendChild(status);
            return doc.OuterXml;
        }

        private static string Conf(string parent, string child)
        {
            return ((XmlElement)conf.GetElementsByTagName(parent)[0]).GetElementsByTagName(child)[0].InnerText;
        }

        private static XmlDocument Load(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(file);
            return doc;
        }
    }
}
