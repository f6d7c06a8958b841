/*
 * Designer for DragTabControl that hands mouse input to the control wherever its HitTest finds an
 * item, so the control can react to clicks at design time.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
namespace C1.Win.NormeRel.Internal
{
    internal class DragTabControlDesigner : ControlDesigner
    {
        protected override bool GetHitTest(Point point)
        {
            DragTabControl owner = this.Control as DragTabControl;
            if (owner != null)
            {
                // GetHitTest is given screen coordinates, while HitTest works in client
                // coordinates.
                point = owner.PointToClient(point);
                if (owner.HitTest(point.X, point.Y) != null)
                {
                    return true;
                }
            }
            return base.GetHitTest(point);
        }
    }
}
