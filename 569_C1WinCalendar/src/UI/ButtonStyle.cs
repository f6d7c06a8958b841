using System.Reflection;
using C1.Framework;
using C1.Win.C1Themes;
using SmartAssembly.Attributes;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Calendar button style.
    /// </summary>
    [DoNotObfuscate, Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class ButtonStyle : BaseCommonElementStyle
    {
        #region Constructors

        /// <summary>
        /// The default, hot and hot-pressed states each load from their own path under the input
        /// panel's button styles.
        /// </summary>
        internal ButtonStyle() : base(@"GaldaZoPanel\Elements\Buttons\Default")
        {
            Hot = new BaseCommonElementStyle(@"GaldaZoPanel\Elements\Buttons\Hot");
            HotPressed = new BaseCommonElementStyle(@"GaldaZoPanel\Elements\Buttons\HotPressed");
        }
        #endregion

        #region Properties

        /// <summary>Gets or sets the style used to paint the element when it is hot.</summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        public BaseCommonElementStyle Hot
        {
            get { return (BaseCommonElementStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }

        /// <summary>Gets or sets the style used to paint the element when it is hot and pressed.</summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        public BaseCommonElementStyle HotPressed
        {
            get { return (BaseCommonElementStyle)GetProperty("HotPressed"); }
            set { SetProperty(value, "HotPressed"); }
        }

        #region Overrides

        /// <summary>
        /// Copies the default state into dst and then the hot and pressed states into dst's nested
        /// styles, creating them when missing.
        /// </summary>
        public override bool ApplyToStyle(Style dst)
        {
            base.ApplyToStyle(dst);

            // Existing nested styles are reused, so repeated calls overwrite values in place
            // instead of replacing the objects.
            if (dst.Hot == null)
                dst.Hot = new Style();

            Hot.ApplyToStyle(dst.Hot);

            if (dst.HotPressed == null)
                dst.HotPressed = new Style();

            HotPressed.ApplyToStyle(dst.HotPressed);
            // Always reports true, whatever the base call returned.
            return true;
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Calendar edit box style.
    /// </summary>
    [DoNotObfuscate, Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class TextBoxStyle : BaseCommonElementStyle
    {
        #region Constructors

        /// <summary>
        /// The edit box has only default and hot states, each with its own path.
        /// </summary>
        internal TextBoxStyle() : base(@"GaldaZoPanel\Elements\EditBox\Default")
        {
            Hot = new BaseCommonElementStyle(@"GaldaZoPanel\Elements\EditBox\Hot");
        }
        #endregion

        #region Properties

        /// <summary>Gets or sets the style used to paint the element when it is hot.</summary>
        [DoNotObfuscate, Obfuscation(Exclude = true)]
        public BaseCommonElementStyle Hot
        {
            get { return (BaseCommonElementStyle)GetProperty("Hot"); }
            set { SetProperty(value, "Hot"); }
        }

        public override bool ApplyToStyle(Style dst)
        {
            base.ApplyToStyle(dst);

            // A missing hot style on dst is created before it is filled; an existing one is
            // updated in place.
            if (dst.Hot == null)
                dst.Hot = new Style();

            Hot.ApplyToStyle(dst.Hot);
            return true;
        }
        #endregion
    }
}
