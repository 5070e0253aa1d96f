/*
 * Holds one monitored device's address, its log file path and the counters and flags used while
 * pinging it, plus the event data that reports one ping result. The main constructor builds the
 * log file name from a node format, a node label, the current date and an extension. The copy
 * constructor duplicates every field, so the copy shares the source's address and Waiter objects
 * rather than getting new ones. PingResultEventArg pairs a result and message with its target and
 * stamps the local time when it is created.
 */
using SentinelGuard.Settings;
using System.IO;
using System.Net;
using System.Threading;


namespace SentinelGuard
{
    // 監視対象とする機器の情報
    public class PingTarget
    {
        // 機器設定
        public TargetNode TargetNode { get; set; }

        // IPアドレス
        public IPAddress IpAddress { get; set; }

        // ログファイル名
        public string LogFileName { get; set; }

        // 現時点の状態(内部処理用)
        internal bool? CurrentState { get; set; }

        // Ping 実行回数(内部処理用)
        internal int ExecCount { get; set; }

        // Ping OK 回数(内部処理用)
        internal int OkCount { get; set; }

        // Ping OK 連続回数(内部処理用)
        internal int OkConsecutive { get; set; }

        // Ping NG 回数(内部処理用)
        internal int NgCount { get; set; }

        // Ping NG 連続回数(内部処理用)
        internal int NgConsecutive { get; set; }

        // 通知済みフラグ OK側(内部処理用)
        internal bool OkNotified { get; set; }

        // 通知済みフラグ NG側(内部処理用)
        internal bool NgNotified { get; set; }

        // 保存フラグ(内部処理用)
        internal bool Saved { get; set; }

        // 取消用オブジェクト(内部処理用)
        internal AutoResetEvent Waiter { get; set; }

        /// <summary>
        /// For example, node_format "log_%NODE%_" with node label "srv1" becomes "log_srv1_", then
        /// the formatted date and ext are appended, and the name is joined onto path.
        /// </summary>
        public PingTarget(TargetNode target, string path, string node_format, string date_format, string file_node, string ext, IPAddress ipAddress = null)
        {
            string file_name = node_format;
            var now = System.DateTime.Now;

            // A non-empty FileNode on the target overrides the file_node argument, and a null
            // target is accepted here.
            if (target != null && !string.IsNullOrEmpty(target.FileNode))
            {
                file_node = target.FileNode;
            }

            // The date is read once, so the log name keeps the construction-time date.
            var date_str = now.ToString(date_format);

            // フォーマットにもとづき、ファイル名を生成する。
            file_name = file_name.Replace("%NODE%", file_node);
            file_name += date_str;
            file_name += ext;

            this.TargetNode = target;
            this.LogFileName = Path.Combine(path, file_name);
            this.IpAddress = ipAddress;
            // OkConsecutive and NgConsecutive are not set here and keep their default of zero.
            this.CurrentState = null;
            this.ExecCount = 0;
            this.OkCount = 0;
            this.NgCount = 0;
            this.OkNotified = false;
            this.NgNotified = false;
            this.Saved = false;
            this.Waiter = null;
        }

        public PingTarget(PingTarget src)
        {
            this.TargetNode = src.TargetNode;
            this.LogFileName = src.LogFileName;
            this.IpAddress = src.IpAddress;
            this.CurrentState = src.CurrentState;
            this.ExecCount = src.ExecCount;
            this.OkCount = src.OkCount;
            this.OkConsecutive = src.OkConsecutive;
            this.NgCount = src.NgCount;
            this.NgConsecutive = src.NgConsecutive;
            this.OkNotified = src.OkNotified;
            this.NgNotified = src.NgNotified;
            this.Saved = src.Saved;
            this.Waiter = src.Waiter;
        }
    }

    // Ping結果のイベントデータ
    public class PingResultEventArg : System.EventArgs
    {
        public EPingResult Result { get; set; }
        public string Message { get; set; }
        public PingTarget Target { get; set; }
        public System.DateTime DateTime { get; set; }

        public PingResultEventArg(EPingResult result, string message, PingTarget target)
        {
            this.Result = result;
            this.Message = message;
            this.Target = target;
            // The time is when this object is built, not when the ping was sent.
            this.DateTime = System.DateTime.Now;
        }
    }
}
