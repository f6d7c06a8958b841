using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines a tile that resides in a <see cref="TileLayout"/> with <see cref="LayoutMode"/> 
    /// value set to <see cref="C1.Web.Mvc.LayoutMode.Split"/>.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class SplitTile : Tile, ISplitLayoutItem
    {
        #region fields

        /// <summary>
        /// Raw size text as given, pixels or percent; null means no size set.
        /// </summary>
        string _size;
        #endregion fields

        #region ctor
        /// <summary>
        /// Creates an instance of SplitTile.
        /// </summary>
        public SplitTile()
        {
            Initialize();
        }
        #endregion ctor

        #region methods

        private void _SetSize(string value)
        {
            // Null or empty clears the size, so an empty string is never stored.
            if (string.IsNullOrEmpty(value))
            {
                _size = null;
                return;
            }

            string unit;
            int nWidth;
            // Parse result is discarded; the call only lets ColumnWidthConverter reject unreadable
            // text before the original string is kept.
            ColumnWidthConverter.GetRealWidth(value, out unit, out nWidth);

            _size = value;
        }

        private string _GetSize()
        {
            return _size;
        }
        #endregion methods
        private void Initialize()
        {
            // Defaults must match the DefaultValue attributes below; int.MaxValue for the unused
            // resize limits makes them unlimited.
            MinSize = 100;
            MaxResizeWidth = int.MaxValue;
            MaxResizeHeight = int.MaxValue;
        }

        #region object model

        /// <summary>
        /// Gets or sets the minimum desired size in pixels that should be allowed for this tile 
        /// when the whole <see cref="TileLayout"/> is being resized. 
        /// </summary>
        [DefaultValue(100)]
        public int MinSize { get; set; }

        /// <summary>
        /// Gets or sets the desired size in pixels or by percent to use for this tile when 
        /// there isn't enough space for displaying all children of <see cref="TileLayout"/> 
        /// and the excess space should be removed first from this tile.
        /// </summary>
        [JsonConverter(typeof(ColumnWidthConverter))]
        public string Size { get { return _GetSize(); } set { _SetSize(value); } }

        /// <summary>
        /// Not used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(int.MaxValue)]
        public override int MaxResizeWidth { get; set; }

        /// <summary>
        /// Not used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(int.MaxValue)]
        public override int MaxResizeHeight { get; set; }

        #endregion object model
    }
}
