/*
 * Base class for map elements that carry padding, margin and a Style. The style is registered to
 * report its changes through this item, so an edit to any style value reaches the item's own
 * notifier. The Padding and Margin setters notify only on a real change. The virtual
 * HasNonDefaultValues and ResetAll are hooks that subclasses extend by calling the base version
 * first.
 */
namespace C1.Win.Map
{
	using System.Windows.Forms;
	using System.ComponentModel;
	using C1.Win.Map.Localization;

	/// <summary>
	/// Defines a visual item.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class MapVisualItem : NotifyObject
    {
		private Padding _padding = Padding.Empty; 
		private Padding _margin = Padding.Empty;
		/// <summary>
		/// The style is readonly and has no setter, so it is never replaced. The designer
		/// serializes its contents instead.
		/// </summary>
		private readonly Style _style = new Style();

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="MapVisualItem"/> class.
		/// </summary>
		protected MapVisualItem()
        {
			// This item becomes the style's notifier: a style change calls this item's
			// NotifyChanges, which forwards the change further up.
			_style.SetNotifier(this);
        }

        #endregion

        #region Properties

		/// <summary>
		/// Gets the style for this element.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MapVisualItem.Style", "Gets the style for this element.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style Style
		{
			get 
			{ 
				return _style; 
			}
		}

		private bool ShouldSerializeStyle()
		{
			// The style is serialized only when it holds values set on the style itself.
			return _style.HasLocalValues();
		}

		private void ResetStyle()
		{
			// Values are cleared in place. A notification is sent every time, even when the style
			// had no values.
			_style.ClearValues();
			NotifyChanges();
		}

		/// <summary>
		/// Gets or sets the padding space for this element.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("MapVisualItem.Padding", "Gets or sets the padding space for this element.")]
		[NotifyParentProperty(true)]
        public Padding Padding
        {
			get
			{
				return _padding;
			}
			set
			{
				if (_padding == value)
					return;
				_padding = value;
				NotifyChanges();
			}
        }

        private bool ShouldSerializePadding()
        {
            // Padding.Empty has all four sides at zero, so an explicit Padding(0) counts as
            // default and is not serialized.
            return _padding != Padding.Empty;
        }

        private void ResetPadding()
        {
            Padding = Padding.Empty;
        }

        /// <summary>
        /// Gets or sets the margin space for this element.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("MapVisualItem.Margin", "Gets or sets the margin space for this element.")]
        [NotifyParentProperty(true)]
        public Padding Margin
        {
            get
            {
                return _margin;
            }
            set
            {
                if (_margin == value)
                    return;
                _margin = value;
                NotifyChanges();
            }
        }

        private bool ShouldSerializeMargin()
        {
            return _margin != Padding.Empty;
        }

        private void ResetMargin()
        {
            Margin = Padding.Empty;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reports true if the margin, the padding or the style differs from its default.
        /// Subclasses combine this with their own checks.
        /// </summary>
        internal virtual bool HasNonDefaultValues()
        {
            return ShouldSerializeMargin() || ShouldSerializePadding() || ShouldSerializeStyle();
        }

		internal virtual void ResetAll()
		{
			// Margin and padding go through their setters and notify only if they changed.
			// ResetStyle always notifies.
			ResetMargin();
			ResetPadding();
			ResetStyle();
		}

		#endregion Methods
	}
}
