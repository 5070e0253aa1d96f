/*
 * Runs ping monitoring: builds PingTarget lists from configured nodes or an IPv4 range, pings them
 * in rounds on a background task, and turns each reply into a PingResultEventArg. Control goes
 * MonitorTargets/MonitorRange, PingTargets (rounds and the wait between them), PingExecuter
 * (repeats per target), then SinglePingExecuter, which blocks until PingCompletedCallback signals
 * target.Waiter. The callback raises OnPingResult; its handler PingResult updates the target's
 * counters and decides whether OnPingReport fires. State is the shared stop signal: every loop
 * continues only while it is MONITORING, and StopExecuter sets VIEWING and cancels MainSender and
 * both delay tokens.
 */
using Seal.General;
using SentinelGuard.Settings;
using SsAppLogic;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

namespace SentinelGuard
{
    public partial class SentinelGuardLogic : LicensedAppLogic
    {
        /// <summary>
        /// Each token is replaced at every wait and read from another thread by StopExecuter.
        /// </summary>
        CancellationTokenSource MonitoringToken = null;
        CancellationTokenSource PingingToken = null;
        /// <summary>
        /// The Ping currently sending, or null between sends.
        /// </summary>
        Ping MainSender = null;

        internal const string SECURITY_SALT = "<SECURITY_SALT>";

        /// <summary>
        /// Backing field of State; written through the setter so the form is notified.
        /// </summary>
        EState _State;
        public event OnPingLogHandler OnPingLog;
        public event OnPingReportHandler OnPingReport;
        /// <summary>
        /// Private; afterInitializedLogic subscribes PingResult, which fans out to OnPingLog and
        /// OnPingReport.
        /// </summary>
        event OnPingResultHandler OnPingResult;

        /// <summary>
        /// List of selected ping targets
        /// </summary>
        internal List<PingTarget> SelectedTargets { get; set; }
        /// <summary>
        /// List of ping targets generated from range pings
        /// </summary>
        internal List<PingTarget> RangeTargets { get; set; }

        /// <summary>
        /// Switch to VIEWING first, so every loop exits at its next state check, even one that a
        /// cancel below wakes at once. Then cancel the in-flight ping, so its completion callback
        /// fires as Cancelled and wakes the worker blocked in SinglePingExecuter. Under Mono the
        /// cancel throws once the send has completed but MainSender is still set or disposed;
        /// there is nothing to cancel then. Cancelling the tokens then ends any Task.Delay wait.
        /// </summary>
        public void StopExecuter()
        {
            State = EState.VIEWING;
            try
            {
                MainSender?.SendAsyncCancel();
            }
            catch (InvalidOperationException ex)
            {
                DebugLog(ex.Message);
            }
            if (PingingToken != null)
            {
                PingingToken.Cancel();
                PingingToken = null;
            }
            if (MonitoringToken != null)
            {
                MonitoringToken.Cancel();
                MonitoringToken = null;
            }
        }

        /// <summary>
        /// Example: NGAlert with NoInitialNotification, UntilCounter 3 and NoRepeat, on a target
        /// that fails from the start: failures 1 and 2 return silently, failure 3 marks NgNotified
        /// without alerting, failure 4 is suppressed by NoRepeat. NgCount equals NgConsecutive only
        /// until the first success, so only the first failure run is held back.
        /// </summary>
        internal void PingResult(object sender, PingResultEventArg result)
        {
            // Logging happens before filtering, so every result is stored even when no alert is
            // sent.
            OnPingLog?.Invoke(sender, result);

            // Suppose sending alert
            var success_setting = LocalSettings.Data.OKAlert;
            var failure_setting = LocalSettings.Data.NGAlert;
            var ping_target = result.Target;
            // Counted for every result, including Cancel and Exception.
            ping_target.ExecCount++;

            // Only Success takes this branch; a Cancel result produced by StopExecuter lands in
            // the failure branch.
            if (result.Result == EPingResult.Success)
            {
                ping_target.OkCount++;
                ping_target.OkConsecutive++;
                ping_target.CurrentState = true;
                ping_target.NgConsecutive = 0;

                //   Suppress alert on initial alert is configured
                if (success_setting.NoInitialNotification &&
                        ping_target.OkCount == ping_target.OkConsecutive &&
                        ping_target.OkConsecutive == 1)
                {
                    ping_target.OkNotified = true; // Masquerade as notified
                    return;
                }
                // Not required to repeat alert
                if (success_setting.NoRepeat && ping_target.OkNotified)
                {
                    // Already reported. Not required to repeat
                    return;
                }
                // Records that OK was reported and rearms the NG alert for the next failure.
                ping_target.OkNotified = true;
                ping_target.NgNotified = false;
                ping_target.NgConsecutive = 0;
            }
            else
            {
                // Count a number of NG
                ping_target.NgCount++;
                ping_target.NgConsecutive++;
                ping_target.OkConsecutive = 0;

                // While the first failure run is still under UntilCounter, nothing is reported.
                if (failure_setting.NoInitialNotification &&
                    ping_target.NgCount == ping_target.NgConsecutive &&
                    ping_target.NgConsecutive < failure_setting.UntilCounter)
                {
                    // No alert for initial NG
                    return;
                }
                // Reaching UntilCounter marks NG as reported without alerting, so NoRepeat then
                // keeps this run silent.
                if (failure_setting.NoInitialNotification &&
                    ping_target.NgCount == ping_target.NgConsecutive &&
                    ping_target.NgConsecutive == failure_setting.UntilCounter)
                {
                    // No alert for initial NG
                    ping_target.NgNotified = true; // Masquerade as notified
                    return;
                }
                if (failure_setting.NoRepeat && ping_target.NgNotified)
                {
                    // Already reported. Not required to repeat
                    return;
                }
                ping_target.NgNotified = true;
                ping_target.OkNotified = false;
                ping_target.OkConsecutive = 0;
            }
            OnPingReport?.Invoke(sender, result);
        }

        /// <summary>
        /// Matches on the node's configured IP text first, then on the target's address text; the
        /// first match wins, and null means no match. SaveLogFiles uses it to reuse configured
        /// targets.
        /// </summary>
        internal PingTarget FindPingTarget(List<PingTarget> ping_targets, string ip_address)
        {
            foreach (var pt in ping_targets)
            {
                if (!string.IsNullOrEmpty(pt.TargetNode?.IpAddress) &&
                    pt.TargetNode.IpAddress == ip_address) return pt;
                if (pt.IpAddress.ToString() == ip_address) return pt;
            }
            return null;
        }

        /// <summary>
        /// Start ping session
        /// </summary>
        /// <param name="targets"></param>
        public void MonitorTargets(List<Settings.TargetNode> targets)
        {
            int buffer_size = LocalSettings.Data.Monitoring.PingBlockSize;
            int timeout = LocalSettings.Data.Monitoring.PingTimeOut;
            int ttl = LocalSettings.Data.Monitoring.PingTtl;
            bool dont_fragment = LocalSettings.Data.Monitoring.PingDontFragment;
            // Minutes to milliseconds: 5 gives 300000. 0 means a single round; a negative value
            // repeats rounds with no wait.
            int exec_interval = LocalSettings.Data.Monitoring.ExecutionIntervalMinutes * 60 * 1000;

            // Set before the task starts so the loops see MONITORING on their first check.
            State = EState.MONITORING;
            RangeTargets = null;
            // Targets are built on the calling thread, so DNS lookups for domain-only nodes block
            // it.
            SelectedTargets = GetPingTargets(targets);

            // Fire & Forget
            Task.Run(() => {
                // The task is not awaited; per-target errors are caught inside PingTargets.
                return (PingTargets(SelectedTargets, buffer_size, timeout, ttl, dont_fragment, exec_interval));
            });
        }
        /// <summary>
        /// Start ping session
        /// </summary>
        /// <param name="start_ip"></param>
        /// <param name="end_ip"></param>
        public void MonitorRange(byte[] start_ip, byte[] end_ip)
        {
            int buffer_size = LocalSettings.Data.Monitoring.PingBlockSize;
            int timeout = LocalSettings.Data.Monitoring.PingTimeOut;
            int ttl = LocalSettings.Data.Monitoring.PingTtl;
            bool dont_fragment = LocalSettings.Data.Monitoring.PingDontFragment;
            int exec_interval = LocalSettings.Data.Monitoring.ExecutionIntervalMinutes * 60 * 1000;

            State = EState.MONITORING;
            SelectedTargets = null;
            // The range builder may throw ArgumentOutOfRangeException here, on the caller's
            // thread.
            RangeTargets = GetPingTargets(start_ip, end_ip);

            // Fire & Forget
            Task.Run(() =>
            {
                return (PingTargets(RangeTargets, buffer_size, timeout, ttl, dont_fragment, exec_interval));
            });
        }

        /// <summary>
        /// Always returns true. A break on the state check exits only the foreach; the do-while
        /// then ends because State is no longer MONITORING.
        /// </summary>
        async Task<bool> PingTargets(List<PingTarget> ping_targets, int buffer_size, int timeout, int ttl, bool dont_fragment, int exec_interval)
        {
            var rc = true;
            do
            {
                foreach (var pt in ping_targets)
                {
                    try
                    {
                        await PingExecuter(pt, buffer_size, timeout, ttl, dont_fragment);
                        if (State != EState.MONITORING) break;
                    }
                    catch (Exception ex)
                    {
                        WarningLog(ex.Message);
                    }
                }
                // Processing exec_interval
                if (State == EState.MONITORING)
                {
                    // Zero means one round: switching to VIEWING ends the do-while.
                    if (exec_interval == 0)
                    {
                        // Simple ping execution
                        State = EState.VIEWING;
                    }
                    else
                    if (0 < exec_interval)
                    {
                        // Repeated Ping
                        try
                        {
                            // A new token per wait, published so StopExecuter can cancel it; the
                            // cancellation exception is logged and the while check then ends the
                            // loop.
                            MonitoringToken = new CancellationTokenSource();
                            await Task.Delay(exec_interval, MonitoringToken.Token);
                        }
                        catch (Exception ex)
                        {
                            WarningLog(ex.Message);
                        }
                    }
                }
            } while (State == EState.MONITORING);
            return (rc);
        }

        /// <summary>
        /// Nodes with an IP string are parsed; nodes with only a domain use the first IPv4 address
        /// DNS returns. Nodes with neither are skipped, and parse or lookup failures are logged and
        /// skipped, so the result can be shorter than targets.
        /// </summary>
        private List<PingTarget> GetPingTargets(List<Settings.TargetNode> targets)
        {
            string save_folder = LocalSettings.Data.Preserve.SaveFolder;
            string naming_format = LocalSettings.Data.Preserve.NamingFormat;
            string date_format = LocalSettings.Data.Preserve.DateFormat;
            string common_node = LocalSettings.Data.Preserve.CommonNode;
            string extension = LocalSettings.Data.Preserve.Extension;
            var ping_targets = new List<PingTarget>();

            // Prepare ping target from target_nodes
            foreach (var node in targets)
            {
                if (!string.IsNullOrEmpty(node.IpAddress))
                {
                    try
                    {
                        IPAddress ip_address = IPAddress.Parse(node.IpAddress);
                        ping_targets.Add(new PingTarget(node, save_folder, naming_format, date_format, common_node, extension, ip_address));
                    }
                    catch (Exception ex)
                    {
                        ErrorLog(ex.Message);
                    }
                }
                // Resolution only runs when no IP is set, so a set IP that fails to parse is not
                // retried through the domain.
                if (string.IsNullOrEmpty(node.IpAddress) && !string.IsNullOrEmpty(node.Domain))
                {
                    // Resolve IP address
                    try
                    {
                        var found = false;
                        IPHostEntry entry = Dns.GetHostEntry(node.Domain);
                        if (entry != null)
                        {
                            foreach (var ipaddr in entry.AddressList)
                            {
                                if (ipaddr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                {
                                    ping_targets.Add(new PingTarget(node, save_folder, naming_format, date_format, common_node, extension, ipaddr));
                                    found = true;
                                    break;
                                }
                            }
                        }
                        // A domain with no IPv4 address goes through the catch below, so it is
                        // logged like any lookup failure.
                        if (!found) throw new Exception($"Cannot analyze ip-address from domain:{node.Domain}");
                    }
                    catch (Exception ex)
                    {
                        ErrorLog(ex.Message);
                    }
                }
            }
            return (ping_targets);
        }
        private List<PingTarget> GetPingTargets(byte[] start_ip, byte[] end_ip)
        {
            string save_folder = LocalSettings.Data.Preserve.SaveFolder;
            string naming_format = LocalSettings.Data.Preserve.NamingFormat;
            string date_format = LocalSettings.Data.Preserve.DateFormat;
            string common_node = LocalSettings.Data.Preserve.CommonNode;
            string extension = LocalSettings.Data.Preserve.Extension;
            var ping_targets = new List<PingTarget>();

            // Anything other than 4-byte IPv4 input yields an empty list, so PingTargets runs a
            // round with no pings.
            if (start_ip.Length != 4 || end_ip.Length != 4)
            {
                ErrorLog("Invalid ipv4 byte length");
                return ping_targets;
            }

            // Convert from byte to UInt32
            var start_address = new IPAddress(start_ip);
            var end_address = new IPAddress(end_ip);
            var ibegin = Net.IPAddresToUInt32(start_address);
            var iend = Net.IPAddresToUInt32(end_address);
            if (iend - ibegin > 4096) throw new ArgumentOutOfRangeException("uend", "Address range must be less than 4096");
            for (var i = ibegin; i <= iend; i++)
            {
                // Each counter value is converted back with SwapEndianness before building the
                // IPAddress.
                IPAddress addr = new IPAddress(Common.SwapEndianness(i));
                ping_targets.Add(new PingTarget(null, save_folder, naming_format, date_format, common_node, extension, addr));
            }
            return ping_targets;
        }

        /// <summary>
        /// Pings one target PingRepeatCount times with PingIntervalMilliSeconds between pings and
        /// no wait after the last. Repeat 3 with interval 1000 gives ping, 1 s, ping, 1 s, ping. A
        /// count of 0 or less still sends one ping because of the do-while.
        /// </summary>
        async Task PingExecuter(PingTarget target, int buffer_size, int timeout, int ttl, bool dont_fragment)
        {
            var repeat = LocalSettings.Data.Monitoring.PingRepeatCount;
            var interval = LocalSettings.Data.Monitoring.PingIntervalMilliSeconds;
            do
            {
                try
                {
                    // Single ping execution
                    await Task.Run(() =>
                    {
                        // SinglePingExecuter blocks, so it runs on a pool thread that this method
                        // can await.
                        SinglePingExecuter(target, buffer_size, timeout, ttl, dont_fragment);
                    });
                }
                catch (Exception ex)
                {
                    WarningLog(ex.Message);
                }
                repeat--;
                if (0 < repeat && State == EState.MONITORING)
                {
                    // Fresh token per wait so StopExecuter can cut the interval short; its
                    // cancellation exception is logged and the loop condition then ends the
                    // repeats.
                    PingingToken = new CancellationTokenSource();
                    try
                    {
                        await Task.Delay(interval, PingingToken.Token);
                    }
                    catch (Exception ex)
                    {
                        WarningLog(ex.Message);
                    }
                }
            } while (repeat > 0 && State == EState.MONITORING);
        }

        /// <summary>
        /// Blocks a pool thread until PingCompletedCallback sets Waiter. MainSender is published so
        /// StopExecuter can cancel the send. ExecCount is raised once, in PingResult.
        /// </summary>
        void SinglePingExecuter(PingTarget target, int buffer_size, int timeout, int ttl, bool dont_fragment)
        {
            // Waiter is created before SendAsync because the callback signals it. WaitOne has no
            // timeout; each path in PingCompletedCallback calls Set, and the ping timeout bounds a
            // normal send.
            try
            {
                target.Waiter = new AutoResetEvent(false);
                MainSender = new Ping();
                MainSender.PingCompleted += PingCompletedCallback;
                byte[] buffer = new byte[buffer_size];
                PingOptions options = new PingOptions(ttl, dont_fragment);
                // The target is passed as user state so the callback knows whose result it is.
                MainSender.SendAsync(target.IpAddress, timeout, buffer, options, target);
                target.Waiter.WaitOne();
                target.Waiter.Dispose();
                target.Waiter = null;
                MainSender.Dispose();
                MainSender = null;
            }
            catch (Exception ex)
            {
                ErrorLog(ex.Message);
                // When the send itself throws, an Exception result is raised here, because no
                // callback will come.
                OnPingResult?.Invoke(this, new PingResultEventArg(EPingResult.Exception, ex.Message, target));
            }
        }

        /// <summary>
        /// Runs on a thread chosen by Ping. Each branch sets CurrentState, raises OnPingResult
        /// (logging, alerts and form calls all run synchronously inside it), then calls Waiter.Set,
        /// so SinglePingExecuter resumes only after every handler has returned.
        /// </summary>
        private void PingCompletedCallback(object sender, PingCompletedEventArgs e)
        {
            PingTarget ping_target = e.UserState as PingTarget;
            if (e.Cancelled)
            {
                ping_target.CurrentState = false;
                OnPingResult?.Invoke(this, new PingResultEventArg(EPingResult.Cancel, "Canceled", ping_target));
                ping_target.Waiter.Set();
                return;
            }

            // Let the main thread know it can continue.
            if (e.Error != null)
            {
                ping_target.CurrentState = false;
                OnPingResult?.Invoke(this, new PingResultEventArg(EPingResult.Error, "Error:" + e.Error.ToString(), ping_target));
                ping_target.Waiter.Set();
                return;
            }

            PingReply reply = e.Reply;
            if (reply == null)
            {
                ping_target.CurrentState = false;
                // A missing reply is reported as Unknown and still reaches the Set below.
                OnPingResult?.Invoke(this, new PingResultEventArg(EPingResult.Unknown, "No reply", ping_target));
            }
            else
            {
                string info;
                EPingResult result;
                if (reply.Status == IPStatus.Success)
                {
                    ping_target.CurrentState = true;
                    result = EPingResult.Success;
                    // For example "Time: 12ms", taken from the reply's round-trip time.
                    info = $"Time: {reply.RoundtripTime}ms";
                }
                else
                {
                    ping_target.CurrentState = false;
                    result = EPingResult.Failure;
                    // The IPStatus name, such as TimedOut, becomes the message.
                    info = reply.Status.ToString();
                }
                OnPingResult?.Invoke(this, new PingResultEventArg(result, info, ping_target));
            }
            ping_target.Waiter.Set();
        }
    }
}
