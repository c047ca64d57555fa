/*
 * Runs the windowed checker on its own STA thread and checks what its forms show or save against
 * the command-line checker's CSV. RunWindow starts GUICheckerMain.start on that thread and hands
 * every open form to a test's step callback on each 100 ms timer tick. Each step acts by form
 * type: it reads controls, queues button clicks or closes forms, and keeps what it finds in
 * captured locals that the assertions read after the thread has joined. Results returns null until
 * every row has a result, so steps keep polling until the check is done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Jp.Velrivan.Checker.VersionChecker;
using Xunit;

namespace Jp.Velrivan.Checker.Tests
{
    /// <summary>
    /// The windowed checker (GUICheckerMain) in this process against the API stand-in; needs a display
    /// (the README runs the tests under xvfb-run).
    /// </summary>
    public class WindowTests : IClassFixture<StandIn>
    {
        static WindowTests()
        {
            // Runs once, before the first test of this class starts a window.
            Checker.RunHere();
        }

        /// <summary>
        /// Runs GUICheckerMain.start with the arguments; every 100 ms the open forms are handed to
        /// step on the window thread, until the checker window is closed.
        /// </summary>
        internal static void RunWindow(string[] args, Action<Form> step)
        {
            var thread = new Thread(() =>
            {
                // The timer is created inside the thread so its Tick is raised by the message loop
                // that start runs there, not on the test thread.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                // ToList copies OpenForms before any step runs, because a step may close a form
                // and change the collection while it is being enumerated.
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(step);
                timer.Start();
                new GUICheckerMain().start(args);
                timer.Stop();
            });
            // Windows Forms dialogs such as the save dialog need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // The two-minute limit turns a step that never closes the window into a failed test
            // instead of a hung run.
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "the window did not close");
        }

        internal static IEnumerable<T> All<T>(Control parent)
        {
            // Walks depth first, yielding a child's descendants before the child itself; the
            // (T)(object) cast lets the pattern compile for any T.
            return parent.Controls.Cast<Control>().SelectMany(c => All<T>(c).Concat(c is T ? new[] { (T)(object)c } : new T[0]));
        }

        /// <summary>The grid's rows once the check has filled them: product, result, detail.</summary>
        internal static List<string[]> Results(Form form)
        {
            var rows = All<DataGridView>(form).Single().Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells.Cast<DataGridViewCell>().Skip(1).Select(c => (string)c.Value ?? "").ToArray()).ToList();
            // A row whose second entry is still empty has no result yet, so the whole grid counts
            // as unfinished; an empty grid passes this test and returns an empty list.
            return rows.All(r => r[1] != "") ? rows : null;
        }

        internal static void Click(Form form, string text)
        {
            Button button = All<Button>(form).Single(b => b.Text == text);
            // The click is queued with BeginInvoke, so the timer's Tick handler returns before any
            // dialog the button opens can block it.
            form.BeginInvoke(new Action(button.PerformClick));
        }

        static string[] Args(string cuiFile)
        {
            return new[] { "platform=windows", "file=" + cuiFile, "detailinfo=yes", "autoaction=on" };
        }

        [Fact]
        public void TheNoticeIsTheNewestForTheExesVersion()
        {
            string notice = null;
            // The checker window is closed on any tick where the notice has not yet appeared.
            RunWindow(Args(Path.Combine(Checker.NewFolder(), "r.csv")), form =>
            {
                if (form is NoticeDialog)
                {
                    notice = All<TextBox>(form).Single().Text;
                    Click(form, " O K ");
                }
                else if (form is VersionCheckerForm)
                {
                    form.Close();
                }
            });

            Assert.Equal("チェック対象に VelriVan Player を追加しました。最新のチェックリストでチェックしてください。", notice);
        }

        [Fact]
        public void TheWindowsCheckGivesEachProductTheCommandLineResult()
        {
            string file = Path.Combine(Checker.NewFolder(), "r.csv");
            string output;
            // The command-line run writes the file first; its header and first data row give the
            // expected values.
            Checker.Run(out output, Args(file));
            string[] header = Checker.Csv(file)[0].Split(',');
            string[] row = Checker.Csv(file)[1].Split(',');
            var labels = new Dictionary<string, string> { { "○", "最新です" }, { "×", "最新ではありません" }, { "－", "インストールされていません" } };

            List<string[]> results = null;
            RunWindow(Args(file), form =>
            {
                if (form is NoticeDialog)
                {
                    form.Close();
                }
                else if (form is VersionCheckerForm && (results = Results(form)) != null)
                {
                    form.Close();
                }
            });

            Assert.Equal(5, results.Count);
            for (int i = 0; i < results.Count; i++)
            {
                // Each product takes two columns after the first, so i=0 expects header[1], the
                // label for row[1], and row[2]; i=1 expects header[3], the label for row[3], and
                // row[4].
                Assert.Equal(new[] { header[1 + 2 * i], labels[row[1 + 2 * i]], row[2 + 2 * i] }, results[i]);
            }
        }

        [Fact]
        public void TheDetailsShowEachVersionFoundAndTheLink()
        {
            string details = null;
            RunWindow(Args(Path.Combine(Checker.NewFolder(), "r.csv")), form =>
            {
                if (form is NoticeDialog)
                {
                    form.Close();
                }
                else if (form is VersionCheckerForm && Results(form) != null)
                {
                    // details works as a small state machine: null means select the row and click,
                    // "" means wait for the text box to fill, and any other value means close.
                    if (details == null)
                    {
                        DataGridView grid = All<DataGridView>(form).Single();
                        // Cells[1] is the first cell Results keeps, the product name.
                        grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "VelriVan Runtime").Cells[1];
                        Click(form, "詳細");
                        details = "";
                    }
                    else if ((details = All<RichTextBox>(form).Single().Text) != "")
                    {
                        form.Close();
                    }
                }
            });

            // The first line is the heading and the last line is the link.
            string[] lines = details.Split('\n');
            Assert.Equal("VelriVan Runtime のバージョン確認　最新です", lines[0]);
            Assert.Contains(" VelriVan Runtime 11.0.2 以降\t 8.0.1\t [NG]", lines);
            Assert.Contains(" VelriVan Runtime 11.0.2 以降\t 11.0.2\t [OK]", lines);
            Assert.Equal("https://www.example.com/velrivan/runtime/11.0", lines.Last());
        }

        [Fact]
        public void TheSavedFileIsWhatTheCommandLineCheckerWrites()
        {
            string dir = Checker.NewFolder();
            string output;
            Checker.Run(out output, Args(Path.Combine(dir, "cui.csv")));
            string saved = Path.Combine(dir, "window.csv");

            bool clicked = false;
            RunWindow(Args(Path.Combine(dir, "cui.csv")), form =>
            {
                if (form is NoticeDialog)
                {
                    form.Close();
                }
                else if (form is VersionCheckerForm && Results(form) != null)
                {
                    // clicked makes the save click happen only once; later ticks wait for the file
                    // to exist before closing.
                    if (!clicked)
                    {
                        Click(form, "保存");
                        clicked = true;
                    }
                    else if (File.Exists(saved))
                    {
                        form.Close();
                    }
                }
                else if (form.GetType().Namespace == "System.Windows.Forms")
                {
                    // the save dialog: the file name and its Save button
                    All<ComboBox>(form).Single(c => c.Text.EndsWith(".csv")).Text = saved;
                    // Any form from the System.Windows.Forms namespace is taken to be the save
                    // dialog.
                    Click(form, "Save");
                }
            });

            // Both files are decoded as Shift_JIS, so the comparison is between the same decoded
            // text.
            Assert.Equal(File.ReadAllText(Path.Combine(dir, "cui.csv"), System.Text.Encoding.GetEncoding("Shift_JIS")),
                File.ReadAllText(saved, System.Text.Encoding.GetEncoding("Shift_JIS")));
        }
    }
}
