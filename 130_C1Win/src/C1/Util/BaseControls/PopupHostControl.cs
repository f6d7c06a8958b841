/*
 * Hosts popup content in a control whose window styles are replaced when its window is created,
 * except in design mode.
 */
using System.Windows.Forms;

namespace C1.Util.BaseControls
{
    internal class PopupHostControl : Control
    {
        internal PopupHostControl() : base()
        {
        }

        protected override CreateParams CreateParams
        {
            // popup window with border, topmost tool window
            get
            {
                CreateParams cp;
                cp = base.CreateParams;
                if( !base.DesignMode)
                {
                    // Assignment overwrites the base style bits instead of combining with them;
                    // unchecked is required because the literal exceeds int's range.
                    cp.Style = unchecked((int)0x80800000);
                    cp.ExStyle = 0x00000088;
                }
                return cp;
            }
        }
    }
}
