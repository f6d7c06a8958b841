/*
 * Carries bar rectangles from BuildMarkers to Draw, sorted into color groups: single rectangles
 * for the first and last markers and lists for high, low, negative and plain series bars.
 */
using System.Collections.Generic;
using System.Drawing;

internal class MarkerLayout
{

    private Rectangle firstMarker;
    private List<Rectangle> highMarkers;
    private Rectangle lastMarker;
    private List<Rectangle> lowMarkers;
    private List<Rectangle> negativeMarkers;
    private List<Rectangle> seriesMarkers;

    public MarkerLayout()
    {
        // Rectangle.Empty stands for no first or last marker, and Draw checks IsEmpty before
        // filling; the lists start empty so that BuildMarkers can add to them without null checks.
        this.FirstMarker = System.Drawing.Rectangle.Empty;
        this.HighMarkers = new List<System.Drawing.Rectangle>();
        this.LastMarker = System.Drawing.Rectangle.Empty;
        this.LowMarkers = new List<System.Drawing.Rectangle>();
        this.NegativeMarkers = new List<System.Drawing.Rectangle>();
        this.SeriesMarkers = new List<System.Drawing.Rectangle>();
    }

    public Rectangle FirstMarker
    {
        get { return this.firstMarker; }
        set { this.firstMarker = value; }
    }

    public List<Rectangle> HighMarkers
    {
        get { return this.highMarkers; }
        set { this.highMarkers = value; }
    }

    public Rectangle LastMarker
    {
        get { return this.lastMarker; }
        set { this.lastMarker = value; }
    }

    public List<Rectangle> LowMarkers
    {
        get { return this.lowMarkers; }
        set { this.lowMarkers = value; }
    }

    public List<Rectangle> NegativeMarkers
    {
        get { return this.negativeMarkers; }
        set { this.negativeMarkers = value; }
    }

    public List<Rectangle> SeriesMarkers
    {
        get { return this.seriesMarkers; }
        set { this.seriesMarkers = value; }
    }
}
