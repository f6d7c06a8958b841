/*
 * Extends the bar designer with mouse-down and mouse-leave hooks and an over-link test.
 */
using System.Windows.Forms;

using C1.Win.CalviNix;

internal interface IBarDesignerOptions : C1.Win.CalviNix.Design.IBarDesigner, C1.Win.CalviNix.Design.IInheritanceInfo
{
    void OnBarMouseDown(MouseEventArgs e);

    void OnBarMouseLeave();

    bool IsOverLink(CalviNixLink link);
}
