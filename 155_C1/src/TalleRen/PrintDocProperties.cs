// In no part: the report's print document handing its settings to the report, written from its caller (155's
// report Layout.UpdateFromPrintDoc): the print document's name, margins, orientation and paper are copied into the
// report's layout, as PrintDoc.IsOutdated does before a preview.
using System;
using System.Drawing.Printing;

namespace C1.TalleRen
{
    internal static class PrintDocProperties
    {
        /// <summary>Copies the print document's settings into the report's layout; false where the printer
        /// settings cannot be read (no valid printer).</summary>
        internal static bool CopyPropertiesToBeldaTor(this PrintDoc printDoc)
        {
            try
            {
                printDoc.IsOutdated();
                return true;
            }
            catch (InvalidPrinterException)
            {
                return false;
            }
        }
    }
}
