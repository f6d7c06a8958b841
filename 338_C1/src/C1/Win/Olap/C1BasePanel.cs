// Written from its callers: C1OlapPanel and C1OlapPage derive from it, build their child controls in
// InitializeComponent (AutoScaleMode, resources) and override Dispose and ProcessCmdKey; a user control.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.Olap
{
    /// <summary>
    /// The base of the Olap panels: a user control that holds their child controls.
    /// </summary>
    [ToolboxItem(false)]
    public class C1BasePanel : UserControl
    {
    }

    /// <summary>
    /// Handles the <see cref="C1ListBox.ItemCheck"/> event of the field list boxes.
    /// </summary>
    internal delegate void C1ItemCheckEventHandler(object sender, C1ItemCheckEventArgs e);
}
