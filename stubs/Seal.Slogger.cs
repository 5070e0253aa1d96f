// Stand-in for the maker's Seal.Slogger library, which is not in this repository: a leveled logger
// that writes through an adapter to a text file, optionally kept within a size limit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace Seal.Slogger
{
    /// <summary>
    /// NONE marks a line that is always written; the others are written up to the logger's level.
    /// </summary>
    public enum ELogLevel
    {
        NONE,
        Error,
        Warning,
        Debug,
        Trace
    }

    public abstract class SscLogAdapter
    {
        /// <summary>
        /// Formats one line: time, level and caller before the message.
        /// </summary>
        public virtual string buildMessage(string msg, ELogLevel level = default(ELogLevel), string callerMemberName = "", string callerFilePath = "", int callerLineNumber = 0)
        {
            return $"{DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}\t{level}\t{Path.GetFileName(callerFilePath)}({callerLineNumber}) {callerMemberName}\t{msg}";
        }

        public abstract bool write(string line);

        public abstract IEnumerable<string> readLines();
    }

    public class SscLogFileAdapter : SscLogAdapter
    {
        protected readonly object FileLock = new object();

        public string FileName { get; private set; }

        public SscLogFileAdapter(string filename)
        {
            FileName = filename;
        }

        public long getSize()
        {
            var info = new FileInfo(FileName);
            return info.Exists ? info.Length : 0;
        }

        public override bool write(string line)
        {
            lock (FileLock)
            {
                var folder = Path.GetDirectoryName(FileName);
                if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
                File.AppendAllText(FileName, line + Environment.NewLine);
                afterWrite();
            }
            return true;
        }

        protected virtual void afterWrite()
        {
        }

        public override IEnumerable<string> readLines()
        {
            return File.ReadLines(FileName);
        }
    }

    /// <summary>
    /// Once the file passes max_size, only about its newest min_size bytes are kept, cut at a line start.
    /// </summary>
    public class SscLimitLogFileAdapter : SscLogFileAdapter
    {
        private readonly long MinSize;
        private readonly long MaxSize;

        public SscLimitLogFileAdapter(string filename, long min_size, long max_size) : base(filename)
        {
            MinSize = min_size;
            MaxSize = max_size;
        }

        protected override void afterWrite()
        {
            if (getSize() <= MaxSize) return;
            byte[] data = File.ReadAllBytes(FileName);
            long start = Math.Max(0, data.Length - MinSize);
            while (start < data.Length && start > 0 && data[start - 1] != '\n') start++;
            var kept = new byte[data.Length - start];
            Array.Copy(data, start, kept, 0, kept.Length);
            File.WriteAllBytes(FileName, kept);
        }
    }

    public class SscLogger
    {
        private readonly SscLogAdapter Adapter;

        public ELogLevel LogLevel { get; set; } = ELogLevel.Warning;

        public SscLogger(SscLogAdapter adapter)
        {
            Adapter = adapter;
        }

        /// <summary>
        /// Writes the message when its level is within LogLevel; false when it is skipped or fails.
        /// </summary>
        public bool put(string msg, ELogLevel level, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            if (level > LogLevel) return false;
            try
            {
                return Adapter.write(Adapter.buildMessage(msg, level, callerMemberName, callerFilePath, callerLineNumber));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool statementLog(string msg, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            return put(msg, ELogLevel.Debug, callerMemberName, callerFilePath, callerLineNumber);
        }

        public bool errorLog(string msg, [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            return put(msg, ELogLevel.Error, callerMemberName, callerFilePath, callerLineNumber);
        }

        public IEnumerable<string> readLines()
        {
            return Adapter.readLines();
        }
    }
}
