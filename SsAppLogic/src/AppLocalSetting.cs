/*
 * Holds the per-user options that AppLogic saves as its local settings file: the log level, which
 * is Warning unless changed, the locale and a settings version number.
 */
using System;

namespace SsAppLogic
{
    [Serializable]
    public class AppLocalSetting
    {
        public SecOption Option { get; set; }

        public AppLocalSetting()
        {
            this.Option = new SecOption();
        }
        public AppLocalSetting(AppLocalSetting src)
        {
            // The copy shares the SecOption instance of src and does not copy it, so a change made
            // through either object is seen by both.
            this.Option = src.Option;
        }


        [Serializable]
        public class SecOption
        {
            public Seal.Slogger.ELogLevel LogLevel { get; set; } = Seal.Slogger.ELogLevel.Warning;
            public Seal.STranslator.ELocale Locale { get; set; }
            public int SettingsVersion { get; set; }

            public SecOption()
            {
            }
            public SecOption(SecOption src)
            {
                this.Locale = src.Locale;
                this.LogLevel = src.LogLevel;
                this.SettingsVersion = src.SettingsVersion;
            }
        }
    }
}
