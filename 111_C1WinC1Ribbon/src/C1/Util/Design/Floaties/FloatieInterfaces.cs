/*
 * Declares three internal interfaces. A host exposes its control, parent form, designer event
 * service, design-mode checks, mouse location, scale factor, refresh and detach. A hit area
 * supplies a clip region and hit rectangles. An owner yields its control and component.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Licensing;
using C1.Util.Win;
using C1.Win.C1Ribbon;
using C1.Util.Design.Floaties;

namespace C1.Util.Design.Floaties
{
    /// <summary>
    /// Because these interfaces are internal, only this assembly and the friend assembly named by
    /// InternalsVisibleTo can implement or call them.
    /// </summary>
    internal interface IFloatieHost
    {
        // Properties
        Control Control { get; }

        bool IsDesignMode();
        Form ParentForm();
        IDesignerEventService DesignerEventService();
        bool IsDesigning();
        Point MouseLocation();
        double ScaleFactor();
        void Refresh();
        void Detach();
    }

    internal interface IFloatieHitArea
    {
        Region ClipRegion();
        Rectangle[] HitRectangles();
    }

    internal interface IFloatieOwner
    {
        Control OwnerControl();

        IComponent OwnerComponent();
    }
}
