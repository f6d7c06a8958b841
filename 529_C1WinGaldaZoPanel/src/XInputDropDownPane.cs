/*
 * Base for drop-down panes: it keeps the owning drop-down, exposes its style settings, and runs
 * disposal and styling over the elements a subclass returns from GetElements. ReapplyTheme takes
 * the XStyleSet path when the input panel uses a custom style and the theme path otherwise.
 */
using C1.Framework;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.GaldaZoPanel
{
    internal abstract class XInputDropDownPane : ColumnPanel
    {
        private XInputDropDown _ownerDropDown;

        internal XInputDropDownPane(XInputDropDown ownerDropDown)
        {
            _ownerDropDown = ownerDropDown;
        }

        #region Internal Methods

        #region Init methods (Children, TempData, Dispose)

        /// <summary>
        /// Every reported element is disposed; each must be an XInputElement or the cast throws.
        /// </summary>
        internal virtual void Dispose()
        {
            ElementList children = GetElements();
            for (int i = 0; i < children.Count; i++)
            {
                ((XInputElement)children[i]).Dispose();
            }
        }

        internal abstract ElementList GetElements();

        #endregion

        #region Properties

        internal XInputDropDown OwnerDropDown
        {
            get
            {
                return _ownerDropDown;
            }
        }

        internal InputStyle InputStyle
        {
            get
            {
                return _ownerDropDown.InputStyle;
            }
        }

        internal bool CustomStyle
        {
            get
            {
                return _ownerDropDown.CustomStyle;
            }
        }

        #endregion
        #region Style application

        internal void ReapplyTheme()
        {
            GaldaZoPanel inputPanel = _ownerDropDown.InputComponent.InputPanel;
            // The choice follows the input panel's CustomStyle setting.
            if (inputPanel.CustomStyle)
            {
                ApplyStyleSet(inputPanel.XStyleSet);
            }
            else
            {
                ApplyTheme(inputPanel.ThemeStyleSet);
            }
        }

        /// <summary>
        /// Default styling goes to each reported element; overrides can style their own parts and
        /// then call this, or replace it entirely.
        /// </summary>
        internal virtual void ApplyStyleSet(XStyleSet xss)
        {
            ElementList children = GetElements();
            for (int i = 0; i < children.Count; i++)
            {
                ((XInputElement)children[i]).ApplyStyleSet(xss);
            }
        }

        internal virtual void ApplyTheme(InputTheme.StyleSet tss)
        {
            ElementList children = GetElements();
            for (int i = 0; i < children.Count; i++)
            {
                ((XInputElement)children[i]).ApplyTheme(tss);
            }
        }

        #endregion

        #endregion
    }
}
