/*
 * Drop-down pane for a menu: it takes a copy of the theme's pane style, uses the hosting view's
 * font, and adds a one-pixel border when the theme gives a submenu border color that is neither
 * empty nor transparent. It then themes the arrows and items through the base pane.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.GaldaZo
{
    internal class XInputMenuPane : XInputDropDownPane
    {
        #region Constructor
        internal XInputMenuPane(IDropDownController ownerMenu) : base(ownerMenu)
        {
        }
        #endregion

        #region Theme

        internal override void ApplyTheme(InputTheme theme)
        {
            Style = theme[MenuStyles.Pane].Clone();
            XView xview = HostControl as XView;
            if (xview != null)
                Style.Font = xview.Font;

            if (!theme.SubmenuBorderColor.IsEmpty && theme.SubmenuBorderColor != Color.Transparent)
            {
                Style.Border = new Thickness(1);
                Style.BorderColor = theme.SubmenuBorderColor;
            }

            base.ApplyTheme(theme);
        }
        #endregion

        #region Main menu
        /// <summary>
        /// Casts the owner, so the owner must be an XInputMenu.
        /// </summary>
        internal XInputMenu Menu
        {
            get { return (XInputMenu)OwnerDropDown; }
        }
        #endregion
    }
}
