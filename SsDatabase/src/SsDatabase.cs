/*
 * Wraps a single SQLite database file for the rest of the program. Connect opens the connection
 * held in SqlConnection, and every other method uses it, so Connect must succeed first and
 * Disconnect ends that use. The three Execute methods share one pattern: they bind Hashtable
 * entries as named parameters and then run non-query, scalar or reader commands. Compaction builds
 * on ExecuteScalar, ExecuteQuery and ExecuteNonQuery to trim an oversized table, then raises
 * OnTableCompaction.
 */
using Seal.Slogger;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace SsDatabase
{
    /// <summary>
    /// Carries the table name and the min_rows value from Compaction, which is the target row count
    /// rather than a count read back from the table.
    /// </summary>
    public class TableCompactionArgs : EventArgs
    {
        public string Table { get; set; }

        public int Rows { get; set; }

        public TableCompactionArgs(string table,int rows)
        {
            Table = table;
            Rows = rows;
        }
    }

    public delegate void TableCompactionHandler(object sender, TableCompactionArgs args);

    public class SsSQLite
    {
        private SscLogger Logger;

        private SQLiteConnectionStringBuilder SqlConnectionSb;

        private SQLiteConnection SqlConnection;

        /// <summary>
        /// Raised only after a compaction DELETE has run, on the calling thread, with this instance
        /// as the sender.
        /// </summary>
        public event TableCompactionHandler OnTableCompaction;


        public string FilePath { get; private set; }   

        /// <summary>
        /// Only stores the path and logger; nothing is opened until Connect.
        /// </summary>
        public SsSQLite(string filepath,SscLogger logger)
        {
            FilePath = filepath;
            Logger = logger;
        }
        /// <summary>
        /// データベースの接続
        /// </summary>
        public void Connect()
        {
            // Failures while building the connection string or opening the connection are logged
            // and swallowed, so the return does not tell the caller whether the connection is
            // usable.
            try
            {
                SqlConnectionSb = new SQLiteConnectionStringBuilder
                {
                    DataSource = FilePath
                };

                SqlConnection = new SQLiteConnection(SqlConnectionSb.ToString());
                SqlConnection.Open();
                Logger?.statementLog("SQLite connected");
            }
            catch (Exception ex)
            {
                Logger?.errorLog(ex.Message);
            }
        }
        /// <summary>
        /// トランザクションの開始
        /// </summary>
        /// <returns>トランザクション</returns>
        public SQLiteTransaction Begin()
        {
            // Needs a prior successful Connect; while SqlConnection is null this throws
            // NullReferenceException.
            return SqlConnection.BeginTransaction();
        }

        /// <summary>
        /// トランザクションのコミット
        /// </summary>
        public void Commit(SQLiteTransaction transaction)
        {
            transaction.Commit();
        }


        /// <summary>
        /// トランザクションのロールバック
        /// </summary>
        public void Rollback(SQLiteTransaction transaction)
        {
            transaction.Rollback();
        }


        /// <summary>
        /// データベースの切断
        /// </summary>
        public void Disconnect()
        {
            // The null-conditional close means calling this before Connect, or twice, only logs
            // again. Clearing the field leaves later commands with no connection.
            SqlConnection?.Close();
            Logger?.statementLog("SQLite disconnected");
            SqlConnection = null;
        }


        /// <summary>
        /// 更新系操作
        /// </summary>
        public int ExecuteNonQuery(string sql, Hashtable parameters = null)
        {
            int result = -1;

            using (SQLiteCommand cmd = new SQLiteCommand(SqlConnection))
            {
                cmd.CommandText = sql;

                if (parameters != null)
                {
                    // Every key must be a string, or the foreach cast throws. Each key becomes a
                    // named parameter that is matched by name to a placeholder in sql.
                    foreach (string key in parameters.Keys)
                    {
                        object value = parameters[key];
                        cmd.Parameters.Add(new SQLiteParameter(key, value));
                    }
                }

                // Returns the number of rows that SQLite reports as affected; the -1 initialiser
                // is replaced whenever this call returns.
                result = cmd.ExecuteNonQuery();
            }

            return result;
        }


        /// <summary>
        /// スカラー取得系
        /// </summary>
        public object ExecuteScalar(string sql, Hashtable parameters = null)
        {
            object result = null;

            using (SQLiteCommand cmd = new SQLiteCommand(SqlConnection))
            {
                cmd.CommandText = sql;

                if (parameters != null)
                {
                    foreach (string key in parameters.Keys)
                    {
                        object value = parameters[key];
                        cmd.Parameters.Add(new SQLiteParameter(key, value));
                    }
                }

                // Gives the first column of the first row, or null when the query returns no rows.
                result = cmd.ExecuteScalar();
            }

            return result;
        }


        /// <summary>
        /// 参照系操作
        /// </summary>
        public IEnumerable<object> ExecuteQuery(string sql, Hashtable parameters = null)
        {
            // Because this is an iterator, nothing runs until enumeration starts. The command and
            // reader are disposed when enumeration ends or is broken off.
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConnection))
            {
                cmd.CommandText = sql;

                if (parameters != null)
                {
                    foreach (string key in parameters.Keys)
                    {
                        object value = parameters[key];
                        cmd.Parameters.Add(new SQLiteParameter(key, value));
                    }
                }

                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The same reader object is yielded for every row, so callers must read
                        // column values before advancing. A kept reference only ever shows the
                        // current row.
                        yield return reader;
                    }
                }
            }
        }


        /// <summary>
        /// レコード数が上限に達したテーブルからは、指定したレコード数を残して削除する
        /// </summary>
        public void Compaction(string table,int min_rows,int max_rows)
        {
            try
            {
                // The name is interpolated directly into SQL, so only letters, digits, underscore
                // and dot are accepted.
                if (string.IsNullOrEmpty(table) || !table.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '.'))
                {
                    Logger?.errorLog("Invalid table name.");
                    return;
                }
                string sql = $"SELECT COUNT(*) FROM {table}";
                // SQLite returns COUNT(*) as a 64-bit integer, hence the cast to long.
                long count = (long)ExecuteScalar(sql);
                if (max_rows < count)
                {
                    // Stays -1 when the query returns no row or the id does not parse, and the 0 <
                    // check below then skips the delete. An id of 0 or less also skips it.
                    int compaction_id = -1;
                    // Example: count 1001, max_rows 1000, min_rows 800 gives offset 201, so the
                    // 202nd-lowest id is found and the 201 rows below it are deleted, leaving 800.
                    int compaction_offs = (int)(count - min_rows);
                    sql = $"select id from {table} order by id limit 1 offset {compaction_offs}";
                    foreach (SQLiteDataReader row in ExecuteQuery(sql))
                    {
                        int.TryParse(row["id"].ToString(), out compaction_id);
                        // Breaking after the first row makes the iterator dispose its reader and
                        // command.
                        break;
                    }
                    if (0 < compaction_id)
                    {
                        // Rows whose id is at least compaction_id are kept. In the example above,
                        // those are the 800 rows from the 202nd-lowest id upward.
                        sql = $"DELETE FROM {table} WHERE id < {compaction_id}";
                        ExecuteNonQuery(sql);
                        Logger?.statementLog("Database compaction executed.");

                        TableCompactionArgs args = new TableCompactionArgs(table,min_rows);
                        OnTableCompaction?.Invoke(this, args);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors, such as a missing table or a missing id column, are logged here rather
                // than thrown to the caller.
                Logger?.errorLog(ex.Message);
            }
        }
    }
}
