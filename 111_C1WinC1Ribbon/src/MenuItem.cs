/*
 * Two internal enums give a menu item's pressed image and pressed mark a Normal (0) or Disabled
 * (1) state.
 */
using System.Reflection.Emit;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Ribbon
{
    internal enum MenuItemPressedImageState
    {
        Normal = 0,
        Disabled = 1
    }

    internal enum MenuItemPressedMarkState
    {
        Normal = 0,
        Disabled = 1
    }
}
