/*
 * Defines the serializable settings tree. LocalSetting groups one object for each of seven
 * sections (targets, general options, monitoring, file saving, OK and NG alerts, and SMTP), and
 * LocalSettings binds that tree to a file through the SsSettings base. Each section's
 * parameterless constructor sets its defaults, and each section has a copy constructor. Most copy
 * field by field, but LocalSetting shares its section objects with the source, and SecTargets
 * builds a new list of the same nodes. SecSmtp stores the mail password only in encrypted form and
 * decrypts it whenever Password is read.
 */
using System;
using System.Collections.Generic;
using SsSettings;

namespace SentinelGuard.Settings
{
    /// <summary>
    /// Alert options shared by the OK and NG sections. Popup, Sound, SendMail and ExecuteProgram
    /// each switch a channel on, and each channel has its own time, file, address or program
    /// fields.
    /// </summary>
    [Serializable]
    public class SecAlert
    {
        public bool Popup { get; set; }
        public int PopupTime { get; set; }
        public bool Sound { get; set; }
        public string SoundFile { get; set; }
        public bool SendMail { get; set; }
        public string MailAddress { get; set; }
        public bool ExecuteProgram { get; set; }
        public string ExecuteFile { get; set; }
        public string ExecuteOption { get; set; }
        public string ExecuteDirectory { get; set; }
        public bool NoInitialNotification { get; set; }

        public bool NoRepeat { get; set; }

        /// <summary>
        /// Defaults turn on only the popup (PopupTime 3000) and NoRepeat. Sound, mail and program
        /// execution are off, and their file, address and program fields are null.
        /// </summary>
        public SecAlert()
        {
            Popup = true;
            PopupTime = 3000;
            Sound = false;
            SoundFile = null;
            SendMail = false;
            MailAddress = null;
            ExecuteProgram = false;
            ExecuteFile = null;
            ExecuteOption = null;
            ExecuteDirectory = null;
            NoInitialNotification = false;
            NoRepeat = true;
        }
        /// <summary>
        /// src must not be null, or the first property read throws NullReferenceException.
        /// </summary>
        public SecAlert(SecAlert src)
        {
            Popup = src.Popup;
            PopupTime = src.PopupTime;
            Sound = src.Sound;
            SoundFile = src.SoundFile;
            SendMail = src.SendMail;
            MailAddress = src.MailAddress;
            ExecuteProgram = src.ExecuteProgram;
            ExecuteFile = src.ExecuteFile;
            ExecuteOption = src.ExecuteOption;
            ExecuteDirectory = src.ExecuteDirectory;
            NoInitialNotification = src.NoInitialNotification;
            NoRepeat = src.NoRepeat;
        }
    }
    /// <summary>
    /// DatabasePath takes SentinelGuardLogic.UserDataPath when the object is constructed, not each
    /// time it is read.
    /// </summary>
    [Serializable]
    public class SecGeneral
    {
        public bool UseWindowsHello { get; set; }
        public bool OnMemoryDatabase { get; set; }
        public string DatabasePath { get; set; }
        public int MinimumRows { get; set; }
        public int MaximumRows { get; set; }
        public uint RangeStartIp { get; set; }
        public uint RangeEndIp { get; set; }
        public string Keywords { get; set; }
        public SecGeneral()
        {
            UseWindowsHello = false;
            OnMemoryDatabase = true;
            DatabasePath = SentinelGuardLogic.UserDataPath;
            // The default maximum row count, 65536, is four times the default minimum of 16384.
            MinimumRows = 16384;
            MaximumRows = 65536;
            RangeStartIp = 0;
            RangeEndIp = 0;
            Keywords = "";
        }
        /// <summary>
        /// Unlike the other copy constructors, this one accepts null. It does not chain to the
        /// parameterless constructor, so a null src leaves each property at its type default rather
        /// than the defaults above: for example, OnMemoryDatabase becomes false, DatabasePath null
        /// and both row counts 0.
        /// </summary>
        public SecGeneral(SecGeneral src)
        {
            if (src != null)
            {
                UseWindowsHello = src.UseWindowsHello;
                OnMemoryDatabase = src.OnMemoryDatabase;
                DatabasePath = src.DatabasePath;
                MinimumRows = src.MinimumRows;
                MaximumRows = src.MaximumRows;
                RangeStartIp = src.RangeStartIp;
                RangeEndIp = src.RangeEndIp;
                Keywords = src.Keywords;
            }
        }
    }

    [Serializable]
    public class LocalSetting
    {
        public SecTargets Targets { get; set; }
        public SecGeneral General { get; set; }
        public SecMonitoring Monitoring { get; set; }
        public SecPreserve Preserve { get; set; }
        public SecOKAlert OKAlert { get; set; }
        public SecNGAlert NGAlert { get; set; }
        public SecSmtp Smtp { get; set; }

        /// <summary>
        /// Every section gets its own default instance, so a newly built LocalSetting has no null
        /// sections.
        /// </summary>
        public LocalSetting()
        {
            Targets = new SecTargets();
            General = new SecGeneral();
            Monitoring = new SecMonitoring();
            Preserve = new SecPreserve();
            OKAlert = new SecOKAlert();
            NGAlert = new SecNGAlert();
            Smtp = new SecSmtp();
        }
        /// <summary>
        /// Shallow copy: the new object refers to the same section instances as src, so editing a
        /// section through either object changes both. A null src leaves all seven sections null.
        /// </summary>
        public LocalSetting(LocalSetting src)
        {
            if (src != null)
            {
                Targets = src.Targets;
                General = src.General;
                Monitoring = src.Monitoring;
                Preserve = src.Preserve;
                OKAlert = src.OKAlert;
                NGAlert = src.NGAlert;
                Smtp = src.Smtp;
            }
        }
    }

    /// <summary>
    /// Adds nothing beyond handing the filename to the SsSettings base for the LocalSetting type.
    /// </summary>
    public class LocalSettings : SsSettings<LocalSetting>
    {
        public LocalSettings(string filename) : base(filename) { }
    }
    [Serializable]
    public class SecMonitoring
    {
        public bool StartAtStartup { get; set; }
        public bool MinimizeAtStartup { get; set; }
        public int ExecutionIntervalMinutes { get; set; }
        public int PingIntervalMilliSeconds { get; set; }
        public int PingRepeatCount { get; set; }
        public int PingBlockSize { get; set; }
        public int PingTimeOut { get; set; }
        public bool PingDontFragment { get; set; }
        public int PingTtl { get; set; }

        /// <summary>
        /// Defaults: ExecutionIntervalMinutes 5, pings 1000 ms apart, repeat count 2, block size
        /// 64, timeout 4000, TTL 128, with DontFragment off.
        /// </summary>
        public SecMonitoring()
        {
            StartAtStartup = false;
            MinimizeAtStartup = false;
            ExecutionIntervalMinutes = 5;
            PingIntervalMilliSeconds = 1000;
            PingRepeatCount = 2;
            PingBlockSize = 64;
            PingTimeOut = 4000;
            PingDontFragment = false;
            PingTtl = 128;

        }
        /// <summary>
        /// src must not be null.
        /// </summary>
        public SecMonitoring(SecMonitoring src)
        {
            StartAtStartup = src.StartAtStartup;
            MinimizeAtStartup = src.MinimizeAtStartup;
            ExecutionIntervalMinutes = src.ExecutionIntervalMinutes;
            PingIntervalMilliSeconds = src.PingIntervalMilliSeconds;
            PingRepeatCount = src.PingRepeatCount;
            PingBlockSize = src.PingBlockSize;
            PingTimeOut = src.PingTimeOut;
            PingDontFragment = src.PingDontFragment;
            PingTtl = src.PingTtl;

        }
    }
    /// <summary>
    /// Adds UntilCounter, default 0. The implicit base constructor call runs first, so an NG alert
    /// also starts with the SecAlert defaults.
    /// </summary>
    [Serializable]
    public class SecNGAlert : SecAlert
    {
        public int UntilCounter { get; set; }
        public SecNGAlert()
        {
            UntilCounter = 0;
        }
        public SecNGAlert(SecNGAlert src) : base(src)
        {
            UntilCounter = src.UntilCounter;
        }
    }

    [Serializable]
    public class SecOKAlert : SecAlert
    {
        /// <summary>
        /// Adds no fields of its own, and both constructors defer to SecAlert.
        /// </summary>
        public SecOKAlert() : base() { }
        public SecOKAlert(SecOKAlert src) : base(src) { }
    }


    [Serializable]
    public class SecPreserve
    {
        public ESaveBehavior SaveBehavior { get; set; }
        public string CommonNode { get; set; }
        public string SaveFolder { get; set; }
        public string NamingFormat { get; set; }
        public string DateFormat { get; set; }
        public string Extension { get; set; }
        public int MinSizeKB { get; set; }
        public int MaxSizeKB { get; set; }
        public ESaveDelimitter SaveDemilitter { get; set; }
        public string PreviousOpenFile { get; set; }
        public string PreviousSaveFile { get; set; }
        /// <summary>
        /// Defaults: manual saving, CommonNode "Ping", the user data folder, NamingFormat
        /// "%NODE%-", DateFormat "yyyyMMdd-HHmm", extension ".log", CSV output and no previous
        /// files. MaxSizeKB is 4096 * 2 = 8192, twice the minimum.
        /// </summary>
        public SecPreserve()
        {
            SaveBehavior = ESaveBehavior.MANUALLY;
            CommonNode = "Ping";
            SaveFolder = SentinelGuardLogic.UserDataPath;
            NamingFormat = "%NODE%-";
            DateFormat = "yyyyMMdd-HHmm";
            Extension = ".log";
            MinSizeKB = 4096;
            MaxSizeKB = 4096 * 2;
            SaveDemilitter = ESaveDelimitter.CSV;
            PreviousOpenFile = "";
            PreviousSaveFile = "";
        }
        /// <summary>
        /// src must not be null.
        /// </summary>
        public SecPreserve(SecPreserve src)
        {
            SaveBehavior = src.SaveBehavior;
            CommonNode = src.CommonNode;
            SaveFolder = src.SaveFolder;
            NamingFormat = src.NamingFormat;
            DateFormat = src.DateFormat;
            Extension = src.Extension;
            MinSizeKB = src.MinSizeKB;
            MaxSizeKB = src.MaxSizeKB;
            SaveDemilitter = src.SaveDemilitter;
            PreviousOpenFile = src.PreviousOpenFile;
            PreviousSaveFile = src.PreviousSaveFile;
        }
    }
    [Serializable]
    public class SecSmtp
    {
        public string SmtpServer { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        /// <summary>
        /// Holds the password only as ciphertext; the internal Password property converts it to and
        /// from clear text.
        /// </summary>
        public string EncryptedPassword { get; set; }
        public bool EnableSsl { get; set; }
        public ESmtpAuthenticationType AuthenticationType { get; set; }

        public string FromAddress { get; set; }
        public string FromName { get; set; }

        public string Subject { get; set; }

        public int Timeout { get; set; }

        public string OkTemplate { get; set; }

        public string NgTemplate { get; set; }

        public string TestMail { get; set; }

        //暗号化して保存・Open後EncryptedPasswordから復号
        internal string Password
        {
            // There is no backing field. Each read runs DecryptString on the current
            // EncryptedPassword with a fixed key, so the clear text is never kept in the object.
            get { return GetPassword(); }
            set { SetPassword(value); }
        }
        /// <summary>
        /// Defaults: port 587 with SSL on and Basic authentication, subject "Sentinel Guard Notify"
        /// and Timeout 10. Username, password, sender, templates and test mail start as null.
        /// </summary>
        public SecSmtp()
        {
            SmtpServer = "smtp.example.com";
            Port = 587;
            Username = null;
            EncryptedPassword = null;
            EnableSsl = true;
            AuthenticationType = ESmtpAuthenticationType.Basic;
            FromAddress = null;
            FromName = null;
            Subject = "Sentinel Guard Notify";
            OkTemplate = null;
            NgTemplate = null;
            Timeout = 10;
            TestMail = null;
        }
        public SecSmtp(SecSmtp src)
        {
            SmtpServer = src.SmtpServer;
            Port = src.Port;
            Username = src.Username;
            EncryptedPassword = src.EncryptedPassword;
            EnableSsl = src.EnableSsl;
            AuthenticationType = src.AuthenticationType;
            FromAddress = src.FromAddress;
            FromName = src.FromName;
            Subject = src.Subject;
            OkTemplate = src.OkTemplate;
            NgTemplate = src.NgTemplate;
            Timeout = src.Timeout;
            TestMail = src.TestMail;
        }
        private string GetPassword()
        {
            return Encrypter.DecryptString(EncryptedPassword, "ENCRYPTION_KEY_PLACEHOLDER");
        }
        /// <summary>
        /// Encrypts with the same key string that GetPassword decrypts with. Changing one key
        /// without the other leaves passwords already stored as EncryptedPassword unreadable.
        /// </summary>
        private void SetPassword(string value)
        {
            EncryptedPassword = Encrypter.EncryptString(value, "ENCRYPTION_KEY_PLACEHOLDER");
        }

    }
    /// <summary>
    /// A monitored host. IpAddress is kept as text, and SecTargets.findTarget looks nodes up by
    /// comparing that text.
    /// </summary>
    [Serializable]
    public class TargetNode
    {
        public string Domain { get; set; }
        public string IpAddress { get; set; }
        public string FileNode { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// Every field starts as an empty string, not null.
        /// </summary>
        public TargetNode()
        {
            Domain = string.Empty;
            IpAddress = string.Empty;
            FileNode = string.Empty;
            Note = string.Empty;
        }
        public TargetNode(string domain, string ip, string fileNode, string note)
        {
            Domain = domain;
            IpAddress = ip;
            FileNode = fileNode;
            Note = note;
        }
        public TargetNode(TargetNode src)
        {
            Domain = src.Domain;
            IpAddress = src.IpAddress;
            FileNode = src.FileNode;
            Note = src.Note;
        }
    }
    [Serializable]
    public class SecTargets
    {
        public List<TargetNode> TargetNodes { get; set; }
        public SecTargets()
        {
            TargetNodes = new List<TargetNode>();
        }
        /// <summary>
        /// Builds a new list that holds the same TargetNode objects. Adding or removing nodes
        /// leaves src untouched, but editing a node changes it in both. src must not be null.
        /// </summary>
        public SecTargets(SecTargets src)
        {
            TargetNodes = new List<TargetNode>(src.TargetNodes);
        }

        /// <summary>
        /// Linear scan using exact, case-sensitive string equality on IpAddress, returning the
        /// first match. With duplicate addresses, later nodes are never returned. It returns null
        /// when nothing matches or the list is empty, and a null argument matches a node whose
        /// IpAddress is null.
        /// </summary>
        public TargetNode findTarget(string ip_address)
        {
            foreach(TargetNode target in TargetNodes)
            {
                if(target.IpAddress == ip_address) return target;
            }
            return null;
        }

    }

}
