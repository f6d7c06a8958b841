using System;
using C1.Web.Mvc;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines a tile.
    /// </summary>
    public abstract class Tile
    {
        /// <summary>
        /// Only code in this assembly can create tiles, and a subclass is required because the
        /// class is abstract.
        /// </summary>
        internal Tile()
        {
            Initialize();
        }

        /// <summary>
        /// These values must match the DefaultValue attributes below. If one differs, a setting
        /// equal to the real default could be written out, or a changed setting left out.
        /// </summary>
        void Initialize()
        {
            ShowHeader = true;
            ShowToolbar = true;
            Visible = true;
            AllowDrag = true;
            AllowMaximize = true;
            AllowHide = true;
            // Int32.MaxValue works as "no resize limit", and it is also the DefaultValue on both
            // properties.
            MaxResizeWidth = Int32.MaxValue;
            MaxResizeHeight = Int32.MaxValue;
        }
        
        /// <summary>
        /// Gets or sets tile's content such as the Id of the element to move existing element into the tile content, or 
        /// HTML content to compile. 
        /// </summary>
        [C1Description("Title_Content")]
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets header's text, or the element to move existing element into the header.
        /// </summary>
        [C1Description("Title_HeaderText")]
        public string HeaderText { get; set; }

        /// <summary>
        /// Gets or sets whether show title in the tile's header.
        /// </summary>
        [C1Description("Title_ShowHeader")]
        [DefaultValue(true)]
        public bool ShowHeader { get; set; }

        /// <summary>
        /// Gets or sets whether show the toolbar in the tile's header.
        /// </summary>
        [C1Description("Title_ShowToolbar")]
        [DefaultValue(true)]
        public bool ShowToolbar { get; set; }

        /// <summary>
        /// Gets or sets whether the tile is visible.
        /// </summary>
        [C1Description("Title_Visible")]
        [DefaultValue(true)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets whether allow drag tile to move it in the dashboard.
        /// </summary>
        [C1Description("Title_AllowDrag")]
        [DefaultValue(true)]
        public bool AllowDrag { get; set; }

        /// <summary>
        /// Gets or sets whether allow maximize tile.
        /// </summary>
        [C1Description("Title_AllowMaximize")]
        [DefaultValue(true)]
        public bool AllowMaximize { get; set; }

        /// <summary>
        /// Gets or sets whether allow hide tile.
        /// </summary>
        [C1Description("Title_AllowHide")]
        [DefaultValue(true)]
        public bool AllowHide { get; set; }

        /// <summary>
        /// Gets/ sets maximum width of the tile.
        /// </summary>
        [C1Description("Tile_MaxResizeWidth")]
        [DefaultValue(Int32.MaxValue)]
        public virtual int MaxResizeWidth { get; set; }

        /// <summary>
        /// Gets/ sets maximum height of the tile.
        /// </summary>
        [C1Description("Tile_MaxResizeHeight")]
        [DefaultValue(Int32.MaxValue)]
        public virtual int MaxResizeHeight { get; set; }


    }
}
