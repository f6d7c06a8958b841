// Written for 106_C1WinFenleVel: the preview's design package (GlyphManager and the designers) is built into
// C1.Win.TalleRen.4.Design (418_C1), which this assembly does not reference. The glyph manager there posts
// C1WM_COMPONENTCHANGED (0x500) to the control it designs, and the pane's and the preview control's DefWndProc hand it
// back here; the designers' base (FenleVelDesignerBase) takes it through this contract to
// GlyphManager.Handle_C1WM_COMPONENTCHANGED, as the window procedures called it when both stood in one assembly.
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.FenleVel.Design
{
    /// <summary>
    /// A designer of the preview's controls that takes the message its glyph manager posted to the control.
    /// </summary>
    internal interface IC1WmComponentChangedDesigner
    {
        void Handle_C1WM_COMPONENTCHANGED(object srvIDesignerHost, IComponent component);
    }

    internal static class DesignMessages
    {
        /// <summary>
        /// Does nothing when the host is not an IDesignerHost or the component's designer takes no such message.
        /// </summary>
        public static void Handle_C1WM_COMPONENTCHANGED(object srvIDesignerHost, IComponent component)
        {
            IDesignerHost host = srvIDesignerHost as IDesignerHost;
            IC1WmComponentChangedDesigner designer = host == null ? null : host.GetDesigner(component) as IC1WmComponentChangedDesigner;
            if (designer != null)
                designer.Handle_C1WM_COMPONENTCHANGED(srvIDesignerHost, component);
        }
    }
}
