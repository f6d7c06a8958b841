/*
 * Lays out and draws the active MDI child's icon at the start of the row below the main caption,
 * mirrored in right-to-left layout. UpdateBounds decides visibility and sets the bounds and draw
 * offsets that Render uses to paint the form's WindowChildIcon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
    internal class FormChildIcon : FormIcon
    {
        #region Constructors
        public FormChildIcon(C1RibbonForm form)
            : base(form)
        {
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// The icon is visible only with a system menu, a shown icon and a title bar, and not on
        /// fixed dialogs or tool windows. The bounds run from the side border to the far edge of
        /// the icon, so their width is xOffset + iconSize - sideBorder. Returns true only when
        /// visibility changed; when the icon is hidden, the earlier bounds and offsets stay as they
        /// were.
        /// </summary>
        internal override Boolean UpdateBounds(Rectangle windowRect)
        {
            var oldV = this.Visible;

            // Draw the icon, as long as the control has the style set on it
            this.Visible = false;

            // Check that the form has all the settings that are needed to draw the initial icon.
            // An icon is actually being shown in the title bar
            var borderStyle = this.Form.FormBorderStyle;
            if (this.Form.HasSystemMenu && this.Form.ShowIcon && this.Form.HasTitleBar
                && (borderStyle != FormBorderStyle.FixedDialog)
                && (borderStyle != FormBorderStyle.FixedToolWindow) && (borderStyle != FormBorderStyle.SizableToolWindow)
                )
            {
                this.Visible = true;
                var sideBorder = this.Form.GetCustomBorder();
                var customBorder = sideBorder;
                Int32 xOffset, yOffset, height;

                StyleConstSet constSet = this.Form.RibbonStyle.ConstSet;
                
                xOffset = this.Form.LogicalToDeviceUnits((Int32)constSet[StyleConst.FormIconOffsetX]) + sideBorder;

                yOffset = this.Form.LogicalToDeviceUnits((Int32)constSet[StyleConst.FormIconOffsetY]) + customBorder + this.Form.LogicalToDeviceUnits((Int32)constSet[StyleConst.FormTitleHeight]);
                height = this.Form.LogicalToDeviceUnits((Int32)constSet[StyleConst.MdiFormTitleHeight]);

                
                var iconSize = this.Form.LogicalToDeviceUnits(18);
                if (this.Form.Rtl == false)
                {
                    this.Bounds = new Rectangle(windowRect.X + sideBorder, windowRect.Y + customBorder + this.Form.LogicalToDeviceUnits((Int32)constSet[StyleConst.FormTitleHeight]), xOffset + iconSize - sideBorder, height);
                    this.DrawXOffset = xOffset;
                }
                else
                {
                    // Mirrored: the icon sits xOffset + iconSize in from the right edge, so with
                    // width 800, xOffset 12 and icon size 18, DrawXOffset is 770.
                    this.Bounds = new Rectangle(windowRect.X + windowRect.Width - xOffset - iconSize, windowRect.Y + customBorder + this.Form.LogicalToDeviceUnits((Int32)constSet[StyleConst.FormTitleHeight]), xOffset + iconSize - sideBorder, height);
                    this.DrawXOffset = windowRect.Width - xOffset - iconSize;
                }
                
                this.DrawYOffset = yOffset;
            }

            return (this.Visible != oldV);
        }

        internal override void Render(Graphics g)
        {
            // Nothing is drawn while the form has no child icon, even if layout marked it visible.
            if (this.Visible == true && this.Form.WindowChildIcon != null)
            {
                var size = this.Form.LogicalToDeviceUnits(18);
                g.DrawImage(this.Form.WindowChildIcon, this.DrawXOffset, this.DrawYOffset, size, size);
            }
        }
        #endregion
    }
}
