using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.Interop;
using System.ComponentModel.Design;

namespace C1.FlexMap
{
    /// <summary>
    /// Enables to display a legend for the <see cref="MapView"/> control.
    /// The legend can be enabled by setting <see cref="MapLayer.Legend"/> layer property to the <see cref="MapLegend"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MapLegend
    {
        private bool _visible = true;
        private bool _isCollapsed;
        /// <summary>
        /// Default spacing of 25 is used until the internal setter changes it.
        /// </summary>
        private int _spacing = 25;
        /// <summary>
        /// Fixed list instance: Items has no setter, so callers change its contents rather than
        /// replace it.
        /// </summary>
        private readonly IList<MapLegendItem> _items = new List<MapLegendItem>();
        private MapLegendLayout _layout;
        private LegendRenderer _renderer;

        /// <summary>
        /// Gets or sets a value that determines whether legend is visible.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        internal bool IsCollapsed
        {
            get { return _isCollapsed; }
            set { _isCollapsed = value; }
        }

        internal int Spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        /// <summary>
        /// Gets or sets the layout of the legend.
        /// </summary>
        /// <value>
        /// The layout of the legend.
        /// The value of this property controls the position of legend elements when 
        /// titles and markers are enabled.
        /// </value>
        public MapLegendLayout Layout
        {
            get { return _layout; }
            set { _layout = value; }
        }

        /// <summary>
        /// Gets the collection of legend items.
        /// </summary>
        /// <value>
        /// The collection of legend items.
        /// </value>
        public IList<MapLegendItem> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Measures an area needed to display legend with a given constraints.
        /// </summary>
        /// <param name="device">The <see cref="IMapDevice"/> to use to measure legend.</param>
        /// <param name="constraints">The constraints, area available for legend use..</param>
        public Size Measure(IMapDevice device, Size constraints)
        {
            // The renderer is created on first use and then reused by both Measure and Render.
            if (_renderer == null)
            {
                _renderer = new LegendRenderer(this);
            }
            return _renderer.Measure(device, constraints);
        }

        /// <summary>
        /// Renders the legend to the specified device.
        /// </summary>
        /// <param name="device">The <see cref="IMapDevice"/> to use to render legend.</param>
        /// <param name="bounds">The bounds of the legend.</param>
        public void Render(IMapDevice device, Rect bounds)
        {
            // Either Measure or Render may run first, so both create the renderer if needed.
            if (_renderer == null)
            {
                _renderer = new LegendRenderer(this);
            }
            _renderer.Draw(device, bounds);
        }

        /// <summary>
        /// Sets the flag that indicates that the entire legend needs to be re-rendered.
        /// </summary>
        public void SetFullRepaint()
        {
            // Before the first Measure or Render there is no renderer, so there is nothing to
            // invalidate.
            if (_renderer != null)
            {
                _renderer.Invalidate();
            }
        }
    }
}
