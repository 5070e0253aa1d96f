using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SentinelGuard.Tests
{
    /// <summary>
    /// Which results of one node pass SentinelGuardLogic.PingResult's alert rules and reach OnPingReport.
    /// A sequence is written S for a success and F for a failure; the expected string marks each
    /// reported result with its letter and each suppressed one with '_'.
    /// </summary>
    public class AlertRuleTests
    {
        [Theory]
        // NoRepeat reports the first of a run only; the other side's report re-arms it.
        [InlineData(false, true, false, true, 0, "SSFFSF", "S_F_SF")]
        // Without NoRepeat every result is reported.
        [InlineData(false, false, false, false, 0, "SSFF", "SSFF")]
        // NoInitialNotification on OK swallows the very first success and counts it as notified.
        [InlineData(true, true, false, true, 0, "SSFS", "__FS")]
        // NoInitialNotification on NG ignores the first failures up to UntilCounter; NoRepeat then
        // keeps the run silent.
        [InlineData(false, true, true, true, 3, "FFFFF", "_____")]
        // Without NoRepeat the failures after UntilCounter are reported.
        [InlineData(false, true, true, false, 3, "FFFFFS", "___FFS")]
        // Only the first run of failures is an initial one: a later run after a success is reported.
        [InlineData(false, true, true, false, 2, "FFSFF", "__SFF")]
        public void OnlyResultsThatPassTheRulesAreReported(bool okNoInitial, bool okNoRepeat, bool ngNoInitial, bool ngNoRepeat, int untilCounter, string sequence, string expected)
        {
            using var window = new Window(data =>
            {
                data.OKAlert.NoInitialNotification = okNoInitial;
                data.OKAlert.NoRepeat = okNoRepeat;
                data.NGAlert.NoInitialNotification = ngNoInitial;
                data.NGAlert.NoRepeat = ngNoRepeat;
                data.NGAlert.UntilCounter = untilCounter;
            });
            var target = window.Target();
            var reported = new List<PingResultEventArg>();
            window.Logic.OnPingReport += (sender, result) => reported.Add(result);

            var marks = sequence.Select(letter =>
            {
                var result = new PingResultEventArg(letter == 'S' ? EPingResult.Success : EPingResult.Failure, "", target);
                var before = reported.Count;
                window.Logic.PingResult(window.Logic, result);
                return reported.Count > before ? letter : '_';
            });

            Assert.Equal(expected, string.Concat(marks));
            // Every result is stored, reported or not.
            Assert.Equal(sequence.Length, window.Logic.GetRecordCount());
        }
    }
}
