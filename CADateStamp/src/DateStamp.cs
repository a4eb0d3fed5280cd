/*
 * Writes two registry dates: a stamp thirty days ahead, set only once while the WMSM key under the
 * current-config hive is missing, and the current time as SMInstallDate when Software\syvivik
 * already exists.
 */
using System;
using Microsoft.Win32;

namespace CADateStamp
{
    class DateStamp
    {        
        [STAThread]
        static void Main(string[] args)
        {            
            RegistryKey rk = Registry.CurrentConfig;
            RegistryKey sk1 = rk.OpenSubKey("WMSM");

            if (sk1 == null)
            {
                rk.CreateSubKey("WMSM");
                // Reopened with write access so SetValue can write to it.
                rk = rk.OpenSubKey("WMSM", true);
                rk.SetValue("stamp", DateTime.Now.AddDays(30));
            }
            rk.Close();

            RegistryKey lm = Registry.LocalMachine.OpenSubKey("Software\\syvivik", true);
            // When this key is missing, nothing is created and no install date is written.
            if (lm != null)
            {
                lm.SetValue("SMInstallDate", DateTime.Now);
                lm.Close();
            }
        }
    }
}
