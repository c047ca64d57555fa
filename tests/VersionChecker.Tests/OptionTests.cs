/*
 * Checks how the checker reacts to bad or missing arguments and to logmode. Each test works in a
 * fresh folder and reads log/<host>_velrivan.log beside the result file. Argument errors end in rc
 * 1 with VC010030, and no result file is written.
 */
using System.IO;
using Xunit;

namespace Jp.Velrivan.Checker.Tests
{
    public class OptionTests
    {
        static string LogOf(string dir)
        {
            return File.ReadAllText(Path.Combine(dir, "log", Checker.Host + "_velrivan.log"));
        }

        [Fact]
        public void MissingPlatformEndsInVC010030AndWritesTheLog()
        {
            string dir = Checker.NewFolder();
            string output;
            int rc = Checker.Run(out output, "file=" + Path.Combine(dir, "r.csv"));

            Assert.Equal(1, rc);
            Assert.Contains("rc=1 起動引数が不正です。(VC010030)", output);
            Assert.Contains("rc=1 起動引数が不正です。(VC010030)", LogOf(dir));
            Assert.False(File.Exists(Path.Combine(dir, "r.csv")));
        }

        [Fact]
        public void LogmodeNewReplacesTheLogAndAddAppends()
        {
            string dir = Checker.NewFolder();
            string file = "file=" + Path.Combine(dir, "r.csv");
            string output;
            Checker.Run(out output, file);
            Checker.Run(out output, file, "logmode=add");
            // Each run adds one line ending in a newline, so a log of N lines splits into N+1
            // pieces. The first run's line survives the logmode=add run, giving two lines.
            Assert.Equal(2, LogOf(dir).Split('\n').Length - 1);

            Checker.Run(out output, file, "logmode=new");
            // logmode=new drops the earlier lines and leaves only this run's line.
            Assert.Equal(1, LogOf(dir).Split('\n').Length - 1);
        }

        [Theory]
        [InlineData("cpeName=/a:velrivan:editor", "r.csv")]
        [InlineData("cpeName=cpe:/a:velrivan:editor", "missing/r.csv")]
        public void BadCpeOrFolderEndsInVC010030(string cpe, string name)
        {
            string dir = Checker.NewFolder();
            string output;
            int rc = Checker.Run(out output, "platform=windows", cpe, "file=" + Path.Combine(dir, name));

            Assert.Equal(1, rc);
            Assert.Contains("(VC010030)", output);
        }
    }
}
