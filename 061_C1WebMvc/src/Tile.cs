namespace C1.Web.Mvc
{
    using System.ComponentModel;

    /// <summary>
    /// Represents the base class of <see cref="GridTile"/> and <see cref="AbsoluteTile"/>.
    /// </summary>
    public abstract class Tile
    {
        internal Tile()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Every switch below starts on, matching each DefaultValue(true); change attribute and
            // assignment together.
            ShowHeader = true;
            ShowToolbar = true;
            Visible = true;
            AllowDrag = true;
            AllowMaximize = true;
            AllowHide = true;
            // int.MaxValue leaves resizing effectively unbounded; it also matches the DefaultValue
            // so it is not serialized unless changed.
            MaxResizeWidth = int.MaxValue;
            MaxResizeHeight = int.MaxValue;
        }

        /// <summary>
        /// Gets or sets the content of the tile.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the header text.
        /// </summary>
        public string HeaderText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tile header is visible.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowHeader { get; set; }

        /// <summary>
        /// Gets or sets whether the toolbar is displayed for the tile by default. 
        /// The default value is <c>true</c> which means the toolbar is displayed. 
        /// Child tile can overwrite the default behavior by overwrite the ShowToolbar property of child item.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowToolbar { get; set; }

        /// <summary>
        /// Gets or sets if the tile is visible.
        /// Child tile can overwrite the default behavior by overwrite the Visible property of child item.
        /// The visible property is true by default, that is, all tiles are visible.
        /// </summary>
        [DefaultValue(true)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets whether the tile can be dragged by the mouse or not globally. 
        /// Child tile can overwrite the default behavior by overwrite the AllowDrag property of child item.
        /// Default value is <c>true</c> which means the tiles can be dragged with the mouse.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowDrag { get; set; }

        /// <summary>
        /// Gets or sets if the tile can be maximized by the mouse click.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowMaximize { get; set; }

        /// <summary>
        /// Gets or sets if the tile can be hidden (or deleted) by the mouse click.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowHide { get; set; }

        /// <summary>
        /// Gets or sets the maximum width of the tile when it is resized by dragging its edges.
        /// </summary>
        [DefaultValue(int.MaxValue)]
        public virtual int MaxResizeWidth { get; set; }

        /// <summary>
        /// Gets or sets the maximum height of the tile when it is resized by dragging its edges.
        /// </summary>
        [DefaultValue(int.MaxValue)]
        public virtual int MaxResizeHeight { get; set; }
    }
}
