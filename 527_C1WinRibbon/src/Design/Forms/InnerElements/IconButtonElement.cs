/*
 * Shows one C1Icon as a clickable radio button in the picker's icon panels. Checking it unchecks
 * every other radio button found among the children of its grandparent's children, so only one
 * icon stays checked across several groups. UpdateStyle draws the checked and hover states by
 * copying brushes from two private styles, with hover taking over when both apply. The tooltip is
 * the key of the created icon element.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    internal class IconButtonElement : C1.Framework.RadioButtonElement, IDisposable
    {
        private readonly IconElement _iconElement;
        private readonly C1.Framework.Style _pressedStyle;
        private readonly C1.Framework.Style _hotStyle;

        public IconButtonElement(C1Icon icon)
        {
            Icon = icon;

            _pressedStyle = new C1.Framework.Style
            {
                ForeColor = Color.Black,
                Border = 1,
                BorderColor = Color.FromArgb(133, 145, 162)
            };

            _hotStyle = new C1.Framework.Style
            {
                ForeColor = Color.Black,
                Border = 1,
                BorderColor = Color.FromArgb(0, 150, 204)
            };

            Style = new C1.Framework.Style(this)
            {
                HorizontalAlignment = Alignment.Center,
                VerticalAlignment = Alignment.Center,
            };

            _iconElement = IconElement.CreateElement(icon);
            Children.Add(_iconElement);

            ToolTipText = _iconElement.Key;
        }

        public void Dispose()
        {
            Style?.Dispose();
            _pressedStyle?.Dispose();
            _hotStyle?.Dispose();
            Children.Clear();
        }

        public C1Icon Icon { get; }

        /// <summary>
        /// Acts only when this button becomes checked and has a parent; Parent.Parent is then
        /// assumed non-null.
        /// </summary>
        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();

            if (Checked && Parent != null && Parent.Parent.HasChildren)
            {
                foreach (Element child in Parent.Parent.Children)
                {
                    foreach (Element resetChild in child.Children)
                    {
                        var resetChildAsRadioButton = resetChild as C1.Framework.RadioButtonElement;
                        if (resetChildAsRadioButton != null)
                        {
                            // Setting Checked on each radio sibling, true only for this one,
                            // clears the previous choice in every group under the grandparent.
                            resetChildAsRadioButton.Checked = resetChildAsRadioButton == this;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Styles owned by other elements are left alone; every path returns true.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            if (!(ds.Owner is IconButtonElement))
            {
                return true;
            }

            Style.HorizontalAlignment = Alignment.Center;
            Style.VerticalAlignment = Alignment.Center;
            Style.Cursor = Cursors.Hand;
            Style.ForeColor = Color.Black;

            ds.ForeColor = Color.Black;
            // The pressed look applies only without hover; when both hold, the hover block below
            // overwrites the same three values.
            if (Checked && !IsHot)
            {
                ds.BackBrushProvider = _pressedStyle.BackBrushProvider;
                ds.BorderBrush = _pressedStyle.BorderBrush;
                ds.Border = 1;
            }

            if (IsHot)
            {
                Style.Cursor = Cursors.Hand;
                ds.BackBrushProvider = _hotStyle.BackBrushProvider;
                ds.BorderBrush = _hotStyle.BorderBrush;
                ds.Border = 1;
            }

            return true;
        }
    }
}
