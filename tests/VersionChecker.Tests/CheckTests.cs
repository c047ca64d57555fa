/*
 * Runs the command-line checker end to end through Checker.Run, with the StandIn fixture answering
 * API calls for CheckTests, and asserts on the exit code, the console output, the result file and
 * the log. Each test takes a fresh folder from Checker.NewFolder, so result and log files never
 * mix between tests. CSV results are read back with Checker.Csv and split on commas. XML results
 * are loaded with XmlDocument and checked by element counts and attributes. OutputTests drives
 * OutputResultFile directly, and NoServerTests relies on no StandIn listening, which is what leads
 * to exit code 10.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Jp.Velrivan.Checker.VersionChecker;
using Xunit;

namespace Jp.Velrivan.Checker.Tests
{
    /// <summary>
    /// The command-line checker against the API stand-in and the sample registry.
    /// </summary>
    public class CheckTests : IClassFixture<StandIn>
    {
        [Fact]
        public void CsvGivesEachSampleProductItsMarkAndDetail()
        {
            string file = Path.Combine(Checker.NewFolder(), "r.csv");
            string output;
            // detailinfo=yes puts a detail column after each product's mark column, so the header
            // has twelve columns: host, five mark and detail pairs, and the parameters.
            int rc = Checker.Run(out output, "platform=windows", "file=" + file, "detailinfo=yes");

            Assert.Equal(0, rc);
            Assert.Contains("Check done.", output);
            string[] lines = Checker.Csv(file);
            Assert.Equal("ホスト名,VelriVan Editor,VelriVan Editor付加情報,VelriVan Viewer,VelriVan Viewer付加情報,"
                + "VelriVan Mailer,VelriVan Mailer付加情報,VelriVan Runtime,VelriVan Runtime付加情報,"
                + "VelriVan Player,VelriVan Player付加情報,パラメタ", lines[0]);
            // Index 8 is the runtime detail column: 0 is the host, then a mark and a detail for
            // each of the five products, and 11 holds the parameters.
            string[] row = lines[1].Split(',');
            // V2 mode lists each version found, in the order the registry gives them
            Assert.Contains("[NG] 8.0.1 VelriVan Runtime 11.0.2 以降", row[8]);
            Assert.Contains("[OK] 11.0.2 VelriVan Runtime 11.0.2 以降", row[8]);
            // Blanked once both entries are found, so that the whole-row comparison below does not
            // depend on how the two entries are joined.
            row[8] = "";
            // The marks ○, × and － line up with the pass, fail and unknown rule results of the XML
            // test run on the same registry. The last column is the arguments joined by single
            // spaces.
            Assert.Equal(new[] {
                Checker.Host,
                "○", "[OK] 2.0 VelriVan Editor 2.0 最新版",
                "×", "[NG] VelriVan Viewer 1.5 最新版",
                "－", "",
                "○", "",
                "○", "[OK] 3.5 VelriVan Player 3.5 最新版",
                "platform=windows file=" + file + " detailinfo=yes" }, row);
        }

        [Fact]
        public void XmlReportHasASetValueAndARuleResultPerProduct()
        {
            string file = Path.Combine(Checker.NewFolder(), "r.xml");
            string output;
            Assert.Equal(0, Checker.Run(out output, "platform=windows", "file=" + file, "file_type=xml"));

            var doc = new XmlDocument();
            doc.Load(file);
            Assert.Equal("AssessmentReport", doc.DocumentElement.LocalName);
            // One set-value per sample product, the same five products as in the CSV header.
            Assert.Equal(5, doc.GetElementsByTagName("cdf:set-value").Count);
            var results = doc.GetElementsByTagName("cdf:rule-result").Cast<XmlElement>()
                .Select(r => r.GetAttribute("idref") + "=" + r["cdf:result"].InnerText);
            // Rule results come in the product order of the CSV header, and the mark ○ corresponds
            // to pass, × to fail and － to unknown.
            Assert.Equal(new[] { "rule_editor=pass", "rule_viewer=fail", "rule_mailer=unknown", "rule_runtime=pass", "rule_player=pass" }, results);
        }

        [Fact]
        public void AFolderGetsTheHostAndDateFile()
        {
            string dir = Checker.NewFolder();
            string output;
            Assert.Equal(0, Checker.Run(out output, "platform=windows", "file=" + dir));

            // When file names a folder, the checker writes <host>_<yyyyMMdd>.csv into it, and CSV
            // is the type when no file_type is given.
            Assert.True(File.Exists(Path.Combine(dir, Checker.Host + "_" + DateTime.Now.ToString("yyyyMMdd") + ".csv")));
        }

        [Fact]
        public void CpeNameChecksOnlyThatProduct()
        {
            string file = Path.Combine(Checker.NewFolder(), "r.csv");
            string output;
            Assert.Equal(0, Checker.Run(out output, "platform=windows", "file=" + file, "cpeName=cpe:/a:velrivan:viewer"));

            string[] lines = Checker.Csv(file);
            // Only the named product is checked, and its header still carries an empty detail
            // column even without detailinfo.
            Assert.Equal("ホスト名,VelriVan Viewer,,パラメタ", lines[0]);
            Assert.StartsWith(Checker.Host + ",×,,", lines[1]);
        }

        [Fact]
        public void AnApiErrorEndsInRc11WithTheServersCode()
        {
            string dir = Checker.NewFolder();
            string output;
            // benchmarkID=unknown makes the API answer with an error, which the checker ends with
            // rc 11.
            Assert.Equal(11, Checker.Run(out output, "platform=windows", "file=" + Path.Combine(dir, "r.csv"), "benchmarkID=unknown"));

            string line = "rc=11 指定されたベンチマークはありません。(E0002)";
            Assert.Contains(line, output);
            // The same line goes to log/<host>_velrivan.log in the folder of the result file.
            Assert.Contains(line, File.ReadAllText(Path.Combine(dir, "log", Checker.Host + "_velrivan.log")));
        }
    }

    /// <summary>
    /// The result files on their own.
    /// </summary>
    public class OutputTests
    {
        /// <summary>
        /// Runs once, before the first test of the class.
        /// </summary>
        static OutputTests()
        {
            Checker.RunHere();
        }

        [Fact]
        public void XmlReportEscapesTheItemNameAndTheDetail()
        {
            string file = Path.Combine(Checker.NewFolder(), "r.xml");
            // Every per-product setter is keyed by the same item name that the product list holds.
            var output = new OutputResultFile();
            output.SetFile(file);
            output.SetFileType("xml");
            output.SetProductDetail("yes");
            output.SetProductList(new List<string> { "A & B" });
            output.SetProductValueId("A & B", "v");
            output.SetProductRuleId("A & B", "r");
            output.SetProductRecommendValue("A & B", "1.0");
            output.SetItemCheckResult("A & B", 1);
            output.SetProductCheckDescription("A & B", "[OK] <1.0>");
            output.CreateResultFile();

            var doc = new XmlDocument();
            doc.Load(file);
            // InnerText gives the unescaped text, so equality shows that & and <> were escaped
            // when written; a raw & or < would make Load throw.
            Assert.Equal(new[] { "A & B", "[OK] <1.0>" },
                new[] { doc.GetElementsByTagName("cdf:ident")[0].InnerText, doc.GetElementsByTagName("cdf:message")[0].InnerText });
        }
    }

    /// <summary>
    /// Runs while no stand-in is listening (the test classes run one after another).
    /// </summary>
    public class NoServerTests
    {
        [Fact]
        public void NoServerEndsInRc10()
        {
            string dir = Checker.NewFolder();
            string output;
            Assert.Equal(10, Checker.Run(out output, "platform=windows", "file=" + Path.Combine(dir, "r.csv")));

            // VC050003 is one of the checker's own codes, unlike E0002, which comes from the
            // server.
            string line = "rc=10 サーバに接続できません。(VC050003)";
            Assert.Contains(line, output);
            Assert.Contains(line, File.ReadAllText(Path.Combine(dir, "log", Checker.Host + "_velrivan.log")));
        }
    }
}
