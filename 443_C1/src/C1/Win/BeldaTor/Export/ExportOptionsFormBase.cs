// Written from the callers (443's filters copy their settings to and from their options dialogs through
// CopyPropertiesToOptionsForm/CopyPropertiesFromOptionsForm; ExportFilter.ShowOptionsDialog shows one): the base of
// the export options dialogs, a Windows Forms dialog with OK and Cancel.
using System.Windows.Forms;

namespace C1.Win.BeldaTor.Export
{
    public class ExportOptionsFormBase : Form
    {
        public ExportOptionsFormBase()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            ok.Location = new System.Drawing.Point(ClientSize.Width - 170, ClientSize.Height - 35);
            cancel.Location = new System.Drawing.Point(ClientSize.Width - 85, ClientSize.Height - 35);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
