/*
 * Stores settings of type T in a file and raises OnAfterWrite after each Write, passing null on
 * success or "Failed" on failure; WriteNoInvoke saves without raising the event.
 */
using SsSettings;

namespace SsAppLogic
{
    public class AppLocalSettings<T> : SsSettings.SsSettings<T> where T : new()
    {

        public event SettingEventHandler OnAfterWrite;


        public AppLocalSettings(string filename)
            : base(filename)
        {
        }

        public override bool Write()
        {
            bool result = base.Write();

            OnAfterWrite?.Invoke(this,new SsSettings.SettingEventArgs(result?null:"Failed"));

            return result;
        }

        public bool WriteNoInvoke()
        {
            return base.Write();
        }
    }
}
