/*
 * Concrete device that adds nothing to the base class's direction-based rotation matrix and
 * rectangle mapping.
 */
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using C1.BarCode;

internal sealed class RotatedDrawingDevice : DrawingDeviceBase
{
    #region Constructors
    public RotatedDrawingDevice( BarCodeDirection direction, C1.Win.Interop.Rect bounds) 
        : base( direction, bounds ) {}
    #endregion
}
