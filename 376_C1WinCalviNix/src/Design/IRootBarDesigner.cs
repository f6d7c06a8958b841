/*
 * A root bar's designer, which adds bar mouse-down and mouse-leave handling and a check for
 * whether the mouse is over a link.
 */
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
    internal interface IRootBarDesigner : IBarDesigner, IInheritanceInfo
    {
        void OnBarMouseDown(MouseEventArgs e);
        void OnBarMouseLeave();
        bool IsOverLink(CalviNixLink cl);
    }
}
