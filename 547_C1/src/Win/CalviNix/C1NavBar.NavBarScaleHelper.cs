using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Scales constants and properties depending on DPI.
    /// </summary>
    internal class NavBarScaleHelper
    {
        private C1NavBar _owner;

        /// <summary>
        /// Initializes a new NavBarScaleHelper.
        /// </summary>
        /// <param name="owner">The navigation bar whose sizes are scaled.</param>
        public NavBarScaleHelper(C1NavBar owner)
        {
            // The owner must be assigned before scaling, because every Scale method reads DPI and
            // property values from it.
            _owner = owner;
            // Constants are scaled first, then owner properties, then style values; each group
            // only reads the owner, so the order within the constructor is not load-bearing, but
            // all three must run before any size is read.
            ScaleConstants();
            ScaleProperties();
            ScaleStyleProperties();
        }

        /// <summary> 
        /// Gets the width for SmallImage.
        /// </summary>
        public int SmallImageWidth { get; private set; }

        /// <summary>
        /// Gets the height small image.
        /// </summary>
        public int SmallImageHeight { get; private set; }

        /// <summary>
        /// Gets the width for small image button.
        /// </summary>
        public int SmallButtonWidth { get; private set; }

        /// <summary>
        /// Gets the width for more button.
        /// </summary>
        public int MoreButtonWidth { get; private set; }

        /// <summary>
        /// Get the width for the more image.
        /// </summary>
        public int MoreImageWidth { get; private set; }

        /// <summary>
        /// Gets the value of border.
        /// </summary>
        public int Border { get; private set; }

        /// <summary>
        /// Gets the double value of border.
        /// </summary>
        public int DoubleBorder { get; private set; }

        /// <summary>
        /// Gets the border of dragger.
        /// </summary>
        public int DraggerBorder { get; private set; }

        /// <summary>
        /// Gets  the image scaling size.
        /// </summary>
        public Size ImageScalingSize { get; private set; }

        /// <summary>
        /// Gets the Image Indent.
        /// </summary>
        public int ImageIndent { get; private set; }

        /// <summary>
        /// Gets  the Text Image Text.
        /// </summary>
        public int TextImageGap { get; private set; }

        /// <summary>
        /// Gets the StripHeight.
        /// </summary>
        public int StripHeight { get; private set; }

        /// <summary>
        /// Gets the height of  Grip in the style.
        /// </summary>
        public int StyleGripHeight { get; private set; }

        /// <summary>
        /// Gets the height of C1NavBarButton in the Style.
        /// </summary>
        public int StyleButtonHeight { get; private set; }

        /// <summary>
        /// Gets the Margin of C1NabBarButton in Style.
        /// </summary>
        public Padding StyleButtonMargins { get; private set; }

        /// <summary>
        /// Gets the Margin of C1NavBarGrip in Style.
        /// </summary>
        public Padding StyleGripMargins { get; private set; }

        /// <summary>
        /// Gets the height of panel in Style.
        /// </summary>
        public int StylePanelHeaderHeight { get; private set; }

        /// <summary>
        /// Gets the Indent for the section header in the style.
        /// </summary>
        public int StyleSectionHeaderIndent { get; private set; }

        /// <summary>
        /// Gets the height for Section in style.
        /// </summary>
        public int StyleSectionHeaderHeight { get; private set; }

        /// <summary>
        /// Scales the constants.
        /// </summary>
        public void ScaleConstants()
        {
            // Each literal is a size at 96 DPI; at 144 DPI, 16 becomes 24 and 22 becomes 33.
            SmallImageWidth = DpiService.ScaleToDeviceDpi(_owner, 16);
            SmallImageHeight = DpiService.ScaleToDeviceDpi(_owner, 16);
            SmallButtonWidth = DpiService.ScaleToDeviceDpi(_owner, 22);
            MoreButtonWidth = DpiService.ScaleToDeviceDpi(_owner, 18);
            MoreImageWidth = DpiService.ScaleToDeviceDpi(_owner, 12);
            Border = DpiService.ScaleToDeviceDpi(_owner, 1);
            // Doubled after scaling rather than scaling 2, so it stays exactly twice Border even
            // when rounding would differ.
            DoubleBorder = Border * 2;
            DraggerBorder = DpiService.ScaleToDeviceDpi(_owner, 3);
        }

        /// <summary>
        /// Scales the C1NavBar properties.
        /// </summary>
        public void ScaleProperties()
        {
            // These values come from the owner's current properties, so this must be called again
            // after any of them change, or the cached sizes go stale.
            ImageScalingSize = DpiService.ScaleToDeviceDpi(_owner, _owner.ImageScalingSize);
            ImageIndent = DpiService.ScaleToDeviceDpi(_owner, _owner.ImageIndent);
            TextImageGap = DpiService.ScaleToDeviceDpi(_owner, _owner.TextImageGap);
            StripHeight = DpiService.ScaleToDeviceDpi(_owner, _owner.StripHeight);
        }

        /// <summary>
        /// Scales the NavBar style properties.
        /// </summary>
        public void ScaleStyleProperties()
        {
            // Reads nested style objects; the owner's Style and its Grip, Button, Panel and
            // Section parts must exist when this runs.
            StyleGripHeight = DpiService.ScaleToDeviceDpi(_owner, _owner.Style.Grip.Height);
            StyleButtonHeight = DpiService.ScaleToDeviceDpi(_owner, _owner.Style.Button.Height);
            StyleButtonMargins = DpiService.ScaleToDeviceDpi(_owner, _owner.Style.Button.Margins);
            StyleGripMargins = DpiService.ScaleToDeviceDpi(_owner, _owner.Style.Grip.Margins);
            StylePanelHeaderHeight = DpiService.ScaleToDeviceDpi(_owner, _owner.Style.Panel.Header.Height);
            StyleSectionHeaderIndent = DpiService.ScaleToDeviceDpi(_owner, _owner.Style.Section.Header.Indent);
            StyleSectionHeaderHeight = DpiService.ScaleToDeviceDpi(_owner, _owner.Style.Section.Header.Height);
        }
    }
}
