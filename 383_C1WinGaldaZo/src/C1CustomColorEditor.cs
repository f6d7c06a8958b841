using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// The custom page of the <see cref="C1ColorPicker"/> drop-down: the alpha, red, green and blue parts of a color,
    /// the initial and current colors side by side, and buttons for the transparent and empty colors (each shown as
    /// its Allow* flag permits) and for taking the color. Written from the drop-down form that hosts it.
    /// </summary>
    [ToolboxItem(false)]
    public class C1CustomColorEditor : UserControl
    {
        private readonly NumericUpDown[] _parts = new NumericUpDown[4];     // A, R, G, B
        private readonly Panel _initial = new Panel(), _current = new Panel();
        private readonly Button _transparent = new Button(), _empty = new Button(), _ok = new Button();
        private Color _value = Color.Empty, _oldValue = Color.Empty;
        private bool _updating;

        /// <summary>
        /// Creates the editor.
        /// </summary>
        public C1CustomColorEditor()
        {
            string[] names = { "A", "R", "G", "B" };
            for (int i = 0; i < 4; i++)
            {
                Label label = new Label { Text = names[i], Location = new Point(8, 10 + 28 * i), AutoSize = true };
                _parts[i] = new NumericUpDown { Maximum = 255, Location = new Point(32, 8 + 28 * i), Width = 60 };
                _parts[i].ValueChanged += new EventHandler(OnPartChanged);
                Controls.Add(label);
                Controls.Add(_parts[i]);
            }
            Controls.Add(new Label { Text = Strings.ColorPickerUIStrings.PreviewControlInitial, Location = new Point(110, 10), AutoSize = true });
            Controls.Add(new Label { Text = Strings.ColorPickerUIStrings.PreviewControlCurrent, Location = new Point(190, 10), AutoSize = true });
            _initial.SetBounds(110, 30, 70, 50);
            _current.SetBounds(190, 30, 70, 50);
            _initial.Paint += delegate(object s, PaintEventArgs e) { DrawUtil.DrawColorMark(e.Graphics, _oldValue, true, _initial.ClientRectangle); };
            _current.Paint += delegate(object s, PaintEventArgs e) { DrawUtil.DrawColorMark(e.Graphics, _value, true, _current.ClientRectangle); };
            _transparent.Text = Strings.ColorPickerUIStrings.TransparentColor;
            _transparent.SetBounds(8, 130, 100, 24);
            _transparent.Click += delegate { Value = Color.Transparent; OnColorSelected(EventArgs.Empty); };
            _empty.Text = Strings.ColorPickerUIStrings.EmptyColor;
            _empty.SetBounds(116, 130, 100, 24);
            _empty.Click += delegate { Value = Color.Empty; OnColorSelected(EventArgs.Empty); };
            _ok.Text = "OK";
            _ok.SetBounds(8, 162, 100, 24);
            _ok.Click += delegate { OnColorSelected(EventArgs.Empty); };
            Controls.AddRange(new Control[] { _initial, _current, _transparent, _empty, _ok });
            AllowEmpty = false;
        }

        /// <summary>
        /// Gets or sets the visual style of the editor.
        /// </summary>
        [DefaultValue(VisualStyle.System)]
        public VisualStyle VisualStyle { get; set; } = VisualStyle.System;

        /// <summary>
        /// Gets or sets whether the transparent color can be taken (its button is shown).
        /// </summary>
        public bool AllowTransparent
        {
            get { return _transparent.Visible; }
            set { _transparent.Visible = value; }
        }

        /// <summary>
        /// Gets or sets whether the empty color can be taken (its button is shown).
        /// </summary>
        public bool AllowEmpty
        {
            get { return _empty.Visible; }
            set { _empty.Visible = value; }
        }

        /// <summary>
        /// Gets or sets the color the editor started from, shown beside the current one.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color OldValue
        {
            get { return _oldValue; }
            set { _oldValue = value; _initial.Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the current color; a change raises <see cref="ColorChanged"/>.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Value
        {
            get { return _value; }
            set
            {
                if (_value == value)
                {
                    return;
                }
                _value = value;
                _updating = true;
                try
                {
                    byte[] argb = { value.A, value.R, value.G, value.B };
                    for (int i = 0; i < 4; i++)
                    {
                        _parts[i].Value = argb[i];
                    }
                }
                finally
                {
                    _updating = false;
                }
                _current.Invalidate();
                OnColorChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fires when <see cref="Value"/> changes.
        /// </summary>
        public event EventHandler ColorChanged;

        /// <summary>
        /// Fires when the user takes the current color.
        /// </summary>
        public event EventHandler ColorSelected;

        /// <summary>
        /// Raises <see cref="ColorChanged"/>.
        /// </summary>
        protected virtual void OnColorChanged(EventArgs e)
        {
            if (ColorChanged != null)
            {
                ColorChanged(this, e);
            }
        }

        /// <summary>
        /// Raises <see cref="ColorSelected"/>.
        /// </summary>
        protected virtual void OnColorSelected(EventArgs e)
        {
            if (ColorSelected != null)
            {
                ColorSelected(this, e);
            }
        }

        // a part typed or spun by the user makes an unnamed color of the four parts
        private void OnPartChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                Value = Color.FromArgb((int)_parts[0].Value, (int)_parts[1].Value, (int)_parts[2].Value, (int)_parts[3].Value);
            }
        }
    }
}
