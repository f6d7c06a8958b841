using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo.Designer
{
    /// <summary>
    /// Display a <see cref="SymbolShapeButton"/> control.
    /// Use with <see cref="SymbolShapeCell"/>.
    /// </summary>
    internal class SymbolShapeButton : ListButton
    {
        private static string _sNoSymbol;
        private static string _sSymbol;
        /// <summary>
        /// Create a new instance of a <see cref="SymbolShapeButton"/>.
        /// </summary>
		public SymbolShapeButton() 
        {
			// Localized captions are loaded once and shared by every instance.
			if (_sNoSymbol == null)
			{
				_sNoSymbol = C1.Util.Localization.LocalizationManager.GetString("No symbol");
				_sSymbol = C1.Util.Localization.LocalizationManager.GetString("Symbol");
			}
            this.Items = System.Enum.GetValues(typeof(SymbolShapeEnum)); 
			_lb.DrawItem += new DrawItemEventHandler(_lb_DrawItem);
		}

		/// <summary>
		/// Override default draw to just draw as text
		/// </summary>
		private void _lb_DrawItem(object sender, DrawItemEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			SymbolShapeEnum val = SymbolShapeEnum.None;
			// With no selection the caption stays unchanged and no symbol is drawn.
			if (_lb.SelectedItem != null)
			{
				val = (SymbolShapeEnum)_lb.SelectedItem;
				if (val == SymbolShapeEnum.None)
				{
					Text = _sNoSymbol;
				}
				else
				{
					Text = _sSymbol;
				}
			}

			base.OnPaint(e);

            if (_lb.SelectedItem == null)
                return;

            // draw current symbol
			int x = ClientRectangle.Right - 36;
			int y = this.ClientRectangle.Y + this.ClientRectangle.Height / 2;
			if (val != SymbolShapeEnum.None)
			{
				// A symbol is drawn only for shapes other than None, centered 36 pixels from the
				// right edge.
				baseSymbolDraw sd = new baseSymbolDraw((C1.Win.DorviRoBase.SymbolShapeEnum)val, ForeColor, 7);
				sd.Draw(e.Graphics, new Point(x, y));
				sd.Dispose();
			}
        }
    }
}
