using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Design.Util
{
	/// <summary>
	/// The column editor's tool strip buttons for the back and fore colours: the button shows the colour
	/// and its drop-down lists the colours to choose; choosing one sets Color and raises ColorChanged.
	/// It stood in no part; written from its callers in GridColumnEditorForm2.
	/// </summary>
	internal class ToolStripColorPickerDropDownButton : ToolStripDropDownButton
	{
		private static readonly Color[] s_colors =
		{
			Color.Black, Color.White, Color.Gray, Color.Silver, Color.Red, Color.Maroon, Color.Yellow, Color.Olive,
			Color.Lime, Color.Green, Color.Aqua, Color.Teal, Color.Blue, Color.Navy, Color.Fuchsia, Color.Purple,
			SystemColors.Window, SystemColors.WindowText, SystemColors.Control, SystemColors.ControlText,
			SystemColors.Highlight, SystemColors.HighlightText, SystemColors.Info, SystemColors.InfoText
		};

		private Color _color = Color.Empty;

		/// <summary>Raised when a colour is chosen or Color is set to another colour.</summary>
		public event EventHandler ColorChanged;

		public ToolStripColorPickerDropDownButton()
		{
			DisplayStyle = ToolStripItemDisplayStyle.Image;
			Image = new Bitmap(16, 16);
			foreach (Color c in s_colors)
			{
				ToolStripMenuItem item = new ToolStripMenuItem(c.Name);
				item.Tag = c;
				item.Image = Swatch(c);
				item.Click += (s, e) => Color = (Color)((ToolStripItem)s).Tag;
				DropDownItems.Add(item);
			}
		}

		/// <summary>The colour the button shows.</summary>
		public Color Color
		{
			get { return _color; }
			set
			{
				if (_color == value)
					return;
				_color = value;
				Image = Swatch(value);
				if (ColorChanged != null)
					ColorChanged(this, EventArgs.Empty);
			}
		}

		private static Image Swatch(Color c)
		{
			Bitmap bmp = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bmp))
			using (SolidBrush br = new SolidBrush(c.IsEmpty ? Color.Transparent : c))
			{
				g.FillRectangle(br, 1, 1, 14, 14);
				g.DrawRectangle(Pens.Gray, 1, 1, 13, 13);
			}
			return bmp;
		}
	}
}
