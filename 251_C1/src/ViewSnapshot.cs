/*
 * Stores the zoom and geographic centre a vector layer was last fully drawn at.
 */
using C1.Win.Interop;

internal class ViewSnapshot
{
    public ViewSnapshot(double zoom, Point center)
    {
        this.Zoom = zoom;
        this.Center = center;
    }

    public double Zoom
    {
        get;
        private set;
    }

    public Point Center
    {
        get;
        private set;
    }
}
