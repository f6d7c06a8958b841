// Written for 148_C1: the small enumerations, interfaces and the delegate that the Windows Forms map's
// files use and that stood in no part, each from its callers.
using System.Collections.Generic;
using System.Xml.Linq;

namespace C1.Win.Map
{
    /// <summary>
    /// The kind of a vector item (VectorItem.Type): a placemark, a polyline or a polygon.
    /// </summary>
    public enum VectorType
    {
        /// <summary>A point with a marker and a label.</summary>
        Placemark,
        /// <summary>A line through points.</summary>
        Polyline,
        /// <summary>A closed, filled shape.</summary>
        Polygon,
    }

    /// <summary>
    /// What a hit test found (HitTestInfo.Type): a vector item of a layer or one of the map's visual items
    /// (the pan and zoom tools, the distance scale, a legend).
    /// </summary>
    public enum HitTestType
    {
        /// <summary>A vector item of a layer.</summary>
        VectorItem,
        /// <summary>One of the map's visual items.</summary>
        MapItem,
    }

    /// <summary>
    /// How a style fills its background between BackColor and BackColor2 (Style.GradientStyle; the
    /// renderer's brushes, RenderingUtils).
    /// </summary>
    public enum GradientStyle
    {
        /// <summary>No gradient: BackColor alone.</summary>
        None,
        /// <summary>Left to right.</summary>
        Horizontal,
        /// <summary>From the edges to the vertical centre line and back.</summary>
        HorizontalCenter,
        /// <summary>Top to bottom.</summary>
        Vertical,
        /// <summary>From the edges to the horizontal centre line and back.</summary>
        VerticalCenter,
        /// <summary>Top left to bottom right.</summary>
        Diagonal,
        /// <summary>Diagonal, to the centre and back.</summary>
        DiagonalCenter,
        /// <summary>Top right to bottom left.</summary>
        DiagonalBack,
        /// <summary>Back diagonal, to the centre and back.</summary>
        DiagonalBackCenter,
        /// <summary>From the centre outwards in an ellipse.</summary>
        Radial,
        /// <summary>From the centre outwards in the shape of the area.</summary>
        FromCenter,
    }

    /// <summary>
    /// The imagery set a Bing Maps tile source asks for (VirtualEarthSource.MapStyle); its name goes into
    /// the imagery metadata request.
    /// </summary>
    public enum MapStyle
    {
        /// <summary>Roads.</summary>
        Road,
        /// <summary>Aerial photographs.</summary>
        Aerial,
        /// <summary>Aerial photographs with labels.</summary>
        AerialWithLabels,
    }

    /// <summary>
    /// The source of a virtual layer's items: asked for the items of one region at a range of zoom levels
    /// (ViewportRenderer asks it for each region that comes into view).
    /// </summary>
    public interface IMapVirtualSource
    {
        /// <summary>The items between the geographic corners lowerLeft and upperRight, for the zoom
        /// levels from minZoom to maxZoom; null when there are none.</summary>
        IEnumerable<VectorItem> Request(double minZoom, double maxZoom, C1.Win.Interop.Point lowerLeft, C1.Win.Interop.Point upperRight);
    }

    /// <summary>
    /// A collection that can be told that a batch of edits runs (the collection editor sets OnEditing
    /// around its dialog), so that it holds back its change notifications.
    /// </summary>
    public interface IEditingNotify
    {
        /// <summary>Whether a batch of edits runs.</summary>
        bool OnEditing { get; set; }
    }

    /// <summary>
    /// An object that draws a custom shape when its shape is Custom (the marker, the legend item).
    /// </summary>
    public interface ICustomShapeHolder
    {
        /// <summary>The custom shape.</summary>
        CustomShape CustomShape { get; set; }
    }

    /// <summary>
    /// Called by KmlWriter for each vector item it writes, with the KML element made for it; returns
    /// the element to write.
    /// </summary>
    public delegate XElement SaveElementCallback(VectorItem vector, XElement element);
}
