/*
 * Derives from FenleVelPane so the ribbon preview can reach its protected members: it forwards
 * initialization through ISupportInitialize, exposes the export-options serialization check, and
 * raises property-changed notifications by name, while SetRibbonPreview stores the owning preview.
 */
using C1.Win.FenleVel;
using C1.Win.C1RibbonPreview.Localization;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.C1RibbonPreview
{
    /// <summary>
    /// Subclass that lets the ribbon preview call protected members of FenleVelPane.
    /// </summary>
    internal class PreviewPaneProxy : FenleVelPane
    {
        private C1RibbonPreview _rpc;


        internal void SetRibbonPreview(C1RibbonPreview rpc)
        {
            _rpc = rpc;
        }

        internal void BeginInit()
        {
            // The interface cast reaches BeginInit and EndInit even when the base implements them
            // explicitly.
            ISupportInitialize si = this as ISupportInitialize;
            si.BeginInit();
        }

        internal void EndInit()
        {
            ISupportInitialize si = this as ISupportInitialize;
            si.EndInit();
        }

        internal bool IntShouldSerializeExportOptions()
        {
            return ShouldSerializeExportOptions();
        }

        internal void FirePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
