/*
 * Holds a map legend's settings and item list, and hands measuring and drawing to a renderer. The
 * renderer is created on the first Measure or Render call and is given this legend, so it reads
 * settings and items from it. Each item carries a kind, label, marker and style.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Hidden from editor member lists by EditorBrowsable, though still public.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MapLegend
    {
        /// <summary>
        /// Defaults: visible, TextWrapThreshold of 25, and AutoTable layout.
        /// </summary>
        private bool _visible = true;
        private bool _equallySpacedItems;
        private int _textWrapThreshold = 25;
        private MapLegendLayout _layout = MapLegendLayout.AutoTable;
        /// <summary>
        /// Readonly and returned as is by Items, so callers add and remove entries on this same
        /// list.
        /// </summary>
        private readonly IList<MapLegendItem> _items = new List<MapLegendItem>();
        private LegendRenderer _renderer;

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }
        internal bool EquallySpacedItems
        {
            get
            {
                return _equallySpacedItems;
            }
            set
            {
                _equallySpacedItems = value;
            }
        }
        internal int TextWrapThreshold
        {
            get
            {
                return _textWrapThreshold;
            }
            set
            {
                _textWrapThreshold = value;
            }
        }
        public MapLegendLayout Layout
        {
            get
            {
                return _layout;
            }
            set
            {
                _layout = value;
            }
        }
        public IList<MapLegendItem> Items
        {
            get
            {
                return _items;
            }
        }
        /// <summary>
        /// Both Measure and Render create the renderer lazily, so either may come first. Once
        /// created, that renderer is kept for every later call.
        /// </summary>
        public C1.Win.Interop.Size Measure(IMapDevice device, C1.Win.Interop.Size constraints)
        {
            if (_renderer == null) _renderer = new LegendRenderer(this);
            return _renderer.Measure(device, constraints);
        }
        public void Render(IMapDevice device, C1.Win.Interop.Rect bounds)
        {
            if (_renderer == null) _renderer = new LegendRenderer(this);
            _renderer.Render(device, bounds);
        }
        /// <summary>
        /// Does nothing until a renderer exists, that is, before the first Measure or Render.
        /// </summary>
        public void SetFullRepaint()
        {
            if (_renderer != null) _renderer.SetFullRepaint();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MapLegendItem
    {
        private MapLegendItemKind _kind;
        private string _label;
        /// <summary>
        /// Each item starts with its own new marker, while Style starts null.
        /// </summary>
        private MapMarker _marker = new MapMarker();
        private IMapStyle _style;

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
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
            }
        }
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
