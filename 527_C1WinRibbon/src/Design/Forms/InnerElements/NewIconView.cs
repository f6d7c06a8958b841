/*
 * Tile for adding a new icon. Given a size, it shows "height x width px" and the Recommended text
 * and keeps the size in DefaultSize; without one, it shows the Custom and Optional texts and
 * DefaultSize stays empty.
 */
using C1.Framework;
using C1.Win.Ribbon.Localization.DesignStrings;
using System.Drawing;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    class NewIconView : IconViewBase
    {
        internal NewIconView(Size defaultSize)
        {
            DefaultSize = defaultSize;
            TopText = string.Format("{0} x {1} px", defaultSize.Height, defaultSize.Width);
            BottonText = MiscStrings.Recommended;
        }

        internal NewIconView()
        {
            TopText = MiscStrings.Custom;
            BottonText = MiscStrings.Optional;
        }

        internal Size DefaultSize { get; }
    }
}
