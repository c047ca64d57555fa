/*
 * Builds small OVAL and XCCDF documents as strings and runs them through ParseOval, ParseXccdf,
 * ParseOvalList and VariablesData, pinning down the comparison, criteria, variable and error
 * rules. The static constructor creates empty registry keys whose subkey names are the values
 * being compared. Document wraps the definitions with one registry_test and registry_object per
 * key, plus a good status. AnalyseDocument then checks that status and analyses definition d1, in
 * V2 mode or not.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Jp.Velrivan.Checker.Common.Parse;
using Jp.Velrivan.Checker.Common.Util;
using Microsoft.Win32;
using Xunit;

namespace Jp.Velrivan.Checker.Tests
{
    /// <summary>
    /// The rules the check rests on, through ParseOval and ParseXccdf on small documents.
    /// </summary>
    public class ParseTests
    {
        /// <summary>
        /// T refers to test t1, which every document defines, so it is true when its key exists. F
        /// refers to an id no test has, so it is false.
        /// </summary>
        const string T = "<criterion test_ref=\"t1\" />";
        const string F = "<criterion test_ref=\"none\" />";

        static ParseTests()
        {
            Checker.RunHere();
            // The keys are created empty, because only their names matter. CreateSubKey opens a
            // key that already exists, so repeated runs work. Ver holds 1.10.0 and 1.9.5, which
            // order differently as text and as versions; C++ (x64) carries regex metacharacters.
            foreach (string key in new[] { @"Int\5", @"Int\12", @"Ver\1.10.0", @"Ver\1.9.5", @"Str\alpha", @"Str\beta", @"Rc\2.0rc", @"C++ (x64)\1.0" })
            {
                Registry.LocalMachine.CreateSubKey(@"SOFTWARE\VelrivanTest\" + key).Close();
            }
        }

        static StringBuilder Xml(string xml)
        {
            return new StringBuilder(xml);
        }

        static string Definition(string id, string title, string criteria)
        {
            return "    <definition id=\"" + id + "\" class=\"vulnerability\">\n      <metadata>\n        <title>" + title
                + "</title>\n        <affected family=\"windows\"><platform>Windows</platform></affected>\n      </metadata>\n      "
                + criteria + "\n    </definition>\n";
        }

        /// <summary>Analyses "d1" of a document whose registry tests t1, t2… look up the given keys.</summary>
        static ParseOval Analyse(string definitions, bool v2, params string[] keys)
        {
            return AnalyseDocument(Document(definitions, keys), v2);
        }

        static string Document(string definitions, params string[] keys)
        {
            // The status element needs this namespace prefix. totalResRet is 1 because retCd 0
            // with totalResRet 0 makes CheckError throw VC030015.
            var xml = new StringBuilder("<oval_definitions xmlns:status=\"urn:velrivan:status\">\n  <definitions>\n" + definitions + "  </definitions>\n  <tests>\n");
            for (int i = 1; i <= keys.Length; i++)
            {
                // Ids are one-based and paired, so test ti looks up object oi, which holds keys[i
                // - 1].
                xml.Append("    <registry_test id=\"t" + i + "\"><object object_ref=\"o" + i + "\" /></registry_test>\n");
            }
            xml.Append("  </tests>\n  <objects>\n");
            for (int i = 1; i <= keys.Length; i++)
            {
                // The key element from Key is appended as written, under HKEY_LOCAL_MACHINE.
                xml.Append("    <registry_object id=\"o" + i + "\"><hive>HKEY_LOCAL_MACHINE</hive>" + keys[i - 1] + "</registry_object>\n");
            }
            xml.Append("  </objects>\n  <status:Status retCd=\"0\" totalResRet=\"1\" />\n</oval_definitions>");
            return xml.ToString();
        }

        static ParseOval AnalyseDocument(string document, bool v2)
        {
            // CheckError throws VelriVanException on an error or empty status, so only a document
            // with a good status reaches AnalysisOvalData.
            var oval = new ParseOval(Xml(document));
            oval.CheckError();
            oval.AnalysisOvalData("d1", v2);
            return oval;
        }

        static string Key(string path, string operation, string datatype)
        {
            return "<key operation=\"" + operation + "\" datatype=\"" + datatype + "\">SOFTWARE\\VelrivanTest\\" + path + "</key>";
        }

        /// <summary>
        /// In V2 mode t1 collects every subkey of the folder, and t2 compares each one by its
        /// datatype and operation. 1 marks a match and 2 a miss: Ver greater than 1.9.9 gives
        /// 1.10.0=1 and 1.9.5=2, so versions compare part by part, not as text. bitwise and 1
        /// matches 5 but not 12, bitwise or 7 matches 5 (5|7=7) but not 12 (12|7=15), b*a matches
        /// beta but not alpha, and 2.0rc still counts as above 1.9.
        /// </summary>
        [Theory]
        [InlineData("Int", "int", "equals", "12", "12=1 5=2")]
        [InlineData("Int", "int", "not equal", "5", "12=1 5=2")]
        [InlineData("Int", "int", "greater than", "10", "12=1 5=2")]
        [InlineData("Int", "int", "greater than or equal", "12", "12=1 5=2")]
        [InlineData("Int", "int", "less than", "12", "12=2 5=1")]
        [InlineData("Int", "int", "less than or equal", "5", "12=2 5=1")]
        [InlineData("Int", "int", "bitwise and", "1", "12=2 5=1")]
        [InlineData("Int", "int", "bitwise or", "7", "12=2 5=1")]
        [InlineData("Ver", "version", "equals", "1.10", "1.10.0=1 1.9.5=2")]
        [InlineData("Ver", "version", "not equal", "1.9.5", "1.10.0=1 1.9.5=2")]
        [InlineData("Ver", "version", "greater than", "1.9.9", "1.10.0=1 1.9.5=2")]
        [InlineData("Ver", "version", "greater than or equal", "1.10.0", "1.10.0=1 1.9.5=2")]
        [InlineData("Ver", "version", "less than", "1.10.0", "1.10.0=2 1.9.5=1")]
        [InlineData("Ver", "version", "less than or equal", "1.9.5", "1.10.0=2 1.9.5=1")]
        [InlineData("Str", "string", "equals", "alpha", "alpha=1 beta=2")]
        [InlineData("Str", "string", "not equal", "alpha", "alpha=2 beta=1")]
        [InlineData("Str", "string", "case insensitive equals", "BETA", "alpha=2 beta=1")]
        [InlineData("Str", "string", "case insensitive not equal", "BETA", "alpha=1 beta=2")]
        [InlineData("Str", "string", "pattern match", "b*a", "alpha=2 beta=1")]
        [InlineData("Rc", "version", "greater than", "1.9", "2.0rc=1")]
        public void V2ModeComparesEachVersionFoundByTheTestsDataTypeAndOperation(string folder, string datatype, string operation, string stat, string expected)
        {
            // t1 is the collecting test and t2 the comparing one, which is why the keys come in
            // this order.
            ParseOval oval = Analyse(Definition("d1", "比較 velrivan_v2_mode", "<criteria>" + T + "</criteria>"), true,
                Key(folder + "\\*", "pattern match", ""), Key(folder + "\\" + stat, operation, datatype));

            Assert.True(oval.GetV2ModeResult());
            // An ordinal sort gives a fixed string, independent of dictionary order, with "12"
            // before "5" and "1.10.0" before "1.9.5".
            Assert.Equal(expected, string.Join(" ", oval.GetPCRegResultList().OrderBy(r => r.Key, StringComparer.Ordinal).Select(r => r.Key + "=" + r.Value)));
        }

        [Theory]
        [InlineData("比較 velrivan_v2_mode", true, true)]
        [InlineData("velrivan_v2_mode 比較", true, false)]
        [InlineData("比較 velrivan_v2_mode", false, false)]
        public void V2ModeNeedsTheModeAndTheTitleEndingInTheMarker(string title, bool v2, bool expected)
        {
            ParseOval oval = Analyse(Definition("d1", title, "<criteria>" + T + "</criteria>"), v2,
                Key("Int\\*", "pattern match", ""), Key("Int\\10", "greater than", "int"));

            Assert.Equal(expected, oval.GetV2ModeResult());
            // Outside V2 mode no per-version results are kept. Inside it both Int subkeys, 5 and
            // 12, get one.
            Assert.Equal(expected ? 2 : 0, oval.GetPCRegResultList().Count);
        }

        [Fact]
        public void V2ModeTakesTheFirstTestAsTheCollectingOneWithoutIndentation()
        {
            string document = Document(Definition("d1", "比較 velrivan_v2_mode", "<criteria>" + T + "</criteria>"),
                Key("Int\\*", "pattern match", ""), Key("Int\\10", "greater than", "int"));
            // With the whitespace between tags removed, the results must still equal the indented
            // case's 12=1 5=2, so finding the first test does not depend on whitespace text nodes.
            ParseOval oval = AnalyseDocument(Regex.Replace(document, ">\\s+<", "><"), true);

            Assert.Equal("12=1 5=2", string.Join(" ", oval.GetPCRegResultList().OrderBy(r => r.Key, StringComparer.Ordinal).Select(r => r.Key + "=" + r.Value)));
        }

        [Fact]
        public void AWildcardKeyMatchesRegexCharactersInItsPathAsThemselves()
        {
            // the local variable reads the key through RegistryData, the test through the document
            string document = Document(Definition("d1", "criteria", "<criteria>" + T + "</criteria>"), Key("C++ (x64)\\*", "pattern match", ""))
                .Replace("  <objects>", "  <variables><local_variable id=\"v1\" datatype=\"string\"><object_component object_ref=\"o1\" /></local_variable></variables>\n  <objects>");

            // The path contains +, ( and ), and the definition comes out true only when they are
            // taken as literal characters.
            Assert.True(AnalyseDocument(document, false).GetDefinitionResult("d1"));
        }

        /// <summary>
        /// Without an operator, criteria combine by AND. XOR is true for an odd count of true
        /// operands, so a lone T gives true; ONE needs exactly one true operand; NOT negates its
        /// single operand. Nested criteria are combined first: in the last case, OR(F, AND(T, F))
        /// is OR(false, false), which is false.
        /// </summary>
        [Theory]
        [InlineData("<criteria operator=\"AND\">" + T + T + "</criteria>", true)]
        [InlineData("<criteria>" + T + F + "</criteria>", false)]
        [InlineData("<criteria operator=\"OR\">" + F + T + "</criteria>", true)]
        [InlineData("<criteria operator=\"OR\">" + F + F + "</criteria>", false)]
        [InlineData("<criteria operator=\"NOT\">" + F + "</criteria>", true)]
        [InlineData("<criteria operator=\"NOT\">" + T + "</criteria>", false)]
        [InlineData("<criteria operator=\"XOR\">" + T + F + "</criteria>", true)]
        [InlineData("<criteria operator=\"XOR\">" + T + T + "</criteria>", false)]
        [InlineData("<criteria operator=\"XOR\">" + T + "</criteria>", true)]
        [InlineData("<criteria operator=\"ONE\">" + F + T + F + "</criteria>", true)]
        [InlineData("<criteria operator=\"ONE\">" + F + F + "</criteria>", false)]
        [InlineData("<criteria operator=\"ONE\">" + T + T + "</criteria>", false)]
        [InlineData("<criteria operator=\"AND\">\n  <criteria operator=\"OR\">" + F + T + "</criteria>\n  <criteria operator=\"NOT\">" + F + "</criteria>\n</criteria>", true)]
        [InlineData("<criteria operator=\"OR\">" + F + "<criteria operator=\"AND\">" + T + F + "</criteria></criteria>", false)]
        public void CriteriaCombineTheirOperandsByOperator(string criteria, bool expected)
        {
            ParseOval oval = Analyse(Definition("d1", "criteria", criteria), false, Key("Int\\*", "pattern match", ""));

            Assert.Equal(expected, oval.GetDefinitionResult("d1"));
        }

        [Fact]
        public void ExtendDefinitionTakesTheExtendedDefinitionsResult()
        {
            string definitions = Definition("d1", "criteria", "<criteria>" + T + "<extend_definition definition_ref=\"d2\" /></criteria>")
                + Definition("d2", "extended", "<criteria operator=\"OR\">" + F + F + "</criteria>");
            ParseOval oval = Analyse(definitions, false, Key("Int\\*", "pattern match", ""));

            // d2 is the OR of two false operands, so d1, the AND of T and d2, is false even though
            // T is true.
            Assert.False(oval.GetDefinitionResult("d2"));
            Assert.False(oval.GetDefinitionResult("d1"));
        }

        [Fact]
        public void VariablesKeepTheirComponentsValuesAndPossibleValues()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<oval_definitions><variables>"
                + "<local_variable id=\"v1\" datatype=\"string\"><object_component object_ref=\"o1\" item_field=\"value\" /></local_variable>"
                + "<local_variable id=\"v2\" datatype=\"string\"><literal_component>C:\\Tools</literal_component></local_variable>"
                + "<constant_variable id=\"v3\" datatype=\"version\"><value>1.0</value><value>2.0</value></constant_variable>"
                + "<external_variable id=\"v4\" datatype=\"int\"><possible_value>5</possible_value><possible_restriction>6</possible_restriction></external_variable>"
                + "</variables></oval_definitions>");
            var data = new VariablesData();
            // VariablesData reads the variables element directly, without ParseOval and without a
            // status.
            data.CollectVariableData(doc.DocumentElement);

            // Ids keep document order across the three variable kinds, while each kind goes into
            // its own map keyed by id.
            Assert.Equal(new[] { "v1", "v2", "v3", "v4" }, data.listVariablesId);
            Assert.Equal("o1", data.mapLocalVar["v1"].strObjectref);
            Assert.Equal("C:\\Tools", data.mapLocalVar["v2"].strLiteralcomponent);
            Assert.Equal(new[] { "1.0", "2.0" }, data.mapConstantVar["v3"].listValue);
            Assert.Equal(new[] { "5" }, data.mapExternalVar["v4"].listPossiblevalue);
            Assert.Equal(new[] { "6" }, data.mapExternalVar["v4"].listPossiblerestriction);
        }

        /// <summary>
        /// retCd 1 is an API error: errCd becomes the message id, and the exit code is 11. retCd 0
        /// with totalResRet 0 means no data: OVAL and the vulnerability list give VC030015 with
        /// exit code 0, XCCDF gives VC030020 with exit code 1, and the inventory list accepts it.
        /// </summary>
        [Theory]
        [InlineData("oval", "retCd=\"1\" errCd=\"E0009\" errMsg=\"m\"", "E0009", 11)]
        [InlineData("oval", "retCd=\"0\" totalResRet=\"0\"", "VC030015", 0)]
        [InlineData("xccdf", "retCd=\"1\" errCd=\"E0009\" errMsg=\"m\"", "E0009", 11)]
        [InlineData("xccdf", "retCd=\"0\" totalResRet=\"0\"", "VC030020", 1)]
        [InlineData("vulnerability list", "retCd=\"0\" totalResRet=\"0\"", "VC030015", 0)]
        [InlineData("inventory list", "retCd=\"0\" totalResRet=\"0\"", null, 0)]
        public void CheckErrorPassesAnApiErrorOnAndRejectsNoData(string reply, string status, string code, int exitCode)
        {
            StringBuilder xml = Xml("<r xmlns:status=\"urn:velrivan:status\"><status:Status " + status + " /></r>");
            Action check;
            if (reply == "oval")
            {
                check = () => new ParseOval(xml).CheckError();
            }
            else if (reply == "xccdf")
            {
                check = () => new ParseXccdf(xml, null).CheckError();
            }
            else
            {
                // CheckStatus is given 1 for the inventory list case and 2 for the vulnerability
                // list case.
                check = () => new ParseOvalList().CheckStatus(xml, reply == "inventory list" ? 1 : 2);
            }

            // A null code means the status must pass without an exception.
            if (code == null)
            {
                check();
                return;
            }
            var e = Assert.Throws<VelriVanException>(check);
            Assert.Equal(code, e.MessageId);
            Assert.Equal(exitCode, e.ExitCode);
        }

        static ParseXccdf Xccdf(string selects, params string[] rules)
        {
            // Rule string i is "item name": it yields Value vi and Rule ri, with the item as the
            // display title and the name as the check-content-ref name, with href "/name". The
            // profile id b matches each Value's selector.
            var xccdf = new ParseXccdf(Xml("<Benchmark id=\"b\" xmlns:jvndef=\"urn:velrivan:jvndef\"><Profile id=\"b\">" + selects + "</Profile><Group>"
                + string.Concat(rules.Select((r, i) => "<Value id=\"v" + i + "\" type=\"version\" operator=\"equals\"><value selector=\"b\">1.0</value></Value>"
                    + "<Rule id=\"r" + i + "\"><title>t</title><jvndef:display_units><jvndef:title>" + r.Split(' ')[0] + "</jvndef:title></jvndef:display_units>"
                    + "<jvndef:display_policy type=\"0\" /><jvndef:display_detail type=\"0\" />"
                    + "<check><check-export value-id=\"v" + i + "\" /><check-content-ref href=\"/" + r.Split(' ')[1] + "\" name=\"" + r.Split(' ')[1] + "\" /></check></Rule>"))
                + "</Group></Benchmark>"), null);
            // The getters used below read what ParseXccdfXML collects, so it has to run first.
            xccdf.ParseXccdfXML();
            return xccdf;
        }

        [Fact]
        public void RulesSharingAnItemNameKeepTheFirstRulesOvalUrlAndName()
        {
            ParseXccdf xccdf = Xccdf("<select idref=\"r0\" selected=\"true\" /><select idref=\"r1\" selected=\"true\" />", "p n0", "p n1");

            // Both rules show item p, and the getters return the first rule's href /n0 and name
            // n0.
            Assert.Equal(new[] { "/n0", "n0" }, new[] { xccdf.GetOvalURL("p"), xccdf.GetCheckcontentrefName("p") });
        }

        [Fact]
        public void ARuleDeselectedByTheProfileIsLeftOut()
        {
            ParseXccdf xccdf = Xccdf("<select idref=\"r0\" selected=\"true\" /><select idref=\"r1\" selected=\"false\" />", "p0 n0", "p1 n1");

            // r1 is deselected, so its item p1 is absent.
            Assert.Equal(new[] { "p0" }, xccdf.GetListProductItemName());
        }

        [Fact]
        public void ARuleWithoutCheckExportIsVC030021()
        {
            var xccdf = new ParseXccdf(Xml("<Benchmark id=\"b\" xmlns:jvndef=\"urn:velrivan:jvndef\"><Profile id=\"b\"><select idref=\"r\" /></Profile>"
                + "<Group><Value id=\"v\" type=\"version\" operator=\"equals\"><value selector=\"b\">1.0</value></Value>"
                + "<Rule id=\"r\"><title>t</title><jvndef:display_units><jvndef:title>p</jvndef:title></jvndef:display_units>"
                + "<jvndef:display_policy type=\"0\" /><jvndef:display_detail type=\"0\" />"
                + "<check><check-content-ref href=\"h\" name=\"n\" /></check></Rule></Group></Benchmark>"), null);

            // The rule's check holds a check-content-ref but no check-export, and ParseXccdfXML
            // rejects that with VC030021.
            Assert.Equal("VC030021", Assert.Throws<VelriVanException>(() => xccdf.ParseXccdfXML()).MessageId);
        }
    }
}
