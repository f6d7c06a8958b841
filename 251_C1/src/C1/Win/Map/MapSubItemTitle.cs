namespace C1.Win.Map
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using C1.Win.Map.Localization;

	/// <summary>
	/// Defines a map item containing the title of a parent element, which is being displayed on top of the element.
	/// </summary>
	public class MapSubItemTitle : MapVisualItem
	{
		#region Fields

		/// <summary>
		/// The title sits above its parent element unless docked elsewhere.
		/// </summary>
		private const DockStyle DefaultPosition = DockStyle.Top;
		
		private DockStyle _position = DefaultPosition;
		private string _caption = string.Empty;

        #endregion

        #region	Properties

        /// <summary>
        /// Gets or sets the position of this item relative to its parent area.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("MapSubItemTitle.Position", "Gets or sets the position of this item relative to its parent area.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefaultPosition)]
        public DockStyle Position
        {
            get
            {
                return _position;
            }
            set
            {
                if (_position == value)
                    return;
                _position = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the caption of the tile.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("MapSubItemTitle.Caption", "Gets or sets the caption of the tile.")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                // Null and the empty string compare as different here, so switching between them
                // still notifies, although HasNonDefaultValues treats both as default.
                if (_caption == value)
                    return;
                _caption = value;
                NotifyChanges();
            }
        }

        #endregion

        #region Methods

        internal override bool HasNonDefaultValues()
        {
            // A null or empty caption counts as the default.
            return base.HasNonDefaultValues() || _position != DefaultPosition || !string.IsNullOrEmpty(_caption);
        }

        /// <summary>
        /// Fields are written directly, so the reset itself raises no notification beyond whatever
        /// the base reset raises.
        /// </summary>
        internal override void ResetAll()
        {
            base.ResetAll();
            _position = DefaultPosition;
            _caption = string.Empty;
        }

        #endregion
    }
}
