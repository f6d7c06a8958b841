// C1.FenleVel.Forms.BaseForm, in no part: the base of the engine's dialogs (519's WarningForm and TagsInputFormBase,
// 155's PdfViewerPreferencesForm and the RDL report's ReportParametersForm), written from them: a modal dialog
// in the system's dialog font, centred on its owner, off the task bar, not sizable, with no minimize or maximize
// box (a derived form's InitializeComponent may set these otherwise).
using System.Drawing;
using System.Windows.Forms;

namespace C1.FenleVel.Forms
{
    /// <summary>The base of the engine's dialog forms.</summary>
    public class BaseForm : Form
    {
        public BaseForm()
        {
            Font = SystemFonts.MessageBoxFont ?? Control.DefaultFont;
            AutoScaleMode = AutoScaleMode.Font;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
        }
    }
}
