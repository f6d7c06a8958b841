// Written from its caller (TreeModel): the built-in check box and expand button images of the tree, drawn once a
// state and style, which stands in no part.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.TreeView
{
    internal class ImageWorkerService
    {
        private readonly Dictionary<CheckBoxState, Image> _checkBoxImages = new Dictionary<CheckBoxState, Image>();
        private readonly Dictionary<CheckBoxState, Image> _buttonImages = new Dictionary<CheckBoxState, Image>();

        public CheckBoxStyle CurrentCheckBoxStyle { get; private set; }

        public ExpandButtonStyle CurrentExpandButtonStyle { get; private set; }

        public void LoadCheckBoxImages(CheckBoxStyle style)
        {
            CurrentCheckBoxStyle = style;
            _checkBoxImages.Clear();
            foreach (CheckBoxState state in Enum.GetValues(typeof(CheckBoxState)))
            {
                _checkBoxImages[state] = DrawCheckBox(state, style);
            }
        }

        /// <summary>Unchecked states are the collapsed button, checked ones the expanded; right-to-left mirrors them.</summary>
        public void LoadExpandButtonImages(ExpandButtonStyle style, bool rightToLeft)
        {
            CurrentExpandButtonStyle = style;
            _buttonImages.Clear();
            foreach (CheckBoxState state in Enum.GetValues(typeof(CheckBoxState)))
            {
                var image = DrawButton(state, style);
                if (rightToLeft)
                {
                    image.RotateFlip(RotateFlipType.Rotate180FlipY);
                }
                _buttonImages[state] = image;
            }
        }

        public void Rotate180FlipY()
        {
            foreach (var image in _buttonImages.Values)
            {
                image.RotateFlip(RotateFlipType.Rotate180FlipY);
            }
        }

        public Image GetCheckBoxStateImage(CheckBoxState state)
        {
            Image image;
            return _checkBoxImages.TryGetValue(state, out image) ? image : null;
        }

        public Image GetExpandButtonStateImage(CheckBoxState state)
        {
            Image image;
            return _buttonImages.TryGetValue(state, out image) ? image : null;
        }

        private static int Group(CheckBoxState state)
        {
            // Unchecked, Checked and Mixed states come in runs of four (Normal, Hot, Pressed, Disabled).
            return ((int)state - 1) / 4;
        }

        private static bool IsDisabled(CheckBoxState state)
        {
            return ((int)state - 1) % 4 == 3;
        }

        private static Image DrawCheckBox(CheckBoxState state, CheckBoxStyle style)
        {
            int size = TreePanel.CHECKBOX_SIZE;
            var bmp = new Bitmap(size, size);
            using (var g = Graphics.FromImage(bmp))
            using (var pen = new Pen(IsDisabled(state) ? Color.Gray : Color.FromArgb(51, 51, 51)))
            {
                g.FillRectangle(style == CheckBoxStyle.Flat ? Brushes.WhiteSmoke : Brushes.White, 0, 0, size - 1, size - 1);
                g.DrawRectangle(pen, 0, 0, size - 1, size - 1);
                switch (Group(state))
                {
                    case 1:
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        using (var check = new Pen(pen.Color, 2))
                        {
                            g.DrawLines(check, new[] { new Point(3, 6), new Point(5, 9), new Point(10, 3) });
                        }
                        break;
                    case 2:
                        using (var brush = new SolidBrush(pen.Color))
                        {
                            g.FillRectangle(brush, 3, 3, size - 6, size - 6);
                        }
                        break;
                }
            }
            return bmp;
        }

        private static Image DrawButton(CheckBoxState state, ExpandButtonStyle style)
        {
            int size = TreePanel.BUTTON_SIZE;
            bool expanded = Group(state) == 1;
            var bmp = new Bitmap(size, size);
            if (style == ExpandButtonStyle.Images)
            {
                // the host's cells draw their own pictures: the button stays blank (still clickable)
                return bmp;
            }
            using (var g = Graphics.FromImage(bmp))
            using (var pen = new Pen(IsDisabled(state) ? Color.Gray : Color.DimGray))
            {
                if (style == ExpandButtonStyle.Triangle || style == ExpandButtonStyle.TreeView)
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    var points = expanded
                        ? new[] { new Point(1, 2), new Point(size - 1, 2), new Point(size / 2, size - 2) }
                        : new[] { new Point(2, 0), new Point(size - 2, size / 2), new Point(2, size - 1) };
                    using (var brush = new SolidBrush(pen.Color))
                    {
                        g.FillPolygon(brush, points);
                    }
                }
                else
                {
                    g.FillRectangle(Brushes.White, 0, 0, size - 1, size - 1);
                    g.DrawRectangle(pen, 0, 0, size - 1, size - 1);
                    g.DrawLine(Pens.Black, 2, size / 2, size - 3, size / 2);
                    if (!expanded)
                    {
                        g.DrawLine(Pens.Black, size / 2, 2, size / 2, size - 3);
                    }
                }
            }
            return bmp;
        }
    }
}
