/*
 * Starts the Windows Forms application. It refuses to run when another process shares its name,
 * then sets visual styles and text rendering. It registers a SentinelGuardProduct built from the
 * executing assembly with AppLogic, then runs FormMain around a SentinelGuardLogic given that same
 * assembly, company and product name.
 */
using SsAppLogic;
using System;
using System.Diagnostics;
using System.Reflection;

using System.Windows.Forms;

namespace SentinelGuard
{
    static class Program
    {
        private const string APP_COMPANY = "Solnora OEM Software";
        private const string APP_PRODUCTNAME = "SentinelGuard";
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {

            // 多重起動の確認
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                // The count includes the current process, so a length above one means another
                // process with the same name is already running.
                MessageBox.Show("Duplicate this program cannot be launched.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var assembly =  Assembly.GetExecutingAssembly();
            AppLogic.SetProduct(new SentinelGuardProduct(assembly));
            Application.Run(new FormMain(new SentinelGuardLogic(assembly, APP_COMPANY, APP_PRODUCTNAME)));
        }
    }
}
