using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Seal.STranslator;
using SentinelGuard.Settings;
using SsAppLogic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SentinelGuard.Tests
{
    /// <summary>
    /// Runs the program as Program.Main joins it, FormMain over SentinelGuardLogic, on a UI thread of
    /// its own, with its settings and files under a temporary folder.
    /// </summary>
    internal sealed class Window : IDisposable
    {
        internal static readonly string Root = Path.Combine(Path.GetTempPath(), "SentinelGuard.Tests." + Guid.NewGuid().ToString("N"));
        private static int Count;

        public string Company { get; }
        public string Folder { get; }
        public SentinelGuardLogic Logic { get; private set; }
        public FormMain Form { get; private set; }
        private readonly Thread UiThread;

        static Window()
        {
            // The application-data folders, which hold the program's data folder, land under Root.
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            Directory.SetCurrentDirectory(Root);
            AppLogic.SetProduct(new SentinelGuardProduct(typeof(SentinelGuardLogic).Assembly));
        }

        /// <summary>
        /// Writes the settings files, with the given changes and locale, then starts the program.
        /// </summary>
        public Window(Action<LocalSetting> configure = null, ELocale locale = ELocale.English)
        {
            Company = "Company" + Interlocked.Increment(ref Count);
            Folder = Directory.CreateDirectory(Path.Combine(Root, Company)).FullName;
            var settings = Settings();
            var data = settings.Data;
            data.Preserve.SaveFolder = Folder;
            data.Monitoring.ExecutionIntervalMinutes = 0;
            data.Monitoring.PingRepeatCount = 1;
            data.OKAlert.Popup = false;
            data.NGAlert.Popup = false;
            configure?.Invoke(data);
            Assert.True(settings.Write());
            var app = new AppLocalSettings<AppLocalSetting>(Path.Combine(Path.GetDirectoryName(settings.FileName), "app.local"));
            app.Data.Option.Locale = locale;
            Assert.True(app.Write());

            var loaded = new ManualResetEventSlim();
            Exception failure = null;
            UiThread = new Thread(() =>
            {
                try
                {
                    Logic = new SentinelGuardLogic(typeof(SentinelGuardLogic).Assembly, Company, "SentinelGuard");
                    Form = new FormMain(Logic);
                    Form.Shown += (s, e) => loaded.Set();
                    Application.Run(Form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    loaded.Set();
                }
            });
            UiThread.SetApartmentState(ApartmentState.STA);
            UiThread.Start();
            Assert.True(loaded.Wait(30000), "the window did not load");
            Assert.Null(failure);
        }

        /// <summary>
        /// The program's settings file, as LocalSettings reads it.
        /// </summary>
        public LocalSettings Settings()
        {
            var settings = new LocalSettings(Path.Combine(Root, "config", Company, "SentinelGuard", "SentinelGuard.local"));
            settings.Read();
            return settings;
        }

        public T Do<T>(Func<T> action)
        {
            return (T)Form.Invoke(action);
        }

        public void Do(Action action)
        {
            Form.Invoke(action);
        }

        public T Find<T>(string name, Form form = null) where T : Control
        {
            return (T)(form ?? Form).Controls.Find(name, true).Single();
        }

        public void Click(string name, Form form = null)
        {
            Do(() => Find<Button>(name, form).PerformClick());
        }

        /// <summary>
        /// Clicks without waiting, for a button that opens a modal dialog.
        /// </summary>
        public void ClickLater(string name, Form form = null)
        {
            Form.BeginInvoke(new Action(() => Find<Button>(name, form).PerformClick()));
        }

        /// <summary>
        /// Waits for an open form with this name or type name.
        /// </summary>
        public Form Dialog(string name)
        {
            Form found = null;
            Until(() => (found = Do(() => OpenForms().FirstOrDefault(f => f.Name == name || f.GetType().Name == name))) != null);
            return found;
        }

        public Form[] OpenForms()
        {
            return Do(() => Application.OpenForms.Cast<Form>().ToArray());
        }

        /// <summary>
        /// A target for 127.0.0.1 as the program builds one for its first node, with counters of its own.
        /// </summary>
        public PingTarget Target()
        {
            var node = new TargetNode("localhost", "127.0.0.1", "nodeA", "first");
            return new PingTarget(node, Folder, "%NODE%-", "yyyyMMdd", "Ping", ".log", System.Net.IPAddress.Loopback);
        }

        /// <summary>
        /// The settings that give two loopback nodes, each with a log file of its own.
        /// </summary>
        public static void TwoNodes(LocalSetting data)
        {
            data.Targets.TargetNodes.Add(new TargetNode("localhost", "127.0.0.1", "nodeA", "first"));
            data.Targets.TargetNodes.Add(new TargetNode("", "127.0.0.2", "nodeB", "second"));
        }

        public void Run(string button = "buttonStart")
        {
            Click(button);
            Until(() => Logic.State == EState.VIEWING);
        }

        /// <summary>
        /// The rows the list shows, as the text of their cells.
        /// </summary>
        public string[][] Rows()
        {
            return Do(() =>
            {
                var list = Find<ListView>("listPings");
                return Enumerable.Range(0, list.VirtualListSize)
                    .Select(i => list.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
            });
        }

        public static void Until(Func<bool> condition, int milliseconds = 30000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            if (Form.IsHandleCreated) Do(() => Form.Close());
            UiThread.Join(30000);
        }
    }
}
