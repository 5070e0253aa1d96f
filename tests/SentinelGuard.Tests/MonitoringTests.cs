/*
 * Drives the program through Window, which runs FormMain on its own UI thread with settings under
 * a temporary folder, and checks the list rows, the logic's state and record count, and which
 * buttons are enabled. Each test sets nodes or a range, clicks a button, then polls with
 * Window.Until while passes run, and every control access goes through Window.Do onto the UI
 * thread.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SentinelGuard.Tests
{
    public class MonitoringTests
    {
        [Fact]
        public void StartMonitorsTheConfiguredNodes()
        {
            // Window runs a single pass by default, since it writes ExecutionIntervalMinutes 0 and
            // PingRepeatCount 1, and Run clicks Start and waits for VIEWING.
            using var window = new Window(Window.TwoNodes);
            window.Run();

            var rows = window.Rows();
            // Cells are read by column: 3 holds the address, 5 the result, 2 the domain and 4 the
            // note, in the order the nodes were configured.
            Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, rows.Select(r => r[3]));
            Assert.All(rows, r => Assert.Equal("Success", r[5]));
            Assert.Equal(new[] { "localhost", "first" }, new[] { rows[0][2], rows[0][4] });
            Assert.Equal(2, window.Logic.GetRecordCount());
            Assert.Equal("Success", window.Logic.GetPingRecordByOffset(1).Result);
            Assert.True(window.Do(() => window.Find<Button>("buttonStart").Enabled && !window.Find<Button>("buttonStop").Enabled));
        }

        [Fact]
        public void StopEndsARepeatingRun()
        {
            // An interval of one minute leaves the run waiting after its first pass, so it is
            // still MONITORING with two records.
            using var window = new Window(data => { Window.TwoNodes(data); data.Monitoring.ExecutionIntervalMinutes = 1; });
            window.Click("buttonStart");
            Window.Until(() => window.Logic.GetRecordCount() == 2);
            Assert.Equal(EState.MONITORING, window.Logic.State);
            Assert.False(window.Do(() => new[] { "buttonStart", "buttonRange", "buttonOpen", "buttonSave", "buttonSaveAs", "buttonFind" }.Any(b => window.Find<Button>(b).Enabled)));

            window.Click("buttonStop");
            Assert.Equal(EState.VIEWING, window.Logic.State);
            Assert.True(window.Do(() => window.Find<Button>("buttonStart").Enabled && !window.Find<Button>("buttonStop").Enabled));
            Assert.Equal("VIEWING", window.Do(() => window.Find<Label>("labelState").Text));
            // Cutting the wait short starts no further pass.
            Thread.Sleep(500);
            Assert.Equal(2, window.Logic.GetRecordCount());
        }

        [Fact]
        public void StopEndsBackToBackPasses()
        {
            // A negative interval runs passes back to back, and 20 records means at least ten
            // passes over the two nodes.
            using var window = new Window(data => { Window.TwoNodes(data); data.Monitoring.ExecutionIntervalMinutes = -1; });
            window.Click("buttonStart");
            Window.Until(() => window.Logic.GetRecordCount() >= 20);

            window.Click("buttonStop");
            Assert.Equal(EState.VIEWING, window.Logic.State);
            // The ping that was in flight may still be stored.
            Thread.Sleep(500);
            var count = window.Logic.GetRecordCount();
            Thread.Sleep(500);
            Assert.Equal(count, window.Logic.GetRecordCount());
        }

        [Fact]
        public void StartupOptionsMinimizeTheWindowAndStartMonitoring()
        {
            // Only a window manager keeps a window minimized, so one runs for this test.
            var started = Path.Combine(Window.Root, "openbox.started");
            // openbox runs the touch command once it has started, so the file appearing tells the
            // test the window manager is ready.
            using var openbox = Process.Start("openbox", $"--sm-disable --startup \"touch '{started}'\"");
            try
            {
                Window.Until(() => File.Exists(started));
                using var window = new Window(data =>
                {
                    Window.TwoNodes(data);
                    data.Monitoring.StartAtStartup = true;
                    data.Monitoring.MinimizeAtStartup = true;
                });
                // No button is clicked here: StartAtStartup alone must carry the pass through to
                // VIEWING.
                Window.Until(() => window.Logic.State == EState.VIEWING);
                Assert.Equal(2, window.Rows().Length);
                Window.Until(() => window.Do(() => window.Form.WindowState) == FormWindowState.Minimized);
            }
            finally
            {
                openbox.Kill();
                openbox.WaitForExit();
            }
        }

        private static void Range(Window window, string first, string last)
        {
            window.Do(() =>
            {
                window.Find<TextBox>("editRangeStart").Text = first;
                window.Find<TextBox>("editRangeEnd").Text = last;
            });
        }

        [Fact]
        public void MonitorRangeListsEveryAddressOfTheRangeAndKeepsIt()
        {
            using var window = new Window();
            Range(window, "127.0.0.1", "127.0.0.3");
            window.Run("buttonRange");

            Assert.Equal(new[] { "127.0.0.1", "127.0.0.2", "127.0.0.3" }, window.Rows().Select(r => r[3]));
            Assert.Same(window.Logic.RangeTargets[1], window.Logic.FindPingTarget(window.Logic.RangeTargets, "127.0.0.2"));
            // Disposing closes the window before the settings file is read, and the test expects
            // the range to be stored by then.
            window.Dispose();
            var general = window.Settings().Data.General;
            Assert.Equal((0x7F000001u, 0x7F000003u), (general.RangeStartIp, general.RangeEndIp));
        }

        [Fact]
        public void ARangeThatCannotBeMonitoredIsRefusedWithAMessage()
        {
            using var window = new Window();
            // The octet 256 makes the start address invalid, so monitoring never begins and the
            // state stays NONE.
            Range(window, "127.0.0.256", "127.0.0.3");
            // ClickLater is needed because the message box is modal and would block a synchronous
            // Invoke.
            window.ClickLater("buttonRange");
            var message = window.Dialog("MessageBoxForm");
            Assert.Equal("Error", window.Do(() => message.Text));
            window.Do(() => message.Close());
            Assert.Equal(EState.NONE, window.Logic.State);

            // More than 4096 addresses: the logic throws once monitoring has begun.
            Range(window, "127.0.0.1", "127.0.32.1");
            window.ClickLater("buttonRange");
            message = window.Dialog("MessageBoxForm");
            window.Do(() => message.Close());
            // Because monitoring had begun, the state ends in VIEWING with both buttons usable
            // again and no records stored.
            Assert.Equal(EState.VIEWING, window.Logic.State);
            Assert.True(window.Do(() => window.Find<Button>("buttonRange").Enabled && window.Find<Button>("buttonStart").Enabled));
            Assert.Equal(0, window.Logic.GetRecordCount());
        }
    }
}
