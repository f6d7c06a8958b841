using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a split tile of <see cref="SplitLayout"/>.
    /// </summary>
    public class SplitTile : Tile, ISplitLayoutItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SplitTile"/> class. 
        /// </summary>
        public SplitTile()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes property values using attributes if available.
        /// </summary>
        private void Initialize()
        {
            // These values must match the [DefaultValue] attributes. int.MaxValue for the resize
            // limits works as "no limit".
            MinSize = 100;
            MaxResizeWidth = int.MaxValue;
            MaxResizeHeight = int.MaxValue;
        }

        /// <summary>
        /// Gets or sets a minimum size (in pixels) to which the tile can be resized by the user using the splitter bars.
        /// </summary>
        [DefaultValue(100)]
        public int MinSize { get; set; }

        string _size;

        void _SetSize(string value)
        {
            // Null or empty resets the size to unset without calling the width parser.
            if (string.IsNullOrEmpty(value))
            {
                _size = null;
                return;
            }
            string type;
            int w;
            // Same check as the column width: parsed values are discarded, and bad text throws
            // before _size changes.
            ColumnWidthConverter.GetRealWidth(value, out type, out w); // check that format is valid. Will throw an exception if not.
            _size = value;
        }

        string _GetSize()
        {
            return _size;
        }

        /// <summary>
        /// Gets or sets the size of the tile. The syntax is similar to the C1Splitter docking codes.
        /// That is, numeric sizes are expressed in pixels and the asterisk indicates the remaining available space.
        /// </summary>
        [JsonConverter(typeof(ColumnWidthConverter))]
        public string Size { get { return _GetSize(); } set { _SetSize(value); } }

        /// <summary>
        /// Maximum width (in pixels) that the tile can be resized to using splitter bars.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(int.MaxValue)]
        public override int MaxResizeWidth { get; set; }

        /// <summary>
        /// Maximum height (in pixels) that the tile can be resized to using splitter bars.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(int.MaxValue)]
        public override int MaxResizeHeight { get; set; }
    }
}
