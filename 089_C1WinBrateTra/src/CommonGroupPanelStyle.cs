namespace C1.Win.BrateTra
{
    using System;
    using System.Drawing;

    using C1.Framework;

    /// <summary>
    /// Represents a set of common BrateTraGroupPanel styles that is not specific to each individual element within GroupPanel.
    /// </summary>
    internal class CommonGroupPanelStyle : Style
    {
        /// <summary>
        /// Empty is the default value here; what an empty color means when drawing is up to the
        /// code that renders the drag marker.
        /// </summary>
        private Color _dragMarkerColor = Color.Empty;
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonGroupPanelStyle"/> class.
        /// </summary>
        public CommonGroupPanelStyle(string name)
            :base(name)
        {
            
        }

        #region Properties

        /// <summary>
        /// The color of the drag marker when dragging a group or a column.
        /// </summary>
        public Color DragMarkerColor
        {
            get { return _dragMarkerColor; }
            set
            {
                // OnStyleChanged is raised only when the color really changes, so setting the same
                // color triggers no style update and no repaint.
                if (this._dragMarkerColor != value)
                {
                    this._dragMarkerColor = value;
                    this.OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Members the panel calls (written from BrateTraGroupPanel's calls)
        private Color _defaultBackColor, _defaultForeColor, _defaultBorderColor;

        /// <summary>The panel's background image (the style's back image).</summary>
        public Image BackgroundImage
        {
            get { return this.BackImage; }
            set { this.BackImage = value; }
        }

        /// <summary>Sets the colors this style takes back on a reset, and takes them.</summary>
        internal void SetDefaultColors(Color backColor, Color foreColor, Color borderColor)
        {
            _defaultBackColor = backColor;
            _defaultForeColor = foreColor;
            _defaultBorderColor = borderColor;
            this.BackColor = backColor;
            this.ForeColor = foreColor;
            this.BorderColor = borderColor;
        }

        public void ResetBackColor() { this.BackColor = _defaultBackColor; }

        public void ResetForeColor() { this.ForeColor = _defaultForeColor; }

        public void ResetBorderColor() { this.BorderColor = _defaultBorderColor; }
        #endregion
    }
}
