using System.ComponentModel;
using C1.Win.Interop;
using System.ComponentModel.Design;

namespace C1.FlexMap
{
    /// <summary>
    /// Represent an item of the <see cref="MapLegend"/> which is displayed on the map.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MapLegendItem
    {
        private MapLegendItemKind _kind;
        /// <summary>
        /// The label is stored as given; it may be null.
        /// </summary>
        private string _text;
        /// <summary>
        /// Every item starts with a default marker, so Marker is non-null unless a caller assigns
        /// null.
        /// </summary>
        private MapMarker _marker = new MapMarker();
        /// <summary>
        /// No default; null until assigned.
        /// </summary>
        private IMapStyle _style;

        /// <summary>
        /// Gets or sets the type of the legend item: simple text without any additional elements 
        /// or a regular item which includes text and marker or style.
        /// </summary>
        /// <value>
        /// The type of the legend item.
        /// </value>
        public MapLegendItemKind Kind
        {
            get
            {
                return _kind;
            }
            set
            {
                _kind = value;
            }
        }

        /// <summary>
        /// Gets or sets the label of the legend item.
        /// </summary>
        /// <value>
        /// The label of the legend item.
        /// </value>
        public string Label
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="MapMarker"/> that is used to instruct how to draw a marker of the legend.
        /// Default value is a new instance of the class <see cref="MapMarker"/>
        /// </summary>
        /// <value>
        /// The <see cref="MapMarker"/> instance.
        /// </value>
        public MapMarker Marker
        {
            get
            {
                return _marker;
            }
            set
            {
                _marker = value;
            }
        }

        /// <summary>
        /// Gets or sets the object of <see cref="IMapStyle"/> type that specifies the attributes of the marker.
        /// </summary>
        /// <value>
        /// The object of <see cref="IMapStyle"/> type.
        /// </value>
        public IMapStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
            }
        }
    }
}
