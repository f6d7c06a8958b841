using System.Drawing;
using System.Windows.Forms.Design;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Represents the IDesigner object which enscapsulates the design-time behavior of a Control for the TabControl.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class DragTabControlDesigner : ControlDesigner
    {
        /// <inherited />
        protected override bool GetHitTest(Point point)
        {
            // The point arrives in screen coordinates and is converted to client coordinates
            // before hit-testing. Any hit on a tab returns true, which hands the mouse to the
            // control at design time.
            DragTabControl dragTabControl = (Control as DragTabControl);
            if (dragTabControl != null) {
                point = dragTabControl.PointToClient(point);
                if (dragTabControl.HitTest(point.X, point.Y) != null) {
                    return true;
                }
            }
            return base.GetHitTest(point);
        }
    }
}
