using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1List.Styles;

namespace C1.Win.C1List.Util
{
	/// <summary>
	/// Summary description for CellTip.
	/// </summary>
	internal class CellTip : C1.Util.BaseControls.PopUpControl
	{
		private BaseStyle m_Style;
		private bool m_proceeding;

		#region Initialize

		internal CellTip()
		{
			BackColor = System.Drawing.SystemColors.Info;
			SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			SetStyle( ControlStyles.Selectable, false );
		}

		internal void ReadyDisplay( string text , System.Drawing.Point p , BaseStyle style, SizeF layout )
		{
			ReadyDisplay( text , p , style , layout , 0 , false);
		}
		internal void ReadyDisplay( string text , System.Drawing.Point p , BaseStyle style, SizeF layout , int minwidth, bool rtl )
		{
			if( style != null ){
				m_Style = style.Clone();
				// The tip renders on a copy of the style with no foreground image, so only the
				// text shows and the caller's style is untouched.
				m_Style.SetAttribute( AttributeFlags.ForegroundImage, null );
			}

			using( Graphics g = CreateGraphics() )
			{
				// Measured with the style argument, or with the control's font when no style is
				// given.
				SizeF size	= style != null ? style.GetTextSize( g , text , layout ) : g.MeasureString( text , Font , layout );
				// Two extra pixels of width keep the ceiling-rounded text from being clipped at
				// the edge.
				size.Width += 2;
				Size sz		= Size.Ceiling( size );
				if(minwidth !=0 && sz.Width < minwidth)
					sz.Width = minwidth;
				if(rtl)
				{
					// In right-to-left the point marks the right edge, so the tip extends leftward
					// and is then pulled 6 pixels inside the virtual screen.
					p.X -= sz.Width;

					// Checks if the popup window intrudes into the screen, to prevent this from
					// happening, move the location of the window a little to the right or left
					Rectangle r = SystemInformation.VirtualScreen;
					if(p.X < r.Left)
						p.X = r.Left + 6;
					if(p.X + sz.Width > r.Right)
						p.X = r.Right - sz.Width - 6;
				}
				SetBounds( p.X , p.Y , sz.Width , sz.Height );
				Text	= text;
			}
		}

		#endregion

		internal bool Proceeding
		{
			get{ return m_proceeding; }
			set{
				m_proceeding = value; 
			}
		}

		#region Drawing

		protected override void OnPaint( PaintEventArgs e )
		{
			if( m_Style != null )
				m_Style.Render( e.Graphics , ClientRectangle , Text );
		}

		protected override CreateParams CreateParams 
		{
			get 
			{ 
				CreateParams cp = base.CreateParams;
				return cp; 
			}
		}

		#endregion
	} // END OF CLASS CellTip
}
