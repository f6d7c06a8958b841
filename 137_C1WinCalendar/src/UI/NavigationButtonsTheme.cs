using System.ComponentModel;
using System.Drawing;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Represents the theme for all navigation button elements.
    /// </summary>
    public class NavigationButtonsTheme : BaseTheme
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationButtonsTheme"/> class.
        /// </summary>
        public NavigationButtonsTheme()
        {
            // Both arrow styles are created so their getters never return null for the serialize
            // and reset methods below.
            ArrowNext = new ArrowStyle();
            ArrowPrevious = new ArrowStyle();
        }

        #endregion Ctors

        #region Properties

        #region Image

        /// <summary>
        /// Gets or sets image for arrow next button.
        /// </summary>
        [C1Description("NavigationButtonsTheme.ImageArrowNext", "Gets or sets image for arrow next button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image ImageArrowNext
        {
            // The arrow images are plain properties of the theme and are not part of ArrowStyle.
            get { return (Image)GetProperty("ImageArrowNext"); }
            set { SetProperty(value, "ImageArrowNext"); }
        }

        internal bool ShouldSerializeImageArrowNext()
        {
            return !IsDefaultProperty("ImageArrowNext");
        }

        internal void ResetImageArrowNext()
        {
            // Reset sets the image to null, meaning no custom image is assigned.
            ResetProperty("ImageArrowNext", null);
        }

        #endregion Image

        #region Image

        /// <summary>
        /// Gets or sets image for arrow previous button.
        /// </summary>
        [C1Description("NavigationButtonsTheme.ImageArrowPrevious", "Gets or sets image for arrow previous button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image ImageArrowPrevious
        {
            get { return (Image)GetProperty("ImageArrowPrevious"); }
            set { SetProperty(value, "ImageArrowPrevious"); }
        }

        internal bool ShouldSerializeImageArrowPrevious()
        {
            return !IsDefaultProperty("ImageArrowPrevious");
        }

        internal void ResetImageArrowPrevious()
        {
            ResetProperty("ImageArrowPrevious", null);
        }

        #endregion Image

        #region ArrowNext

        /// <summary>
        /// Gets or sets style for arrow next button.
        /// </summary>
        [C1Description("NavigationButtonsTheme.ArrowNext", "Gets or sets style for arrow next button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ArrowStyle ArrowNext
        {
            get { return (ArrowStyle)GetProperty("ArrowNext"); }
            set { SetProperty(value, "ArrowNext"); }
        }

        internal bool ShouldSerializeArrowNext()
        {
            // ArrowNext is written by the designer only when one of its values, including Hot,
            // differs from the default.
            return !ArrowNext.IsDefault;
        }

        internal void ResetArrowNext()
        {
            // Resetting works in place, so ArrowPrevious, which inherits from ArrowNext, keeps
            // following this same object.
            ArrowNext.Reset();
        }

        #endregion ArrowNext

        #region ArrowPrevious

        /// <summary>
        /// Gets or sets style for arrow previous button.
        /// </summary>
        [C1Description("NavigationButtonsTheme.ArrowPrevious", "Gets or sets style for arrow previous button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ArrowStyle ArrowPrevious
        {
            get { return (ArrowStyle)GetProperty("ArrowPrevious"); }
            set { SetProperty(value, "ArrowPrevious"); }
        }

        internal bool ShouldSerializeArrowPrevious()
        {
            return !ArrowPrevious.IsDefault;
        }

        internal void ResetArrowPrevious()
        {
            ArrowPrevious.Reset();
        }

        #endregion ArrowPrevious

        #endregion Properties

        #region ICloneable implementation

        /// <summary>
        /// Create new instance of NavigationButtonsTheme and sets it to specified prototype.
        /// </summary>
        /// <param name="prototype">Instance of NavigationButtonsTheme.</param>
        public NavigationButtonsTheme(NavigationButtonsTheme prototype)
            : this()
        {
            ThemeProvider = prototype.ThemeProvider;
            // The provider is assigned before Copy so copied values resolve through the
            // prototype's provider.
            Copy(prototype);
        }

        #endregion ICloneable implementation
    }
}
