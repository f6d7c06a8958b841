/*
 * Holds the layout state of an item placed inside the map (bounds, alignment, visibility and
 * z-order), on top of the padding, margin and style kept by MapVisualItem. Each setter returns
 * early on an equal value and otherwise calls NotifyChanges, which passes the change on to
 * whatever notifier was registered. HasNonDefaultValues and ResetAll call the base versions first,
 * so one call reports on or restores the whole chain. The renderer is built lazily through the
 * virtual CreateRenderer, so a subclass can supply its own.
 */
namespace C1.Win.Map
{
	using System.ComponentModel;
	using System.Drawing;
	using C1.Win.Map.Localization;

	/// <summary>
	/// Defines a map item with alignment.
	/// </summary>
	public class MapSubItem : MapVisualItem
	{
		#region Fields

		/// <summary>
		/// These defaults feed the field initializers, the DefaultValue attributes,
		/// HasNonDefaultValues and ResetAll, so a change here moves all four together.
		/// </summary>
		private const bool DefaultVisible = true;
		private const int DefaultZOrder = 0;
		private const ContentAlignment DefaultAlignment = ContentAlignment.TopLeft;

		private ContentAlignment _alignment = DefaultAlignment;
		/// <summary>
		/// An empty rectangle means no bounds were set, and ShouldSerializeBounds relies on this.
		/// </summary>
		private Rectangle _bounds = Rectangle.Empty;
		private bool _visible = DefaultVisible;
		private int _zOrder = DefaultZOrder;

		private ItemRenderer _renderer;

		#endregion

		#region Properties

		internal ItemRenderer Renderer
		{
			get
			{
				// The first access builds the renderer and caches it. Because this runs after
				// construction, an override of CreateRenderer can use fields set in the subclass
				// constructor.
				if (_renderer == null)
				{
					_renderer = CreateRenderer();
				}
				return _renderer;
			}
		}

        /// <summary>
        /// Gets or sets the bounds of this element.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("MapSubItem.Bounds", "Gets or sets the bounds of this element.")]
        [NotifyParentProperty(true)]
        public Rectangle Bounds
        {
            get
            {
                return _bounds;
            }
            set
            {
                // Assigning the value the item already has raises no notification, so redundant
                // designer writes cost nothing.
                if (_bounds == value)
                    return;
                _bounds = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// The component model finds this ShouldSerializeX and ResetX pair by name for Bounds,
        /// because Rectangle has no constant usable in DefaultValue.
        /// </summary>
        private bool ShouldSerializeBounds()
        {
            // IsEmpty is true only when X, Y, Width and Height are all zero. For example, (5, 5,
            // 0, 0) is still serialized.
            return !_bounds.IsEmpty;
        }

        private void ResetBounds()
        {
            Bounds = Rectangle.Empty;
        }

        /// <summary>
        /// Gets or sets the alignment of this item relative to its parent area.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("MapSubItem.Alignment", "Gets or sets the alignment of this item relative to its parent area.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefaultAlignment)]
        public ContentAlignment Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                if (_alignment == value)
                    return;
                _alignment = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the visibility of this element.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("MapSubItem.Visible", "Gets or sets the visibility of this element.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefaultVisible)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible == value)
                    return;
                _visible = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the z-index of this element.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("MapSubItem.ZOrder", "Gets or sets the z-index of this element.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefaultZOrder)]
        public int ZOrder
        {
            get
            {
                return _zOrder;
            }
            set
            {
                if (_zOrder == value)
                    return;
                _zOrder = value;
                NotifyChanges();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The base item draws with a plain ItemRenderer. Subclasses override this to return a
        /// specialised renderer.
        /// </summary>
        internal virtual ItemRenderer CreateRenderer()
        {
            return new ItemRenderer();
        }

		internal override bool HasNonDefaultValues()
		{
			// Visible is negated because its default is true.
			return base.HasNonDefaultValues() || !Visible || ZOrder != DefaultZOrder || Alignment != DefaultAlignment || ShouldSerializeBounds();
		}

		internal override void ResetAll()
		{
			base.ResetAll();
			// These three fields are written directly, so they raise no notification. The
			// notifications come from base.ResetAll and from ResetBounds, which goes through the
			// Bounds setter and notifies only if the bounds were not empty.
			_visible = DefaultVisible;
			_zOrder = DefaultZOrder;
			_alignment = DefaultAlignment;
			ResetBounds();
		}

		#endregion Methods
	}
}
