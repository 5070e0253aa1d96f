/*
 * Delegate types for ping, progress, read, write and state-change events; each of the four ping
 * handlers takes a sender and a PingResultEventArg.
 */
namespace SentinelGuard
{
    public delegate void OnPingLogHandler(object sender, PingResultEventArg result);

    public delegate void OnPingReportHandler(object sender, PingResultEventArg result);

    /// <summary>
    /// Unlike the other ping handlers, this one is internal, so only this assembly can use it.
    /// </summary>
    internal delegate void OnPingResultHandler(object sender, PingResultEventArg result);

    public delegate void OnPingViewHandler(object sender, PingResultEventArg result);

    public delegate void OnProgressHandler(long numerator, long denominator);

    public delegate void OnReadFinishedHandler(int lines);

    public delegate void OnWriteFinishedHandler(int lines);

    public delegate void EStateChangedHandler(EState state);
}
