using System;
using System.Diagnostics;
using System.IO;

namespace GrapeCity.Common
{
    /// <summary>
    /// The licence provider's member that the WPF licence dialog (404_C1's WpfLicenseDialog) calls: it starts the
    /// licence activation tool where one is installed. Joined from the Windows Forms licensing's copy
    /// (319_C1Win's Providers.cs), whose provider class also needs the Windows Forms licence dialog; only this
    /// member has a caller here.
    /// </summary>
    internal class GcNetFxLicenseProvider<T> where T : Product, new()
    {
        internal static void RunActivateTool()
        {
            // Does nothing when the tool is not installed in the common application data folder.
            string toolFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GrapeCity", "gclm", "gclm.exe");
            if (File.Exists(toolFile))
            {
                Process.Start(new ProcessStartInfo() { FileName = toolFile, UseShellExecute = true });
            }
        }
    }
}
