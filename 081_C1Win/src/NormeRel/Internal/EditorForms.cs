// Small windows of the editor written from their callers in 081_C1Win (no part holds them): the drop-down colour
// grid of the colour picker tool strip item and style property control, the progress dialog of the file
// downloader, the tab strip position of the drag tab control and its tab close button (the close button painter
// of 082_C1 under the name and members the tab control uses).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>Where a tab control draws its tabs.</summary>
    internal enum TabPosition
    {
        Top,
        Bottom
    }

    /// <summary>
    /// A borderless drop-down of colour swatches: a click on a swatch sets Color and closes the form, leaving it
    /// (deactivation) closes it with the colour it was opened with.
    /// </summary>
    internal class ToolstripColorPickerForm : Form
    {
        private const int Columns = 8;
        private const int CellSize = 18;
        private static readonly Color[] s_colors = new Color[]
        {
            Color.Black, Color.DimGray, Color.Gray, Color.DarkGray, Color.Silver, Color.LightGray, Color.Gainsboro, Color.White,
            Color.Maroon, Color.Red, Color.OrangeRed, Color.Orange, Color.Gold, Color.Yellow, Color.YellowGreen, Color.Lime,
            Color.DarkGreen, Color.Green, Color.SeaGreen, Color.Teal, Color.DarkCyan, Color.Cyan, Color.SkyBlue, Color.LightBlue,
            Color.Navy, Color.Blue, Color.RoyalBlue, Color.SlateBlue, Color.Indigo, Color.Purple, Color.Magenta, Color.Pink,
        };
        private Color _color = Color.Empty;

        public ToolstripColorPickerForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = SystemColors.Window;
            ClientSize = new Size(Columns * CellSize + 2, (s_colors.Length / Columns) * CellSize + 2);
            DoubleBuffered = true;
        }

        /// <summary>The colour picked; the colour the picker opens with until a swatch is clicked.</summary>
        public Color Color
        {
            get { return _color; }
            set { _color = value; Invalidate(); }
        }

        private Rectangle CellBounds(int index)
        {
            int cell = Math.Max(1, (ClientSize.Width - 2) / Columns);
            return new Rectangle(1 + (index % Columns) * cell, 1 + (index / Columns) * cell, cell, cell);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < s_colors.Length; i++)
            {
                Rectangle r = CellBounds(i);
                r.Inflate(-2, -2);
                using (SolidBrush brush = new SolidBrush(s_colors[i]))
                    e.Graphics.FillRectangle(brush, r);
                e.Graphics.DrawRectangle(s_colors[i].ToArgb() == _color.ToArgb() ? Pens.Black : SystemPens.ControlDark, r);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            for (int i = 0; i < s_colors.Length; i++)
            {
                if (CellBounds(i).Contains(e.Location))
                {
                    _color = s_colors[i];
                    Close();
                    return;
                }
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Close();
        }
    }

    /// <summary>A dialog with a status line, a progress bar and one button whose clicks it reports.</summary>
    internal class ProgressForm : Form
    {
        private readonly Label _status = new Label();
        private readonly ProgressBar _progress = new ProgressBar();
        private readonly Button _button = new Button();

        public event EventHandler ButtonClick;

        public ProgressForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 110);
            _status.SetBounds(12, 12, 336, 20);
            _progress.SetBounds(12, 40, 336, 20);
            _button.SetBounds(273, 72, 75, 25);
            _button.Click += delegate(object sender, EventArgs e)
            {
                if (ButtonClick != null)
                    ButtonClick(sender, e);
            };
            Controls.AddRange(new Control[] { _status, _progress, _button });
            AcceptButton = _button;
        }

        public Button Button
        {
            get { return _button; }
        }

        public void SetStatus(string status)
        {
            _status.Text = status;
        }

        public void SetProgressValue(int percent)
        {
            _progress.Value = Math.Max(_progress.Minimum, Math.Min(_progress.Maximum, percent));
        }
    }
}

namespace C1.Win.Util
{
    /// <summary>The close button drawn on a tab: 082_C1's close button painter with the tab control's member names.</summary>
    internal class ToolTipCloseButton : CloseButtonPainter
    {
        public ToolTipCloseButton(Control control) : base(control)
        {
        }

        public Size Size
        {
            get { return ButtonSize; }
        }

        public Point Location
        {
            get { return ButtonLocation; }
            set { ButtonLocation = value; }
        }

        public event EventHandler Click
        {
            add { Click2 += value; }
            remove { Click2 -= value; }
        }
    }
}
