/*
 * Defines the style for calendar arrow buttons: a foreground color and a background image with its
 * alignment and scaling, each read and written by string key through the inherited property store.
 * Each property has a ShouldSerialize/Reset pair that reports whether it differs from its default
 * and restores that default. ArrowStyle adds a Hot sub-style for the hot state and links styles
 * into a parent chain. A Hot style takes its enclosing ArrowStyle as parent, and every ArrowStyle
 * except one named ArrowNext takes the owning theme's ArrowNext. ApplyToStyle copies the normal
 * values and then the hot values into a Framework.Style.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Represents base arrow style.
    /// </summary>
    public class BaseArrowStyle : BaseStyle
    {
        #region BaseStyle

        /// <exclude />
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        protected override StyledPropertyCollection Parent
        {
            // The owner counts as the parent only when it is an ArrowStyle; any other owner, or
            // none, gives null.
            get { return Owner as ArrowStyle; }
        }

        #endregion

        #region Public properties

        #region ForeColor

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the arrow.
        /// </summary>
        [C1Description("BaseArrowStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the arrow.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            // The cast assumes the value stored under this key is a Color.
            get { return (Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }

        /// <summary>
        /// Follows the component-model ShouldSerialize/Reset naming pair, so only a changed color
        /// is persisted.
        /// </summary>
        internal bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty("ForeColor");
        }

        internal void ResetForeColor()
        {
            // Black is the value a reset restores.
            ResetProperty("ForeColor", Color.Black);
        }

        #endregion ForeColor

        #region BackImage

        /// <summary>
        /// Gets or sets the background image for the <see cref="ArrowButton"/> element.
        /// </summary>
        [C1Description("BaseArrowStyle.BackImage", "Gets or sets the background image for the ArrowButton element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image BackImage
        {
            get { return (Image)GetProperty("BackImage"); }
            set { SetProperty(value, "BackImage"); }
        }

        internal bool ShouldSerializeBackImage()
        {
            return !IsDefaultProperty("BackImage");
        }

        internal void ResetBackImage()
        {
            // Null means no background image after a reset.
            ResetProperty("BackImage", null);
        }

        #endregion BackImage

        #region BackImageAlignment

        /// <summary>
        /// Gets or sets the alignment used to render the background image of <see cref="ArrowButton"/>.
        /// </summary>
        [C1Description("BaseArrowStyle.BackImageAlignment", "Gets or sets the alignment used to render the background image of ArrowButton.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ImageAlignment BackImageAlignment
        {
            get { return (ImageAlignment)GetProperty("BackImageAlignment"); }
            set { SetProperty(value, "BackImageAlignment"); }
        }

        internal bool ShouldSerializeBackImageAlignment()
        {
            return !IsDefaultProperty("BackImageAlignment");
        }

        internal void ResetBackImageAlignment()
        {
            // Near is the alignment a reset restores.
            ResetProperty("BackImageAlignment", ImageAlignment.Near);
        }

        #endregion BackImageAlignment

        #region BackImageScaling

        /// <summary>
        /// Gets or sets the scaling used to render the background image of <see cref="ArrowButton"/>.
        /// </summary>
        [C1Description("BaseArrowStyle.BackImageScaling", "Gets or sets the scaling used to render the background image of ArrowButton.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ImageScaling BackImageScaling
        {
            get { return (ImageScaling)GetProperty("BackImageScaling"); }
            set { SetProperty(value, "BackImageScaling"); }
        }

        internal bool ShouldSerializeBackImageScaling()
        {
            return !IsDefaultProperty("BackImageScaling");
        }

        internal void ResetBackImageScaling()
        {
            // ScaleToFit is the scaling a reset restores.
            ResetProperty("BackImageScaling", ImageScaling.ScaleToFit);
        }

        #endregion BackImageScaling

        #endregion Public properties
    }

    /// <summary>
    /// Represents the default style for arrow button element.
    /// </summary>
    public class ArrowStyle : BaseArrowStyle
    {
        /// <summary>
        /// Name of the root arrow style in the parent chain; the Parent override compares against
        /// it.
        /// </summary>
        private const string _arrowNext = "ArrowNext";
        #region Ctors

        internal ArrowStyle() : base()
        {
            // Every ArrowStyle starts with its own hot sub-style, so Hot is non-null from
            // construction, which ShouldSerializeHot and ResetHot depend on.
            Hot = new BaseArrowStyle();
        }

        #endregion Ctors

        #region Properties

        #region Hot

        /// <summary>
        /// Gets or sets the style to be used when the <see cref="ArrowButton"/> element is hot.
        /// </summary>
        [C1Description("ArrowStyle.Hot", "Gets or sets the style to be used when the ArrowButton element is hot.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseArrowStyle Hot
        {
            get { return (BaseArrowStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }

        internal bool ShouldSerializeHot()
        {
            // The hot sub-style is serialized as content only when any of its values differs from
            // its defaults.
            return !Hot.IsDefault;
        }

        /// <summary>
        /// Resets the existing hot style in place rather than replacing the instance.
        /// </summary>
        internal void ResetHot()
        {
            Hot.Reset();
        }

        #endregion Hot

        #endregion Properties

        #region BaseStyle

        /// <exclude />
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        protected override StyledPropertyCollection Parent
        {
            // A style named ArrowNext is the root and has no parent; any other, such as the
            // previous arrow, inherits from the owning NavigationButtonsTheme's ArrowNext, or gets
            // null when the owner is not such a theme.
            get { return Name != _arrowNext ? (Owner as NavigationButtonsTheme)?.ArrowNext : null; }
        }

        /// <exclude />
        public override bool ApplyToStyle(Framework.Style dst)
        {
            // The base call writes this style's own values into dst before the hot state is
            // handled.
            base.ApplyToStyle(dst);

            // Creates a hot target only when dst has none; an existing one is reused and
            // overwritten.
            if (dst.Hot == null)
                dst.Hot = new Framework.Style();

            Hot.ApplyToStyle(dst.Hot);

            // Returns true whatever the base call returned.
            return true;
        }

        #endregion
    }
}
