/*
 * Draws one month-navigation arrow of a calendar and, on a left click, pages the owner's calendar
 * one month forward or back. The constructor copies the theme's arrow style into this element and
 * builds the image. Mouse enter, mouse leave and right-to-left changes rebuild the image, so the
 * hot color and the arrow direction stay current. UpdateImage uses the theme's arrow image when
 * one is set. Otherwise it asks the owner's Owner for a glyph, chosen by direction, layout and
 * right-to-left, and drawn in the hot or normal fore color.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Calendar.UI
{
    internal class ArrowElement : ImageElement
    {
        #region Fields

        /// <summary>
        /// Navigation element that contains this arrow; its Owner supplies the theme, month paging,
        /// the enabled state and the arrow glyphs.
        /// </summary>
        MonthNavigationElement _owner;
        /// <summary>
        /// True for the arrow that moves forward; set only in the constructor.
        /// </summary>
        bool _next;
        /// <summary>
        /// Last right-to-left value applied, so the image is rebuilt only when the value actually
        /// changes.
        /// </summary>
        bool _rtl = false;

        #endregion

        #region Constructor
        public ArrowElement(MonthNavigationElement owner, bool next = false)
        {
            _owner = owner;
            _next = next;

            // The Hot sub-style must exist before UpdateStyles copies the theme's hot values into
            // it.
            Style = new Style(this);
            Style.Name = "Arrow";
            Style.Hot = new Style();

            Style.ImageAlignment = ImageAlignment.CenterCenter;
            HitTestable = true;

            UpdateStyles();
            UpdateImage();
        }
        #endregion
        #region Handle Mouse Events
        public override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button pages; other buttons do nothing, and the base handler is not
            // called.
            if (e.Button == MouseButtons.Left)
            {
                if (_next)
                    _owner.Owner.NextMonth();
                else
                    _owner.Owner.PrevMonth();
            }
        }

        public override void OnMouseEnter(EventArgs e)
        {
            // The base runs first so IsHot already holds the new state when UpdateImage picks the
            // color.
            base.OnMouseEnter(e);
            UpdateImage();
        }
        public override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            UpdateImage();
        }
        #endregion

        protected override void OnRightToLeftChanged()
        {
            if (RightToLeft != _rtl)
            {
                _rtl = RightToLeft;
                UpdateImage();
            }
            base.OnRightToLeftChanged();
        }

        public void UpdateStyles()
        {
            // Starts with the next-arrow theme style and swaps in the previous-arrow style for the
            // other direction.
            Style themeStyle = _owner.Owner.Theme.NavigationButtons.ArrowNext.Style;
            if (!IsNext)
                themeStyle = _owner.Owner.Theme.NavigationButtons.ArrowPrevious.Style;

            // Normal and hot values are copied separately; the hot copy supplies the fore color
            // used while the mouse is over an enabled arrow.
            UpdateStyle(Style, themeStyle);
            UpdateStyle(Style.Hot, themeStyle.Hot);
            UpdateImage();
        }

        public bool IsNext
        {
            get { return _next; }
        }

        public void UpdateImage()
        {
            Image image = _owner.Owner.Theme.NavigationButtons.ImageArrowNext;
            if (!IsNext)
            {
                image = _owner.Owner.Theme.NavigationButtons.ImageArrowPrevious;
            }
            // A theme image is used as is, with no hot coloring and no refresh of Enabled.
            if (image != null)
                Image = image;
            else
            {
                Color color = Color.Black;
                // Enabled is refreshed from the owner before the hot check, so a disabled arrow
                // keeps the normal fore color even under the mouse.
                Enabled = IsArrowEnabled; 
                if (IsHot && IsEnabled)
                    color = Style.Hot.ForeColor;
                else
                    color = Style.ForeColor;

                Image = _owner.Owner.GetArrowImage(GetArrowName(), color);
            } 
        }

        private bool IsArrowEnabled
        {
            get
            {
                return _owner.Owner.IsArrowEnabled(IsNext);
            }
        }

        /// <summary>
        /// Picks the glyph name: with right-to-left and a horizontal layout, the next arrow is
        /// "ArrowLeft", so it points the way months advance on screen. In a vertical layout,
        /// right-to-left has no effect: next is always "ArrowDown" and previous is always
        /// "ArrowUp".
        /// </summary>
        private string GetArrowName()
        {
            if (_rtl)
            {
                if (_next)
                {
                    if (_owner.IsHorizontal)
                        return "ArrowLeft";
                    else
                        return "ArrowDown";
                }
                else
                {
                    if (_owner.IsHorizontal)
                        return "ArrowRight";
                    else
                        return "ArrowUp";
                }
            }
            else
            {
                if (_next)
                {
                    if (_owner.IsHorizontal)
                        return "ArrowRight";
                    else
                        return "ArrowDown";
                }
                else
                {
                    if (_owner.IsHorizontal)
                        return "ArrowLeft";
                    else
                        return "ArrowUp";
                }
            }
        }

        /// <summary>
        /// Copies only the listed alignment, border, back-image, fore-color, padding and margin
        /// values; no other member of the element's style is changed.
        /// </summary>
        private void UpdateStyle(Style style, Style themeStyle)
        {
            style.HorizontalAlignment = themeStyle.HorizontalAlignment;
            style.VerticalAlignment = themeStyle.VerticalAlignment;
            style.Border = themeStyle.Border;
            style.BorderColor = themeStyle.BorderColor;
            style.BackImage = themeStyle.BackImage;
            style.BackImageAlignment = themeStyle.BackImageAlignment;
            style.BackImageScaling = themeStyle.BackImageScaling;
            style.BorderEdges = themeStyle.BorderEdges;
            style.ForeColor = themeStyle.ForeColor;
            style.Padding = themeStyle.Padding;
            style.Margins = themeStyle.Margins;
        }
    }
}
