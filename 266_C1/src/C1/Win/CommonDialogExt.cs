#nullable enable

using System.Windows.Forms;
using System.Threading;
using C1.Util.Win;

namespace C1.Win
{
    /// <summary>
    /// Extensions of the <see cref="CommonDialog"/> class.
    /// </summary>
    public static class CommonDialogExt
    {
        /// <summary>
        /// Shows a localized Dialog.
        /// </summary>
        /// <param name="dialog">The CommonDialog to show with local LCID.</param>
        /// <returns>One of the System.Windows.Forms.DialogResult values.</returns>
        public static DialogResult ShowLocalizedDialog(this CommonDialog dialog)
        {
            // The thread's UI language is process-wide Win32 state, separate from the .NET
            // CurrentUICulture, and the system dialog follows only the Win32 value.
            var oldLang = Win32.GetThreadUILanguage();
            // The LCID is truncated to 16 bits to fit the LANGID expected by the Win32 call.
            var newLang = (short)Thread.CurrentThread.CurrentUICulture.LCID;
            if (newLang == oldLang)
            {
                return dialog.ShowDialog();
            }
            Win32.SetThreadUILanguage(newLang);
            var res = dialog.ShowDialog();
            // revert language:
            Win32.SetThreadUILanguage(oldLang);
            return res;
        }
    }
}
