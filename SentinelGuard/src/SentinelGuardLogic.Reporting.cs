/*
 * Connects the logic object to the main form and handles what follows each ping result: form
 * notifications, database logging, alert actions, and log file import and export. Startup runs
 * initializeLogic (translations, user data folder, local settings), then afterInitializedLogic,
 * which opens the database and subscribes PingResult, PingLog and PingReport to the ping events.
 * Every result goes through PingLog (compaction, insert, optional file append); only those that
 * PingResult lets through reach PingReport, which launches a program and/or sends mail. Form
 * events are raised with MainForm.Invoke so handlers run on the form's thread, and the file
 * operations page through pings while reporting progress out of 100.
 */
using SentinelGuard.Settings;
using SsAppLogic;
using Seal.Slogger;
using Sealed;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Seal.General;
using System.Collections;
using System.Net.Mail;

namespace SentinelGuard {
    public partial class SentinelGuardLogic : LicensedAppLogic {
        #region Properties & Events

        /// <summary>
        /// Must be set before pinging or file work; most calls here use MainForm.Invoke without a
        /// null check, while the State setter and AtLicenseChanged use ?.
        /// </summary>
        public Form MainForm { get; set; }
        public LocalSettings LocalSettings { get; protected set; }

        public event EStateChangedHandler OnFormStateChanged;
        /// <summary>
        /// Notifies the form only when the value actually changes; Invoke blocks the setting
        /// thread, often a ping worker, until the form handler returns.
        /// </summary>
        public EState State {
            get {
                return _State;
            }
            internal set {
                if (_State != value) {
                    _State = value;
                    MainForm?.Invoke(OnFormStateChanged, new object[] { _State });
                }
            }
        }

        public event OnProgressHandler OnFormProgress;
        public event OnPingViewHandler OnPingView;
        public event OnPingReportHandler OnFormPingReport;
        public event OnReadFinishedHandler OnFormReadFinished;
        public event OnWriteFinishedHandler OnFormWriteFinished;

        public static IsEMail EmailChecker { get; } = new IsEMail();

        #endregion Properties & Events
        #region Instantiations

        /// <summary>
        /// Static, so every instance shares the path set by the last initializeLogic.
        /// </summary>
        public static string UserDataPath { get; private set; }

        public SentinelGuardLogic(Assembly assembly, string company, string product) : base(assembly, company, product) {
            // Set homepage URL to the Order Page
            LicenseInspector.ORDER_URL = "https://vendor.example/mdse/SentinelGuard/order.html";
            _State = EState.NONE;
        }
        
        /// <summary>
        /// Any exception is written to LocalLog and startup goes on, skipping the rest of the try;
        /// if the translation load throws, for example, LocalSettings stays null.
        /// </summary>
        protected override void initializeLogic(){
            base.initializeLogic();
            try {
                // Set Translation Tag
                uint lcid = getLcid();
                IncludeTranslationResource(lcid, AppAssembly, "SentinelGuard.Files.SentinelGuard.xml");

                // The per-user folder is the application-data folder, named by FileNode. The
                // settings are loaded even if the folder cannot be made.
                UserDataPath = DataPath;
                SetLocalSettings();
                if (!Directory.Exists(UserDataPath)) Directory.CreateDirectory(UserDataPath);
            } catch (Exception ex) {
                LocalLog.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Existence is checked before Read, so a first run is recognised: both mail templates then
        /// point at the bundled Files/mail_template.txt and the settings are written out, which
        /// keeps later runs from resetting user choices.
        /// </summary>
        private void SetLocalSettings() {
            var local_filename = Path.Combine(DataPath, $"{FileNode}.local");
            var local_file_exists = File.Exists(local_filename);
            LocalSettings = new LocalSettings(local_filename);
            LocalSettings.Read();
            if (!local_file_exists) {
                var template = Path.Combine(Path.Combine(PathName, "Files"), "mail_template.txt");
                LocalSettings.Data.Smtp.OkTemplate = template;
                LocalSettings.Data.Smtp.NgTemplate = template;
                LocalSettings.Write();
            }
        }


        /// <summary>
        /// Base setup first, then the database, then the ping handlers, so no handler can run
        /// before SDatabase exists.
        /// </summary>
        protected override void afterInitializedLogic() {
            // Register license change event
            OnLicenseChanged += AtLicenseChanged;
            base.afterInitializedLogic();
            InitializeDatabase();

            OnPingResult += PingResult;
            OnPingLog += PingLog;
            OnPingReport += PingReport;
        }

        private void AtLicenseChanged(object sender, SealedEventArgs e) {
            DebugLog("License information changed.");
            MainForm?.Invoke(OnFormStateChanged, new object[] { _State });
        }
        #endregion Instantiations
        #region Ping Report

        /// <summary>
        /// Runs for every result, before any alert filtering. Compaction is done on pings, sized by
        /// the configured minimum and maximum rows, ahead of the insert; the record is also
        /// appended to the target's log file only in AUTOMATIC save mode.
        /// </summary>
        private void PingLog(object sender, PingResultEventArg e) {
            // Save pingResult to local files
            SDatabase.Compaction("pings", LocalSettings.Data.General.MinimumRows, LocalSettings.Data.General.MaximumRows);
            PingRecord ping_record = new PingRecord(e);
            InsertPingRecord(ping_record);

            if (LocalSettings.Data.Preserve.SaveBehavior == ESaveBehavior.AUTOMATIC) {
                PutPingRecord(ping_record, e.Target);
            }
            MainForm.Invoke(OnPingView, new object[] { sender, e });
        }

        /// <summary>
        /// Reached only when PingResult lets a result through. Success uses OKAlert; every other
        /// outcome (Failure, Error, Unknown, Cancel, Exception) uses NGAlert. Program launch and
        /// mail are independent and may both run.
        /// </summary>
        private void PingReport(object sender, PingResultEventArg e) {
            var is_success = e.Result == EPingResult.Success;
            SecAlert setting = null;
            if (is_success) {
                setting = LocalSettings.Data.OKAlert;
            } else {
                setting = LocalSettings.Data.NGAlert;
            }

            // Send alert
            if (setting.ExecuteProgram) {
                // Prepare file name to Run execute file name
                ExecuteProgram(setting.ExecuteFile, setting.ExecuteOption, setting.ExecuteDirectory);
            }
            if (setting.SendMail) {
                // Prepare mail body with Target data
                string body = BuildMailBody(is_success, e);
                SendMail(setting.MailAddress, body);
            }

            MainForm.Invoke(OnFormPingReport, new object[] { sender, e });
        }

        private string BuildMailBody(bool result, PingResultEventArg e) {
            string mail_body = "";
            try {
                string template = (result) ? LocalSettings.Data.Smtp.OkTemplate : LocalSettings.Data.Smtp.NgTemplate;
                if (!File.Exists(template)) {
                    ErrorLog("Mail template file is not exists!");
                }
                mail_body = File.ReadAllText(template);

                PingTarget target = e.Target;
                TargetNode target_node = target?.TargetNode;

                mail_body = mail_body.Replace("%TIME%", e.DateTime.ToString());
                mail_body = mail_body.Replace("%DOMAIN%", (target_node == null) ? "" : target_node.Domain);
                mail_body = mail_body.Replace("%IP%", (target == null) ? "" : target.IpAddress.ToString());
                mail_body = mail_body.Replace("%STATUS%", e.Result.ToString());
                mail_body = mail_body.Replace("%NOTE%", (target_node == null) ? "" : target_node.Note);
                mail_body = mail_body.Replace("%MESSAGE%", e.Message);
            } catch (Exception ex) {
                ErrorLog(ex.Message);
            }
            return mail_body;
        }

        #endregion Ping Report

        #region Save & Load logs
        /// <summary>
        /// A new logger is built on target.LogFileName for each record, with size limits converted
        /// at 1000 bytes per KB. Fields are written as time, domain, ip, result, note, message,
        /// which is not the column order of pings.
        /// </summary>
        public bool PutPingRecord(PingRecord record, PingTarget target) {
            // Open file for log
            SscLogger logger = new SscLogger(new PingLogAdapter(target.LogFileName,
                LocalSettings.Data.Preserve.MinSizeKB * 1000, LocalSettings.Data.Preserve.MaxSizeKB * 1000));
            List<string> vals = new List<string>() {
                    record.ExecTime.ToString(),
                    record.Domain,
                    record.IpAddress,
                    record.Result,
                    record.Note,
                    record.Message
                };
            var delimitter = ",";
            // TAB gives a tab; CSV and any other value give a comma. Fields are not quoted.
            switch (LocalSettings.Data.Preserve.SaveDemilitter) {
                case ESaveDelimitter.TAB:
                    delimitter = "\t";
                    break;
                case ESaveDelimitter.CSV:
                default:
                    delimitter = ",";
                    break;
            }
            // save contents
            var csv_out = string.Join(delimitter, vals.ToArray());
            return logger.put(csv_out, ELogLevel.NONE);
        }

        /// <summary>
        /// WHERE 1 is always true, so this removes every row.
        /// </summary>
        internal void ClearCurrentLog() {
            var sql = "DELETE FROM pings WHERE 1";
            SDatabase.ExecuteNonQuery(sql);
        }
        /// <summary>
        /// Replaces the table contents with the file's lines, one insert per line. Progress counts
        /// characters plus 2 per line against the file size: in a 1000-byte file, three
        /// 48-character lines give 150, i.e. 15. The form is called only when the percentage rises,
        /// and OnFormReadFinished always fires with the number of lines read, even after an error.
        /// </summary>
        public void OpenFile(string filename) {
            Int32 lines = 0;
            try {
                ClearCurrentLog();

                var adapter = new SscLogFileAdapter(filename);
                var logger = new SscLogger(adapter);
                var progress = 1;
                Int64 progressed = 0;
                var length = adapter.getSize();
                MainForm.Invoke(OnFormProgress, new object[] { 1, 100 });

                foreach (string line in logger.readLines()) {
                    lines++;
                    progressed += (line.Length + 2); // Counts CR+LF
                    int progress_new = (int)(((double)progressed / length) * 100);
                    if (progress < progress_new) {
                        progress = progress_new;
                        MainForm.Invoke(OnFormProgress, new object[] { progress, 100 });
                    }
                    // Insert record into database
                    PingRecord record = new PingRecord(line, 0);
                    InsertPingRecord(record);
                }
            } catch (Exception ex) {
                ErrorLog(ex.Message);
            } finally {
                MainForm.Invoke(OnFormReadFinished, new object[] { lines });
            }
        }

        /// <summary>
        /// Pages through pings 100 rows at a time and writes each row to its IP's log file. The
        /// dictionary keeps one PingTarget per IP, so FindPingTarget runs once per address.
        /// Unconfigured IPs get a new target built from the save settings. Progress is rows written
        /// divided by the count taken at the start.
        /// </summary>
        internal void SaveLogFiles() {
            // Settings for save folder
            string save_folder = LocalSettings.Data.Preserve.SaveFolder;
            string naming_format = LocalSettings.Data.Preserve.NamingFormat;
            string date_format = LocalSettings.Data.Preserve.DateFormat;
            string common_node = LocalSettings.Data.Preserve.CommonNode;
            string extension = LocalSettings.Data.Preserve.Extension;

            var log_files = new Dictionary<string, PingTarget>();
            var ping_targets = GetPingTargets(LocalSettings.Data.Targets.TargetNodes);
            int offset = 0;
            int lines = 0;
            try {
                Int64 count = GetRecordCount();
                var progress = 1;
                MainForm.Invoke(OnFormProgress, new object[] { 1, 100 });

                while (true) {
                    var param = new Hashtable() {
                        { "@limit", 100 },
                        { "@offset", offset }
                    };
                    // Ordering by id keeps the pages consistent; the loop ends on the first empty
                    // page.
                    var sql = $"select {PingRecordFields} from pings order by id limit @limit offset @offset";
                    var records = GetPingRecords(sql, param);
                    if (records.Count == 0) break;

                    foreach (var record in records) {
                        PingTarget target = null;
                        if (!log_files.ContainsKey(record.IpAddress)) {
                            // Create logging target
                            target = FindPingTarget(ping_targets, record.IpAddress);
                            if (target == null) {
                                // Prepare PingTarget
                                target = new PingTarget(null, save_folder,
                                    naming_format, date_format, common_node, extension, IPAddress.Parse(record.IpAddress));
                            }
                            log_files.Add(record.IpAddress, target);
                        } else {
                            target = log_files[record.IpAddress];
                        }
                        PutPingRecord(record, target);
                        lines++;
                        int progress_new = (int)(((double)lines / count) * 100);
                        if (progress < progress_new) {
                            progress = progress_new;
                            MainForm.Invoke(OnFormProgress, new object[] { progress, 100 });
                        }
                    }
                    offset += 100;
                }

            } catch (Exception ex) {
                ErrorLog(ex.Message);
            } finally {
                MainForm.Invoke(OnFormWriteFinished, new object[] { lines });
            }
        }

        /// <summary>
        /// Same paging as SaveLogFiles, but every row goes to the single file named by filename;
        /// the other save settings only fill the temporary target.
        /// </summary>
        internal void SaveAsFile(string filename) {
            // Settings for save folder
            string save_folder = LocalSettings.Data.Preserve.SaveFolder;
            string naming_format = LocalSettings.Data.Preserve.NamingFormat;
            string date_format = LocalSettings.Data.Preserve.DateFormat;
            string common_node = LocalSettings.Data.Preserve.CommonNode;
            string extension = LocalSettings.Data.Preserve.Extension;

            // Create temp target. Path will be stored LogFileName
            PingTarget target = new PingTarget(null, save_folder, naming_format, date_format, common_node, extension, null) {
                // Override save file name by specified argument
                LogFileName = filename
            };

            int offset = 0;
            int lines = 0;
            try {
                Int64 count = GetRecordCount();
                var progress = 1;
                MainForm.Invoke(OnFormProgress, new object[] { 1, 100 });

                while (true) {
                    var param = new Hashtable() {
                        { "@limit", 100 },
                        { "@offset", offset }
                    };
                    var sql = $"select {PingRecordFields} from pings order by id limit @limit offset @offset";
                    var records = GetPingRecords(sql, param);
                    if (records.Count == 0) break;

                    foreach (var record in records) {
                        PutPingRecord(record, target);
                        lines++;
                        int progress_new = (int)(((double)lines / count) * 100);
                        if (progress < progress_new) {
                            progress = progress_new;
                            MainForm.Invoke(OnFormProgress, new object[] { progress, 100 });
                        }
                    }
                    offset += 100;
                }

            } catch (Exception ex) {
                ErrorLog(ex.Message);
            } finally {
                MainForm.Invoke(OnFormWriteFinished, new object[] { lines });
            }
        }
        #endregion
        #region Execute Program

        /// <summary>
        /// UseShellExecute lets the shell open the file, so it may be a document as well as a
        /// program. The process is not waited for, and disposing the Process object does not end
        /// it.
        /// </summary>
        internal void ExecuteProgram(string file, string param, string work_folder) {
            try {
                System.Diagnostics.ProcessStartInfo oStartInfo = new System.Diagnostics.ProcessStartInfo();
                // Execute program
                oStartInfo.FileName = file;
                oStartInfo.Arguments = param;
                oStartInfo.WorkingDirectory = work_folder;
                oStartInfo.UseShellExecute = true;
                using (System.Diagnostics.Process Proc = new System.Diagnostics.Process()) {
                    Proc.StartInfo = oStartInfo;
                    Proc.Start();
                }
            } catch (Exception ex) {
                ErrorLog(ex.Message);
            }
        }
        #endregion
        #region Send Mail

        /// <summary>
        /// Settings are read on each call, so changes apply to the next mail. Send is synchronous
        /// and blocks the thread that raised PingReport. An invalid address or any SMTP error is
        /// logged, not rethrown.
        /// </summary>
        internal void SendMail(string mail_address, string body) {
            string server = LocalSettings.Data.Smtp.SmtpServer;
            int port = LocalSettings.Data.Smtp.Port;
            string username = LocalSettings.Data.Smtp.Username;
            string password = LocalSettings.Data.Smtp.Password;
            bool enable_ssl = LocalSettings.Data.Smtp.EnableSsl;
            string from_address = LocalSettings.Data.Smtp.FromAddress;
            string from_name = LocalSettings.Data.Smtp.FromName;
            string subject = LocalSettings.Data.Smtp.Subject;

            try {
                using (MailMessage msg = new MailMessage()) {
                    // 宛先として復数のアドレスを追加することも可能
                    msg.To.Add(mail_address);
                    msg.From = new MailAddress(from_address, from_name);
                    msg.Subject = subject;
                    msg.Body = body;
                    msg.IsBodyHtml = false;

                    using (SmtpClient client = new SmtpClient(server, port)) {
                        client.EnableSsl = enable_ssl;
                        client.DeliveryMethod = SmtpDeliveryMethod.Network;
                        client.UseDefaultCredentials = false;
                        client.Credentials = new NetworkCredential(username, password);
                        client.Send(msg);
                    }
                }
            } catch (Exception ex) {
                ErrorLog(ex.Message);
            }
        }
        #endregion
    }
}
