// Stand-in for the client of the maker's licence server, which is not in this repository. It never
// reaches a server and always refuses: Check gives no licence, so every licensed feature stays locked.
using System;
using System.Threading;
using Seal.Slogger;

namespace Sealed
{
    public static class Sealed
    {
        public delegate void SealedEventHandler(object sender, SealedEventArgs e);
    }

    public enum ELicenseType
    {
        Unknown,
        Demo,
        DemoRun,
        Dedicated
    }

    public class LicenseInfo
    {
        public bool Enabled { get; set; }
        public ELicenseType Type { get; set; }
        public ELicenseType RunType { get; set; }
        public string Condition { get; set; }
    }

    public class SealedEventArgs : EventArgs
    {
        public string Condition { get; set; }
    }

    public class LicenseChecker
    {
        private readonly SscLogger Logger;
        private int InitializedRaised;

        public string ORDER_URL { get; set; }

        public event Sealed.SealedEventHandler Initialized;
        public event Sealed.SealedEventHandler ConditionChanged;
        public event Sealed.SealedEventHandler InformationChanged;
        public event Sealed.SealedEventHandler UpdateFinished;

        public LicenseChecker(string company, string oemKey, string fileNode, string productKey, Version version, SscLogger logger)
        {
            Logger = logger;
        }

        /// <summary>
        /// Always refuses. The first call also reports that the checker is initialized.
        /// </summary>
        public bool Check(ref LicenseInfo info)
        {
            info.Enabled = false;
            info.Type = ELicenseType.Unknown;
            info.RunType = ELicenseType.Unknown;
            info.Condition = "No licence";
            if (Interlocked.Exchange(ref InitializedRaised, 1) == 0)
            {
                Initialized?.Invoke(this, new SealedEventArgs { Condition = info.Condition });
            }
            return false;
        }

        public void postInformation(string message)
        {
            Logger?.put(message, ELogLevel.Warning);
        }
    }
}
