/*
 * Adds license checking to AppLogic after base construction has finished. afterInitializedLogic
 * creates a LicenseChecker from the company, product keys, FileNode, version and logger,
 * subscribes to its events and runs one check. The checker's Initialized, ConditionChanged and
 * InformationChanged events are passed on through this class's own events. CheckLicense turns a
 * raw check into a LicenseInfo with a run type.
 */
using Sealed;
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace SsAppLogic
{
    public abstract class LicensedAppLogic : AppLogic
    {
        /// <summary>
        /// Set by the checker's Initialized event and read by the polling task; it is volatile so
        /// that the other thread sees the change.
        /// </summary>
        private volatile bool licenseInitialisedFlag = false;

        public LicenseChecker LicenseInspector { get; private set; }

        public event Sealed.Sealed.SealedEventHandler OnLicenseInitialized;
        public event Sealed.Sealed.SealedEventHandler OnLicenseChanged;
        public event Sealed.Sealed.SealedEventHandler OnInformationChanged;


        public LicensedAppLogic(Assembly assembly,
                                string company,
                                string product)
            : base(assembly,company,product)
        {
            if (ProductInformation==null)
            {
                throw new Exception("No product information defined!");
            }
        }

        protected override void afterInitializedLogic()
        {
            base.afterInitializedLogic();
        
            // Errors here are logged and not rethrown, so construction still finishes and
            // LicenseInspector may stay null; CheckLicense then returns a default LicenseInfo.
            try
            {
                LicenseInspector = new LicenseChecker(Company, ProductInformation.OemKey, FileNode, ProductInformation.ProductKey, CurrentVersion, Logger);
                LicenseInspector.Initialized +=  LicenseInspectorInitialized;
                LicenseInspector.ConditionChanged += onLicenseConditionChanged;
                LicenseInspector.InformationChanged += onLicenseInformationChanged;
                LicenseInspector.UpdateFinished += onLicenseUpdateFinished;


                LocalLog?.WriteLine("LicensedAppLogic : initialized");

                LicenseInfo info = new LicenseInfo();
                LicenseInspector.Check(ref info);

                // Polls on a pool thread, so the constructor returns without waiting for the
                // checker to finish initialising.
                Task.Run(() => { return waitInitializeLicense(); });
            }
            catch (Exception ex)
            {
                LocalLog?.WriteLine("LicensedAppLogic ex:" + ex.Message);
                ErrorLog(ex.Message);
            }
            DebugLog("finished to initialize license check system");
        }

        private bool waitInitializeLicense()
        {
            while (!licenseInitialisedFlag)
            {
                // Checks every 200 ms until LicenseInspectorInitialized sets the flag.
                Thread.Sleep(200);
            }
            return true;
        }

        public LicenseInfo CheckLicense()
        {
            LicenseInfo info = new LicenseInfo();
            if (LicenseInspector != null)
            {
                // A failed check marks the license disabled with unknown types. A disabled license
                // always gets an unknown run type, and an enabled demo license runs as DemoRun. In
                // any other case RunType stays as Check set it.
                if (!LicenseInspector.Check(ref info))
                {
                    info.Enabled = false;
                    info.Type = ELicenseType.Unknown;
                    info.RunType = ELicenseType.Unknown;
                }
                if (!info.Enabled)
                {
                    info.RunType = ELicenseType.Unknown;
                }
                else
                {
                    if (info.Type == ELicenseType.Demo)
                    {
                        info.RunType = ELicenseType.DemoRun;
                    }
                }
            }
            return info;
        }

        private void LicenseInspectorInitialized(object sender, SealedEventArgs e)
        {
            licenseInitialisedFlag = true;
            OnLicenseInitialized?.Invoke(sender, e);
        }

        private void onLicenseUpdateFinished(object sender, SealedEventArgs e)
        {
            LicenseInspector.postInformation(tr("License informations was updated automatically."));
        }

        private void onLicenseConditionChanged(object sender, SealedEventArgs e)
        {
            // The condition is recomputed by a fresh CheckLicense before the event is forwarded,
            // so listeners receive the result of that check.
            LicenseInfo info = CheckLicense();
            e.Condition = info.Condition;

            OnLicenseChanged?.Invoke(sender, e);
        }

        private void onLicenseInformationChanged(object sender, SealedEventArgs e)
        {
            OnInformationChanged?.Invoke(sender, e);
        }
    }
}
