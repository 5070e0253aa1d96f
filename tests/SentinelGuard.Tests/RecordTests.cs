/*
 * Checks two pieces of record handling without the window: SsSQLite's table compaction on an
 * in-memory database, which raises OnTableCompaction only when it removes rows, and PingRecord's
 * parsing of one log line with either delimiter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SsDatabase;
using Xunit;

namespace SentinelGuard.Tests
{
    public class RecordTests
    {
        [Fact]
        public void CompactionKeepsTheNewestRowsOnceTheTableIsFull()
        {
            var database = new SsSQLite(":memory:", null);
            database.Connect();
            database.ExecuteNonQuery("CREATE TABLE pings(id INTEGER NOT NULL PRIMARY KEY, note TEXT)");
            for (var i = 1; i <= 10; i++) database.ExecuteNonQuery("INSERT INTO pings(note) VALUES (@note)", new Hashtable { { "@note", $"row{i}" } });
            var events = new List<TableCompactionArgs>();
            database.OnTableCompaction += (sender, args) => events.Add(args);

            // Ten rows do not exceed a limit of 10, so nothing is removed and no event is raised.
            database.Compaction("pings", 4, 10);
            Assert.Empty(events);
            // A table name carrying extra SQL is not acted on: no event is raised and all ten rows
            // remain.
            database.Compaction("pings; DROP TABLE pings", 4, 8);
            Assert.Empty(events);
            Assert.Equal(10L, database.ExecuteScalar("SELECT COUNT(*) FROM pings"));

            // Ten rows over a limit of 8 leave the newest 4, ids 7 to 10, so the smallest id is 7.
            database.Compaction("pings", 4, 8);
            Assert.Equal(4L, database.ExecuteScalar("SELECT COUNT(*) FROM pings"));
            Assert.Equal(7L, database.ExecuteScalar("SELECT MIN(id) FROM pings"));
            Assert.Equal(("pings", 4), (events[0].Table, events[0].Rows));
        }

        [Theory]
        [InlineData(",")]
        [InlineData("\t")]
        public void ALogLineIsParsedInFileOrder(string delimiter)
        {
            var line = string.Join(delimiter, "2024/01/02 03:04:05", "host", "127.0.0.1", "Failure", "note", "TimedOut");
            var record = new PingRecord(line, 7);

            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), record.ExecTime);
            Assert.Equal(new[] { "host", "127.0.0.1", "Failure", "note", "TimedOut" }, new[] { record.Domain, record.IpAddress, record.Result, record.Note, record.Message });
            Assert.Equal(7, record.Id);
        }
    }
}
