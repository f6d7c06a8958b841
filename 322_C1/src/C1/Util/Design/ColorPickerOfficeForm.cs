// Written from its callers (ColorPickerUITypeEditor creates it by its FormType, sets and reads its Color property and
// closes the drop-down when it closes): the drop-down palette of the color picker.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Design
{
	internal class ColorPickerOfficeForm : Form
	{
		private static readonly Color[] s_colors =
		{
			Color.White, Color.Black, Color.FromArgb(238, 236, 225), Color.FromArgb(31, 73, 125),
			Color.FromArgb(79, 129, 189), Color.FromArgb(192, 80, 77), Color.FromArgb(155, 187, 89), Color.FromArgb(128, 100, 162),
			Color.FromArgb(75, 172, 198), Color.FromArgb(247, 150, 70), Color.Red, Color.Orange,
			Color.Yellow, Color.Lime, Color.Green, Color.Cyan, Color.Blue, Color.Navy, Color.Purple, Color.Gray,
			Color.Transparent, SystemColors.Control, SystemColors.Window, SystemColors.ControlText,
		};
		private const int c_cell = 18;
		private const int c_columns = 8;

		public ColorPickerOfficeForm()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			int rows = (s_colors.Length + c_columns - 1) / c_columns;
			ClientSize = new Size(c_columns * c_cell + 2, rows * c_cell + 2);
			for (int i = 0; i < s_colors.Length; i++)
			{
				Button b = new Button();
				b.FlatStyle = FlatStyle.Flat;
				b.BackColor = s_colors[i];
				b.Tag = s_colors[i];
				b.SetBounds(1 + (i % c_columns) * c_cell, 1 + (i / c_columns) * c_cell, c_cell, c_cell);
				b.Click += OnColorClick;
				Controls.Add(b);
			}
		}

		/// <summary>
		/// Gets or sets the color chosen.
		/// </summary>
		[Browsable(true)]
		public Color Color { get; set; }

		private void OnColorClick(object sender, EventArgs e)
		{
			Color = (Color)((Control)sender).Tag;
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}

namespace C1.FenleVel.Design
{
	/// <summary>
	/// The flags editor under the name the flags picker of C1.Util.Design gives it (C1.Util's FlagsEnumEditor).
	/// </summary>
	internal class FlagsEnumEditor : C1.Util.FlagsEnumEditor
	{
	}
}
