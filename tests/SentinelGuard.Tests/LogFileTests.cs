/*
 * Tests saving, opening and filtering of result logs in the main form. Node logs are found by
 * their FileNode-*.log name, and each test expects exactly one file per node. Save As and Open are
 * called directly through window.Form and waited on. Save, Find and the keyword buttons are driven
 * by clicks, and their effect is checked in labelMessage, the grid rows or the stored settings.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SentinelGuard.Settings;
using Xunit;

namespace SentinelGuard.Tests
{
    public class LogFileTests
    {
        /// <summary>
        /// The lines of the one log file in the folder that the node's FileNode names.
        /// </summary>
        private static string[] NodeLog(string folder, string fileNode)
        {
            // Single throws when no file or more than one matches the pattern, so these checks
            // also prove there is exactly one file per node.
            return File.ReadAllLines(Directory.GetFiles(folder, fileNode + "-*.log").Single());
        }

        private static string Message(Window window)
        {
            return window.Do(() => window.Find<Label>("labelMessage").Text);
        }

        [Fact]
        public void AutomaticSavingWritesEachResultToItsNodesLogFile()
        {
            using var window = new Window(data =>
            {
                Window.TwoNodes(data);
                data.Preserve.SaveBehavior = ESaveBehavior.AUTOMATIC;
            });
            window.Run();

            // The fields are time, domain, IP, result, note and message. nodeB's empty domain
            // gives ",,". Each file holding a single line means one result per node.
            Assert.Contains(",localhost,127.0.0.1,Success,first,", NodeLog(window.Folder, "nodeA").Single());
            Assert.Contains(",,127.0.0.2,Success,second,", NodeLog(window.Folder, "nodeB").Single());
        }

        [Fact]
        public void SaveWritesTheRowsOfEachNodeToItsOwnFile()
        {
            // With no save folder in the settings, the files go to the user's own data folder.
            using var window = new Window(data =>
            {
                Window.TwoNodes(data);
                data.Preserve.SaveFolder = null;
            });
            window.Run();
            // The folder is the one that holds the settings file, and it must hold no .log file
            // until Save is clicked.
            var folder = Path.GetDirectoryName(window.Settings().FileName);
            Assert.Empty(Directory.GetFiles(folder, "*.log"));

            window.Click("buttonSave");
            // The count covers both files together, one row per node.
            Window.Until(() => Message(window) == "2 lines were written.");
            Assert.Contains(",127.0.0.1,Success,", NodeLog(folder, "nodeA").Single());
            Assert.Contains(",127.0.0.2,Success,", NodeLog(folder, "nodeB").Single());
        }

        [Fact]
        public void SaveAsWritesEveryRowToTheNamedFile()
        {
            using var window = new Window(data =>
            {
                Window.TwoNodes(data);
                // With TAB, field 2 of each line is the IP, and the rows come in node order.
                data.Preserve.SaveDemilitter = ESaveDelimitter.TAB;
            });
            window.Run();

            var file = Path.Combine(window.Folder, "all.txt");
            // SaveAsLogFile hands back a task that Wait blocks on before the file is read.
            window.Do(() => window.Form.SaveAsLogFile(file)).Wait();
            Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, File.ReadAllLines(file).Select(line => line.Split('\t')[2]));
        }

        [Fact]
        public void OpenLoadsACommaFileAndATabFile()
        {
            using var window = new Window();
            var comma = Path.Combine(window.Folder, "comma.log");
            var tab = Path.Combine(window.Folder, "tab.log");
            // The file order is time, domain, IP, result, note, message.
            File.WriteAllLines(comma, new[] { "2024/01/02 03:04:05,hostA,127.0.0.1,Success,alpha,Time: 0ms", "2024/01/02 03:05:05,hostB,127.0.0.2,Failure,beta,TimedOut" });
            File.WriteAllLines(tab, new[] { "2024/01/02 03:06:05\thostC\t127.0.0.3\tError\tgamma\tNo route" });

            window.Do(() => window.Form.OpenLogFile(comma)).Wait();
            Assert.Equal("2 lines were read.", Message(window));
            // The grid order differs from the file: after the first two columns come domain, IP,
            // note, result and message, so "beta" comes before "Failure".
            Assert.Equal(new[] { "hostB", "127.0.0.2", "beta", "Failure", "TimedOut" }, window.Rows()[1].Skip(2));

            // Opening a second file replaces the rows, so only the tab file's one row is left.
            window.Do(() => window.Form.OpenLogFile(tab)).Wait();
            Assert.Equal(new[] { "hostC", "127.0.0.3", "gamma", "Error", "No route" }, window.Rows().Single().Skip(2));
        }

        [Fact]
        public void FindByAKeywordAndByAResultAndBackToAllRows()
        {
            using var window = new Window();
            var file = Path.Combine(window.Folder, "find.log");
            File.WriteAllLines(file, new[] {
                "2024/01/02 03:04:05,hostA,127.0.0.1,Success,alpha,Time: 0ms",
                "2024/01/02 03:05:05,hostB,127.0.0.2,Failure,beta,TimedOut",
                "2024/01/02 03:06:05,hostC,127.0.0.3,Success,gamma,after beta" });
            window.Do(() => window.Form.OpenLogFile(file)).Wait();

            // r[2] is the domain column; only hostB has the result Failure.
            window.Do(() => window.Find<ComboBox>("comboResult").SelectedItem = "Failure");
            window.Click("buttonFind");
            Assert.Equal(new[] { "hostB" }, window.Rows().Select(r => r[2]));

            window.Do(() => window.Find<ComboBox>("comboResult").SelectedItem = "");
            window.ClickLater("buttonAdd");
            var edit = window.Dialog("FormSingleEdit");
            // The keyword "BETA" is upper case, yet it matches hostB's note "beta" and hostC's
            // message "after beta". Matching therefore ignores case and looks beyond one column.
            window.Do(() => window.Find<TextBox>("editWord", edit).Text = "BETA");
            window.Click("buttonOk", edit);
            Window.Until(() => window.Do(() => window.Find<ListBox>("listKeywords").Items.Contains("BETA")));
            window.Click("buttonFind");
            Assert.Equal(new[] { "hostB", "hostC" }, window.Rows().Select(r => r[2]));

            // The result filter and the keyword combine: Success plus BETA leaves only hostC.
            window.Do(() => window.Find<ComboBox>("comboResult").SelectedItem = "Success");
            window.Click("buttonFind");
            Assert.Equal(new[] { "hostC" }, window.Rows().Select(r => r[2]));

            window.Click("buttonAll");
            Assert.Equal(3, window.Rows().Length);
        }

        [Fact]
        public void KeywordsAreKeptBetweenRuns()
        {
            // Keywords are stored joined by tabs and loaded into the list in the same order.
            using var window = new Window(data => data.General.Keywords = "alpha\tbeta");
            Assert.Equal(new[] { "alpha", "beta" }, window.Do(() => window.Find<ListBox>("listKeywords").Items.Cast<string>().ToArray()));
            // An item added straight to the list, with no dialog, is still saved at the end.
            window.Do(() => window.Find<ListBox>("listKeywords").Items.Add("gamma"));

            // Keywords are compared ignoring case, yet an entry's own case can be changed.
            window.Do(() => window.Find<ListBox>("listKeywords").SelectedIndex = 1);
            window.ClickLater("buttonEdit");
            var edit = window.Dialog("FormSingleEdit");
            window.Do(() => window.Find<TextBox>("editWord", edit).Text = "Beta");
            window.Click("buttonOk", edit);
            Window.Until(() => window.Do(() => window.Find<ListBox>("listKeywords").Items.Contains("Beta")));
            // Dispose comes before the settings are read, so the keywords written on closing are
            // the ones checked. Order is kept, and the edited "Beta" replaces "beta".
            window.Dispose();
            Assert.Equal("alpha\tBeta\tgamma", window.Settings().Data.General.Keywords);
        }
    }
}
