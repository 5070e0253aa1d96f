/*
 * Holds one ping outcome as flat text fields plus an id and execution time. A record can be built
 * from a ping result event, parsed from one comma- or tab-separated text line, or copied from
 * another record.
 */
using System;

namespace SentinelGuard
{
    public class PingRecord
    {
        public int Id { get; set; }
        public DateTime ExecTime { get; set; }
        public string Domain { get; set; }
        public string IpAddress { get; set; }
        public string Note { get; set; }
        public string Result { get; set; }
        public string Message { get; set; }
        public PingRecord(int id, DateTime exec_time, string domain = "", string ipAddress = "", string note = "", string result = "", string message = "")
        {
            Id = id;
            ExecTime = exec_time;
            Domain = domain;
            IpAddress = ipAddress;
            Note = note;
            Result = result;
            Message = message;
        }
        public PingRecord(PingResultEventArg e)
        {
            Id = 0;
            ExecTime = e.DateTime;
            // A target without a TargetNode gets empty Domain and Note, while the IP address and
            // result are always turned into text.
            Domain = e.Target.TargetNode == null ? "" : e.Target.TargetNode.Domain;
            IpAddress = e.Target.IpAddress.ToString();
            Note = e.Target.TargetNode == null ? "" : e.Target.TargetNode.Note;
            Result = e.Result.ToString();
            Message = e.Message;
        }
        /// <summary>
        /// Splits on both commas and tabs and reads six fields in the order time, domain, IP,
        /// result, note, message, so result comes before note here. Fewer than six parts throws
        /// IndexOutOfRangeException. Extra parts are ignored, and a comma inside any field shifts
        /// every later field.
        /// </summary>
        public PingRecord(string text_line, int id = 0)
        {
            char[] delimitter = { ',', '\t' };
            string[] parts = text_line.Split(delimitter);

            Id = id;
            // A time that fails to parse is not an error: the out value stays DateTime.MinValue
            // and the record keeps it.
            DateTime.TryParse(parts[0], out DateTime exec_time);
            ExecTime = exec_time;
            Domain = parts[1];
            IpAddress = parts[2];
            Result = parts[3];
            Note = parts[4];
            Message = parts[5];
        }
        public PingRecord(PingRecord src)
        {
            Id = src.Id;
            ExecTime = src.ExecTime;
            Domain = src.Domain;
            IpAddress = src.IpAddress;
            Note = src.Note;
            Result = src.Result;
            Message = src.Message;
        }

    }
}
