using System.Linq;
using System.Windows.Forms;
using SentinelGuard.Settings;
using Xunit;

namespace SentinelGuard.Tests
{
    public class MonitoringTests
    {
        private static void TwoNodes(LocalSetting data)
        {
            data.Targets.TargetNodes.Add(new TargetNode("localhost", "127.0.0.1", "nodeA", "first"));
            data.Targets.TargetNodes.Add(new TargetNode("", "127.0.0.2", "nodeB", "second"));
        }

        [Fact]
        public void StartMonitorsTheConfiguredNodes()
        {
            using var window = new Window(TwoNodes);
            window.Run();

            var rows = window.Rows();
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
            using var window = new Window(data => { TwoNodes(data); data.Monitoring.ExecutionIntervalMinutes = 1; });
            window.Click("buttonStart");
            Window.Until(() => window.Logic.GetRecordCount() == 2);
            Assert.Equal(EState.MONITORING, window.Logic.State);
            Assert.False(window.Do(() => window.Find<Button>("buttonStart").Enabled || window.Find<Button>("buttonOpen").Enabled));

            window.Click("buttonStop");
            Assert.Equal(EState.VIEWING, window.Logic.State);
            Assert.True(window.Do(() => window.Find<Button>("buttonStart").Enabled && !window.Find<Button>("buttonStop").Enabled));
            Assert.Equal("VIEWING", window.Do(() => window.Find<Label>("labelState").Text));
        }
    }
}
