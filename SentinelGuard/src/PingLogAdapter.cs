/*
 * Subclasses a size-limited log file adapter, passing the filename and size bounds straight
 * through, and overrides buildMessage to return the message text unchanged, ignoring the level and
 * caller arguments.
 */
using Seal.Slogger;


namespace SentinelGuard
{
    internal class PingLogAdapter : SscLimitLogFileAdapter
    {
        public PingLogAdapter(string filename, long min_size, long max_size) : base(filename, min_size, max_size) { }
        public override string buildMessage(string msg, ELogLevel level = default(ELogLevel), string callerMemberName = "", string callerFilePath = "", int callerLineNumber = 0) { return msg; }
    }
}
