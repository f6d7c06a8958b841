/*
 * Owner-drawn combo box controls for picking a line pattern, a line width, a color generation and
 * a symbol shape, all built on C1ComboBoxOwnerDrawControl. LinePatternListBase draws a sample line
 * for each list item and for the closed control, using a pen from the subclass's CreatePen.
 * CreatePen gets an item index, or -1 when drawing the closed control from _lastWidth.
 * ColorGenerationListBox paints swatches through ColorGenerationEditor.PaintCGValue.
 * SymbolShapeListBox draws the selected symbol on the closed control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	abstract internal class LinePatternListBase: C1ComboBoxOwnerDrawControl
	{
		#region private fields
		/// <summary>
		/// Pixels kept free above and below a sample line, so a pen never fills the whole client
		/// height.
		/// </summary>
		private const int _widthMargin = 6;
		#endregion

		#region constructor
		public LinePatternListBase()
		{
			_comboBox.DrawMode = DrawMode.OwnerDrawFixed;
			_comboBox.DrawItem += new DrawItemEventHandler(ComboBox_DrawItem);
		}
		#endregion

		#region private methods
		protected abstract Pen CreatePen(Color color, int width);

		#region width
		/// <summary>
		/// Caps a pen width to the client height minus the margin. With a client height of 20, any
		/// width above 14 becomes 14.
		/// </summary>
		protected int ClampToClientHeight(int width)
		{
			if (width > (ClientSize.Height - _widthMargin))
				width = (ClientSize.Height - _widthMargin);
			return width;
		}
		#endregion

		#region comboBox paint
		void ComboBox_DrawItem(System.Object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();
			SolidBrush textBrush = new SolidBrush(e.ForeColor);
			
			// The item index is passed as CreatePen's width argument, and subclasses use it to
			// look up the item.
			Pen pen = this.CreatePen(e.ForeColor, e.Index);
			if (pen != null)
			{
				int y = e.Bounds.Y + e.Bounds.Height / 2;
				// The sample line runs from 2 px inside the item to x = 30, and the item text
				// starts at x = 34, just after it.
				e.Graphics.DrawLine(pen, e.Bounds.X + 2, y, 30, y);
				pen.Dispose();
			}

			e.Graphics.DrawString(this._comboBox.Items[e.Index].ToString(), e.Font, textBrush, e.Bounds.X + 34, e.Bounds.Y);
			textBrush.Dispose();

			if (e.State == DrawItemState.Selected)
			{
				e.DrawFocusRectangle();
			}
		}
		#endregion

		#region control paint
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);

			Rectangle rc = this.ClientRectangle;
			// -1 tells CreatePen to use _lastWidth instead of a list item. The sample is drawn as
			// a 30 px line between 51 and 21 px from the right edge.
			Pen pen = this.CreatePen(ForeColor, -1);
			if (pen != null)
			{
				int y = rc.Y + rc.Height / 2;
				e.Graphics.DrawLine(pen, rc.Right - 51, y, rc.Right - 21, y);
				pen.Dispose();
			}

		}
		#endregion
		#endregion
	}

	internal class ColorGenerationListBox : C1ComboBoxOwnerDrawControl
	{
		private const int _heightMargin = 4;

		#region constructor
		public ColorGenerationListBox()
		{
			// Enum.GetValues returns values ordered by their numeric value. The two copies then
			// rotate the last two to the front, so A,B,C,D,E becomes D,E,A,B,C.
			ColorGeneration[] values = (ColorGeneration[])Enum.GetValues(typeof(ColorGeneration));
			ColorGeneration[] values2 = new ColorGeneration[values.Length];
			Array.Copy(values, values.Length - 2, values2, 0, 2);
			Array.Copy(values, 0, values2, 2, values.Length - 2);
			values = null;
			this.AddItems(values2);
			_comboBox.DrawMode = DrawMode.OwnerDrawFixed;
			// The extra 4 px leaves the 2 px padding that DrawItem uses above and below each
			// swatch.
			_comboBox.ItemHeight += _heightMargin;
			_comboBox.DrawItem += new DrawItemEventHandler(ComboBox_DrawItem);
		}
		#endregion

		#region public methods
		public ColorGeneration GetGeneration()
		{
			// Unboxes the selected item, so a selection must exist before this is called.
			return (ColorGeneration)_comboBox.SelectedItem;
		}

		public void SetGeneration(ColorGeneration value)
		{
			_comboBox.SelectedItem = value;
		}
		#endregion

		#region private methods
		private void PaintCGValue(Graphics g, Rectangle rc, Color color, int index)
		{
			// Reads the value from the base's _items at the same index as the combo item.
			ColorGeneration cg = (ColorGeneration)_items[index];
			ColorGenerationEditor.PaintCGValue(g, rc, cg);
			using (Pen pen = new Pen(color))
			{
				g.DrawRectangle(pen, rc);
			}
		}

		#region comboBox paint
		void ComboBox_DrawItem(System.Object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();
			// Index -1 has no item to paint, so only the background is drawn.
			if (e.Index < 0)
				return;
			Rectangle rc = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 30, e.Bounds.Height - 4);
			this.PaintCGValue(e.Graphics, rc, e.ForeColor, e.Index);
			using (SolidBrush textBrush = new SolidBrush(e.ForeColor))
			{
				e.Graphics.DrawString(this._comboBox.Items[e.Index].ToString(), e.Font, textBrush, e.Bounds.X + rc.Width + 4, e.Bounds.Y + 2);
			}
			if (e.State == DrawItemState.Selected)
			{
				e.DrawFocusRectangle();
			}
		}
		#endregion

		#region control paint
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);

			int i = _comboBox.SelectedIndex;
			if (i >= 0 && i < _comboBox.Items.Count)
			{
				Size size = new Size(30, this.ClientRectangle.Height - 10);
				// The swatch is 30 px wide and 10 px shorter than the client, placed 34 px plus
				// its width from the right and centered vertically, then moved up 1 px. For a
				// 100x24 client this gives a 30x14 swatch at (36, 4).
				Point location = new Point(this.ClientRectangle.Right - 34 - size.Width, this.ClientRectangle.Y - 1 + (this.ClientRectangle.Height - size.Height) / 2);
				Rectangle rc = new Rectangle(location, size);
				this.PaintCGValue(e.Graphics, rc, ForeColor, _comboBox.SelectedIndex);
			}
		}
		#endregion
		#endregion
	}

	internal class LinePatternListBox : LinePatternListBase
	{
		#region string const
		private static string _no;
		private static string _line;
		#endregion

		#region constructor
		public LinePatternListBox()
		{
			if (_no == null)
			{
				// The localized captions are loaded once into static fields and shared by every
				// instance.
				_no = C1.Util.Localization.LocalizationManager.GetString("No line");
				_line = C1.Util.Localization.LocalizationManager.GetString("Line");
			}

			this.AddItems(Enum.GetValues(typeof(LinePatternEnum)));
			_comboBox.SelectedIndex = 0;
		}
		#endregion

		#region private methods
		protected override Pen CreatePen(Color color, int width)
		{
			LinePatternEnum value = LinePatternEnum.None;
			if (width == -1)
			{
				if (_lastWidth != null)
					value = (LinePatternEnum)_lastWidth;
			}
			else
			{
				value = (LinePatternEnum)(_comboBox.Items[width]);
			}

			// None returns no pen, so no sample line is drawn. Any other value is cast straight to
			// DashStyle, so the numeric values of the two enums must line up.
			if (value != LinePatternEnum.None)
				return new Pen(color, 2)
					{
						DashStyle = (System.Drawing.Drawing2D.DashStyle)value
					};
			else
				return null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_comboBox.SelectedItem != null)
			{
				// The caption only tells whether a line is chosen; the sample line shows which
				// pattern.
				this.Text = ((LinePatternEnum)_comboBox.SelectedItem == LinePatternEnum.None)
					? _no : _line;
			}
			base.OnPaint(e);
		}

		#endregion

	}

	internal class LineWidthListBox : LinePatternListBase
	{
		#region constructor
		public LineWidthListBox()
		{
			this.AddItems(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10});
			_comboBox.SelectedIndex = 0;
		}
		#endregion

		#region private methods
		protected override Pen CreatePen(Color color, int width)
		{
			int value = 0;
			if (width == -1)
			{
				if (_lastWidth != null)
					value = (int)_lastWidth;
			}
			else
			{
				value = (int)_comboBox.Items[width];
			}
			
			// Large widths are clamped to fit the control. With a client height of 12, width 10
			// draws as 6.
			value = this.ClampToClientHeight(value);
			return new Pen(color, value);

		}
		#endregion
	}

	internal class SymbolShapeListBox : C1ComboBoxOwnerDrawControl
	{
		#region string const.
		private static string _no;
		private static string _symbol;
		#endregion

		#region constructor
		public SymbolShapeListBox()
		{
			if (_no == null)
			{
				_no = C1.Util.Localization.LocalizationManager.GetString("No symbol");
				_symbol = C1.Util.Localization.LocalizationManager.GetString("Symbol");
			}

			this.AddItems(Enum.GetValues(typeof(SymbolShapeEnum)));
			_comboBox.DrawItem += new DrawItemEventHandler(ComboBox_DrawItem);
		}
		#endregion

		#region private methods
		#region comboBox paint
		void ComboBox_DrawItem(System.Object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
		}
		#endregion

		#region control paint
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			SymbolShapeEnum value = SymbolShapeEnum.None;
			if (_comboBox.SelectedItem != null)
			{
				value = (SymbolShapeEnum)_comboBox.SelectedItem;
				// Enum value 0 is treated as no symbol.
				this.Text = ((int)value == 0) ? _no : _symbol;
			}

			base.OnPaint(e);

			if (_comboBox.SelectedItem == null)
				return;

			// The symbol is centered vertically, 36 px in from the right edge, at size 7. Its
			// value is converted to the DorviRoBase enum by numeric cast.
			int x = ClientRectangle.Right - 36;
			int y = ClientRectangle.Y + ClientRectangle.Height / 2;

			if ((int)value != 0)
			{
				C1.Win.DorviRoBase.baseSymbolDraw symbol = new C1.Win.DorviRoBase.baseSymbolDraw((C1.Win.DorviRoBase.SymbolShapeEnum)value, ForeColor, 7);
				symbol.Draw(e.Graphics, new Point(x, y));
				symbol.Dispose();
			}
		}
		#endregion
		#endregion
	}
}
