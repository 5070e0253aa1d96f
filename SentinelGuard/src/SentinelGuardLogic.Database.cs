/*
 * Stores ping results in a SQLite table named pings through the SsSQLite wrapper and reads rows
 * back as PingRecord objects. InitializeDatabase picks an in-memory or on-disk database, routes
 * compaction notices to the form, connects, and has CreateDatabase rebuild the table and its
 * indexes. exec_time is stored as DateTime ticks and turned back into a DateTime by every reader.
 * Searching takes two steps that share state: SetConditions builds and stores a WHERE clause with
 * its parameters and returns the match count, then GetConditionRecordByOffset reuses that stored
 * clause to fetch one match at a time.
 */
using SsAppLogic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using SsDatabase;
using System.IO;

namespace SentinelGuard {
    public partial class SentinelGuardLogic : LicensedAppLogic {
        /// <summary>
        /// Column list shared by every select here; the readers index rows by these names, so each
        /// of the seven must stay in it.
        /// </summary>
        internal static string PingRecordFields = "id,exec_time,domain,ip_address,note,result,message";

        /// <summary>
        /// Null until InitializeDatabase runs; the query methods dereference it without a check.
        /// </summary>
        internal SsSQLite SDatabase { get; set; } = null;

        public event TableCompactionHandler OnFormPingCompaction;

        /// <summary>
        /// Any failure is only logged, so the database may be left unconnected or SDatabase left
        /// null, and later queries then fail in their callers.
        /// </summary>
        private void InitializeDatabase() {
            try {
                String filename;
                if (LocalSettings.Data.General.OnMemoryDatabase) {
                    // SQLite treats ":memory:" as a private in-memory database whose rows vanish
                    // when the connection closes.
                    filename = ":memory:";
                } else {
                    filename = Path.Combine(LocalSettings.Data.General.DatabasePath, "SentinelGuard.db");
                }
                SDatabase = new SsSQLite(filename, Logger);
                // Attached before any table work, so compactions that PingLog triggers later reach
                // the form.
                SDatabase.OnTableCompaction += OnPingTableCompaction;
                SDatabase.Connect();
                CreateDatabase();
            } catch (Exception ex) {
                ErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// Forwards the compaction event to the form thread; Invoke blocks the raising thread until
        /// the form handler returns.
        /// </summary>
        private void OnPingTableCompaction(object sender, TableCompactionArgs args) {
            MainForm.Invoke(OnFormPingCompaction, new object[] { sender, args });
        }

        /// <summary>
        /// {0} is the column list and {1} the where clause.
        /// </summary>
        public static string FindSqlFormat = "SELECT {0} FROM pings {1} order by id ";

        /// <summary>
        /// Drops the indexes and the table first, so each start begins with an empty pings table.
        /// Each drop has its own try so one failure does not skip the rest.
        /// </summary>
        private void CreateDatabase() {
            try {
                try {
                    SDatabase.ExecuteNonQuery("DROP INDEX IF EXISTS ip_address_index");
                } catch { }
                try {
                    SDatabase.ExecuteNonQuery("DROP INDEX IF EXISTS note_index");
                } catch { }
                try {
                    SDatabase.ExecuteNonQuery("DROP INDEX IF EXISTS result_index");
                } catch { }
                try {
                    SDatabase.ExecuteNonQuery("DROP TABLE IF EXISTS pings");
                } catch { }
                // An INTEGER PRIMARY KEY column is SQLite's rowid alias, so an insert that omits
                // id gets the next free value.
                string sql = "CREATE TABLE IF NOT EXISTS pings(" +
                        "id INTEGER NOT NULL PRIMARY KEY," +              //Auto increment ing
                        "exec_time INTEGER DEFAULT 0 NOT NULL," +
                        "domain VARCHAR(64) DEFAULT NULL," +                                  //for NULL check
                        "ip_address VARCHAR(32) NOT NULL," +
                        "note VARCHAR(64) DEFAULT NULL," +                                    //for NULL check
                        "result VARCHAR(32) DEFAULT NULL," +
                        "message TEXT NULL)";                                  //for NULL check
                SDatabase.ExecuteNonQuery(sql);
                // These CREATE INDEX statements lack IF NOT EXISTS; if an earlier drop failed,
                // this throws and the outer catch skips the remaining indexes.
                sql = "CREATE INDEX ip_address_index on pings(ip_address)";
                SDatabase.ExecuteNonQuery(sql);
                sql = "CREATE INDEX note_index on pings(note)";
                SDatabase.ExecuteNonQuery(sql);
                sql = "CREATE INDEX result_index on pings(result)";
                SDatabase.ExecuteNonQuery(sql);
            } catch (Exception ex) {
                ErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// Not guarded, so errors reach the caller; the cast expects the wrapper to hand COUNT back
        /// as Int64.
        /// </summary>
        public Int64 GetRecordCount() {
            var sql = "SELECT COUNT(*) FROM pings";
            return (Int64)SDatabase.ExecuteScalar(sql);
        }

        /// <summary>
        /// Runs any caller-supplied select and maps every row; unparsable id or exec_time become 0
        /// (ticks 0 is DateTime.MinValue), and NULL text columns come back as "" because
        /// DBNull.ToString() is empty. Exceptions propagate.
        /// </summary>
        public List<PingRecord> GetPingRecords(string sql, Hashtable parameters) {
            List<PingRecord> pings = new List<PingRecord>();
            var dr = SDatabase.ExecuteQuery(sql, parameters);
            foreach (SQLiteDataReader reader in dr) {
                int id; Int32.TryParse(reader["id"].ToString(), out id);
                Int64 exec_ticks; Int64.TryParse(reader["exec_time"].ToString(), out exec_ticks);
                DateTime exec_time = new DateTime(exec_ticks);
                PingRecord item = new PingRecord(id, exec_time,
                    reader["domain"].ToString(), reader["ip_address"].ToString(),
                    reader["note"].ToString(), reader["result"].ToString(), reader["message"].ToString());
                pings.Add(item);
            }
            return pings;
        }

        /// <summary>
        /// Returns the row at zero-based position index, or null when index is past the last row or
        /// the query fails.
        /// </summary>
        public PingRecord GetPingRecordByOffset(Int32 index) {
            var parameters = new Hashtable() {
                { "@limit", 1 },
                { "@offset", index }
            };
            PingRecord item = null;
            try {
                string sql = $"select {PingRecordFields} from pings limit @limit offset @offset";
                var dr = SDatabase.ExecuteQuery(sql, parameters);
                // Only the first row is read; the break ends the loop after it.
                foreach (SQLiteDataReader reader in dr) {
                    Int32 id; Int32.TryParse(reader["id"].ToString(), out id);
                    Int64 exec_ticks; Int64.TryParse(reader["exec_time"].ToString(), out exec_ticks);
                    DateTime exec_time = new DateTime(exec_ticks);
                    item = new PingRecord(id, exec_time,
                        reader["domain"].ToString(), reader["ip_address"].ToString(),
                        reader["note"].ToString(), reader["result"].ToString(), reader["message"].ToString());
                    break;
                }
            } catch (Exception ex) {
                ErrorLog(ex.Message);
            }
            return (item);
        }

        /// <summary>
        /// Looks up by primary key; the id argument is passed to PingRecord instead of being read
        /// from the row. Null when no row has that id.
        /// </summary>
        public PingRecord GetPingRecord(Int32 id) {
            var parameters = new Hashtable() {
                { "@id", id }
            };
            PingRecord item = null;
            try {
                string sql = $"select {PingRecordFields} from pings where id=@id limit 1";
                var dr = SDatabase.ExecuteQuery(sql, parameters);
                foreach (SQLiteDataReader reader in dr) {
                    Int64 exec_ticks; Int64.TryParse(reader["exec_time"].ToString(), out exec_ticks);
                    DateTime exec_time = new DateTime(exec_ticks);
                    item = new PingRecord(id, exec_time,
                        reader["domain"].ToString(), reader["ip_address"].ToString(),
                        reader["note"].ToString(), reader["result"].ToString(), reader["message"].ToString());
                    break;
                }
            } catch (Exception ex) {
                ErrorLog(ex.Message);
            }
            return (item);
        }

        #region Find Ping Record
        /// <summary>
        /// Returns the first row of the given query, or null when there is none or the query
        /// throws; GetConditionRecordByOffset relies on this.
        /// </summary>
        public PingRecord FindPingRecord(String sql, Hashtable hashtable) {
            PingRecord item = null;
            try {
                var dr = SDatabase.ExecuteQuery(sql, hashtable);
                foreach (SQLiteDataReader reader in dr) {
                    Int32 id; Int32.TryParse(reader["id"].ToString(), out id);
                    Int64 exec_ticks; Int64.TryParse(reader["exec_time"].ToString(), out exec_ticks);
                    DateTime exec_time = new DateTime(exec_ticks);
                    item = new PingRecord(id, exec_time,
                        reader["domain"].ToString(), reader["ip_address"].ToString(),
                        reader["note"].ToString(), reader["result"].ToString(), reader["message"].ToString());
                    break;
                }
            } catch (Exception ex) {
                ErrorLog(ex.Message);
            }
            return (item);
        }
        #endregion Find Ping Record

        #region InsertPingRecord

        /// <summary>
        /// id is left out so SQLite assigns it. ExecTime is stored as Ticks, which GetPingRecords
        /// turns back into a DateTime. Returns the wrapper's result, or -1 when the insert throws.
        /// </summary>
        public Int32 InsertPingRecord(PingRecord item) {
            string sql = "INSERT INTO pings(exec_time,domain,ip_address,note,result,message)" +
                " VALUES (@exec_time,@domain,@ip_address,@note,@result,@message)";
            var parameters = new Hashtable {
                { "@exec_time", item.ExecTime.Ticks },
                { "@domain", item.Domain },
                { "@ip_address", item.IpAddress },
                { "@note", item.Note },
                { "@result", item.Result },
                { "@message", item.Message }
            };
            int rc = -1;
            try {
                rc = SDatabase.ExecuteNonQuery(sql, parameters);
            } catch (Exception ex) {
                ErrorLog(ex.Message);
            }
            return rc;
        }

        #endregion

        #region Find Functions
        public List<String> Keywords { get; set; } = null;
        public string Status { get; set; } = null;
        /// <summary>
        /// Parameters and WhereStatement hold the search state written by SetConditions and read by
        /// GetConditionRecordByOffset.
        /// </summary>
        public Hashtable Parameters { get; set; } = null;
        public string WhereStatement { get; set; } = null;

        public Int64 SetConditions(List<string> keywords, string status) {
            Parameters = new Hashtable();
            List<string> where_phrase = new List<string>();
            int index = 0;
            List<string> like_phrase = new List<string>();
            if (keywords != null) {
                foreach (string keyword in keywords) {
                    if (!string.IsNullOrEmpty(keyword)) {
                        var param = $"@value{index}";
                        like_phrase.Add($"domain like @value{index}");
                        like_phrase.Add($"ip_address like @value{index}");
                        like_phrase.Add($"note like @value{index}");
                        like_phrase.Add($"message like @value{index}");
                        Parameters[param] = $"%{keyword}%";
                    }
                    // index advances even for a skipped empty keyword, so parameter numbers follow
                    // keyword positions.
                    index++;
                }
            }
            if (0 < like_phrase.Count) {
                where_phrase.Add("(" + string.Join(" OR ", like_phrase) + ")");
            }
            if (!String.IsNullOrEmpty(status)) {
                where_phrase.Add("(result=@status)");
                Parameters["@status"] = status;
            }
            WhereStatement = "";
            if (0 < where_phrase.Count) {
                WhereStatement = $"where {string.Join(" AND ", where_phrase)}";
            }
            // Expands to "SELECT COUNT(*) FROM pings where ... order by id ", run with the same
            // Parameters as the later row fetches.
            var sql = string.Format(FindSqlFormat, "COUNT(*)", WhereStatement);
            return (Int64)SDatabase.ExecuteScalar(sql, Parameters);
        }
        internal PingRecord GetConditionRecordByOffset(Int64 offset) {
            var parameters = new Hashtable(Parameters);
            parameters["@offset"] = offset;
            parameters["@limit"] = 1;
            var sql = string.Format(FindSqlFormat, PingRecordFields, WhereStatement);
            // The trailing space in FindSqlFormat separates "order by id" from this limit clause.
            sql += " limit @limit offset @offset";
            return FindPingRecord(sql, parameters);
        }
        #endregion
    }
}
