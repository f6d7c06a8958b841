/*
 * Wraps another drawing device so that text measurement reaches it while every drawing call is
 * discarded; the fill, string, polygon, ellipse and rectangle methods have empty bodies.
 */
using System.Drawing;
using System.Drawing.Imaging;
using C1.BarCode;

internal class DelegatingDrawingDevice : IDrawingDevice
{
    #region Fields

    private readonly IDrawingDevice _device;

    #endregion Fields	

    #region Constructors

    public DelegatingDrawingDevice(IDrawingDevice device)
    {
        // Rejecting null here lets MeasureString forward without a check.
        if( device == null )
            throw new System.ArgumentNullException( "device" );

        _device = device;
    }
    #endregion Constructors

    #region IDrawingDevice members
    /// <summary>
    /// Sizes come straight from the wrapped device, unscaled.
    /// </summary>
    public C1.Win.Interop.Size MeasureString(string s)
    {
        return _device.MeasureString(s);
    }
    public void FillRectangle(C1.Win.Interop.Rect rc)
    {	
    }
    public void DrawString(string s, C1.Win.Interop.Point point)
    {
    }
    public void FillPolygon(C1.Win.Interop.Point[] points)
    {
    }
    public void DrawEllipse(C1.Win.Interop.Point center, double xRadius, double yRadius, double width)
    {
    }
    public void DrawRectangle(C1.Win.Interop.Rect bounds, int width, Color pen)
    {
    }
    #endregion IDrawingDevice members
}
