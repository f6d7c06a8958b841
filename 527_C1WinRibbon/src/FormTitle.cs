/*
 * Holds the caption text, computes the rectangle it is drawn in between the form icon and the
 * nearest visible caption button, and paints it. UpdateBounds reads the Visible and DrawXOffset
 * values of the form's buttons and icon, so it has to run after those have updated their own
 * bounds. The rectangle is window-relative, like the buttons' draw offsets. Render can show the
 * MDI child's caption in front of the form caption.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon
{
    internal class FormTitle
    {
        #region Constructor

        private C1RibbonForm _form = null;
        /// <summary>
        /// Window-relative text rectangle from UpdateBounds; it is left unchanged when the form has
        /// no title bar.
        /// </summary>
        private Rectangle _drawingBounds;

        public FormTitle(C1RibbonForm form)
        {
            _form = form;
        }

        #endregion

        internal int Bottom
        {
            get {
                return _drawingBounds.Bottom;
            }
        }
        internal Rectangle TitleBounds
        {
            get
            {
                return _drawingBounds;
            }
        }
        // Title to render
        string _caption = String.Empty;

        /// <summary>
        /// Starts empty, so Render draws nothing until a caption is set or the child caption is
        /// shown.
        /// </summary>
        internal String WindowCaption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        // the caption for the child form
        String _childCaption;

        internal String ChildCaption
        {
            get { return _childCaption; }
            set { _childCaption = value; }
        }

        // Flag to determine if we should show the child caption
        bool _showChildCaption = false;

        internal Boolean ShowChildCaption
        {
            get { return _showChildCaption; }
            set { _showChildCaption = value; }
        }

        #region Internal Methods
        /// <summary>
        /// In left-to-right layout the text ends at the first visible of help, minimize, maximize
        /// and close, which is the leftmost button present. It starts after the icon or the side
        /// border. Example: with buttons from 654, a text offset of 6, and the icon visible at 8
        /// with 18 + 8 units converting to 26 pixels, startX is 40 and the width is 654 - 40 = 614.
        /// </summary>
        internal void UpdateBounds(Rectangle windowRect)
        {
            if (!_form.HasTitleBar)
            {
                return;
            }
            var sideBorder = _form.GetCustomBorder();
            var customBorder = sideBorder;
            Int32 x, height;

            StyleConstSet constSet = _form.RibbonStyle.ConstSet;

            #region Set the text draw offset
            x = _form.LogicalToDeviceUnits((int)constSet[StyleConst.FormTextOffsetX]);

            // We should have the same height as the title buttons, painting
            // into our bars is not good
            height = _form.LogicalToDeviceUnits((int)constSet[StyleConst.FormTitleHeight]);
            #endregion

            #region Calcualte the size of the bounding box
            Int32 startX, endX, offsetY;

            var width = _form.LogicalToDeviceUnits((Int32)constSet[StyleConst.FormButtonWidth]);

            // The top is the side border only; the buttons' extra vertical offset is not added
            // here.
            offsetY = customBorder;



            if (_form.Rtl == false)
            {
                // Get the position of the right most button
                if (_form.HelpFormButton.Visible)
                {
                    endX = _form.HelpFormButton.DrawXOffset;
                }
                else if (_form.MinimizeButton.Visible)
                {
                    endX = _form.MinimizeButton.DrawXOffset;
                }
                else if (_form.MaximizeButton.Visible)
                {
                    endX = _form.MaximizeButton.DrawXOffset;
                }
                else if (_form.CloseButton.Visible)
                {
                    endX = _form.CloseButton.DrawXOffset;
                }
                else
                {
                    // With no visible button the text runs to the inner right border.
                    endX = windowRect.Width - sideBorder;
                }

                // Get the position of the left most icon
                startX = x;
                if (_form.FormIcon.Visible)
                {
                    startX += _form.FormIcon.DrawXOffset + _form.LogicalToDeviceUnits(18 + 8);
                }
                else
                {
                    startX += sideBorder;
                }
            }
            else
            {
                // Get the position of the right most icon
                if (_form.HelpFormButton.Visible)
                {
                    // Mirrored: buttons are on the left, so the text starts at the right edge of
                    // the first visible one, one button width past its offset.
                    startX = _form.HelpFormButton.DrawXOffset + width;
                }
                else if (_form.MinimizeButton.Visible)
                {
                    startX = _form.MinimizeButton.DrawXOffset + width;
                }
                else if (_form.MaximizeButton.Visible)
                {
                    startX = _form.MaximizeButton.DrawXOffset + width;
                }
                else if (_form.CloseButton.Visible)
                {
                    startX = _form.CloseButton.DrawXOffset + width;
                }
                else
                {
                    startX = sideBorder;
                }

                // Get the position of the left most button
                if (_form.FormIcon.Visible)
                {
                    // The text ends the text offset short of the icon's draw position.
                    endX = _form.FormIcon.DrawXOffset - x;
                }
                else
                {
                    endX = windowRect.Width - x - sideBorder;
                }
            }

            // When the buttons and icon crowd a narrow window, endX can fall at or before startX,
            // and Render's width test then skips drawing.
            _drawingBounds = new Rectangle(startX, offsetY, endX - startX, height);
            #endregion
        }

        /// <summary>
        /// Draws on a single line with an ellipsis at the end, shows ampersands literally, and
        /// aligns right in mirrored layout.
        /// </summary>
        internal void Render(Graphics g)
        {
            Rectangle rect = _drawingBounds;

            // Can't draw any text, if the window is tiny
            if ((rect.Width <= _form.LogicalToDeviceUnits(18)) || (_caption.Length == 0 && !_showChildCaption))
            {
                return;
            }
            var font = _form.CaptionFontInner;
            // With the child caption shown, the text is the child caption, then " - ", then the
            // form caption; a null child caption concatenates as empty.
            var text = _showChildCaption ? (_childCaption + " - " + _caption) : _caption;

            // Get the drawing colors
            var active = _form.CaptionActive;

            Color foreColor = _form.RibbonStyle.ColorSet[active ? StyleColor.FormActiveTitle : StyleColor.FormInactiveTitle];
            // The background color comes from the active or inactive form brush; when it is empty,
            // the text is drawn without a background fill.
            Color backColor = _form.RibbonStyle.BrushSet.GetBrushProvider(_form.IsActiveFormStyle ? StyleBrush.FormActive : StyleBrush.FormInactive).GetBrushColor();

            TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
            if (_form.Rtl)
            {
                flags |= TextFormatFlags.Right | TextFormatFlags.RightToLeft;
            }

            if (!backColor.IsEmpty)
            {
                TextRenderer.DrawText(g, text, font, rect, foreColor, backColor, flags);
            }

            else
            {
                TextRenderer.DrawText(g, text, font, rect, foreColor, flags);
            }
        }
        #endregion
    }
}
