using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace C1.Util.Styles.Borders
{
	//--------------------------------------------------------------------
	//
	//	BorderPen.cs
	//
	//	The border of BorderPen uses 'System.Drawing.Pen' object for painting.
	//
	//--------------------------------------------------------------------

	//--------------------------------------------------------------------
	//
	//	class BorderPen
	//
	//--------------------------------------------------------------------

	/// <summary>
	/// Contains base implementation of 
	/// borders that use 'System.Draiwng.Pen' object for painting.
	/// </summary>
	internal class BorderPen : Border
	{
		//--------------------------------------------------------------------
		// class variables

		protected internal Pen m_Pen;

		//--------------------------------------------------------------------
		// constructors

		//*************************************************************
		//
		//	protected BorderPen()
		//
		//	Contructor.

		protected BorderPen()
		{
		}

		//*************************************************************
		//
		//	public BorderPen(Pen A_0)
		//
		//	Initializes a new border with boder pen.
		//
		//	Arguments:
		//		A_0:  border pen.

		public BorderPen(Pen A_0)
		{
			// SetPen takes ownership of the pen and disposes it when the pen is replaced or
			// released.
			SetPen(A_0);
		}

		//--------------------------------------------------------------------
		// border methods

		//*************************************************************
		//
		//	public void DisposePen()
		//
		//	Releases pen.

		/// <summary>
		/// Releases pen.
		/// </summary>
		public void DisposePen()
		{
			base.Dispose();

			if (m_Pen != null)
			{
				// m_Pen is set to null after disposal, so calling this method twice does not
				// dispose the pen twice. After this, Thickness and Color would throw.
				m_Pen.Dispose();
				m_Pen = null;
			}
		}

		//*************************************************************
		//
		//	protected void SetPen(Pen A_0)
		//
		//	Initializes a new border with boder pen.
		//
		//	Arguments:
		//		A_0:  border pen.

		/// <summary>
		/// Initializes a new border with the given border pen.
		/// </summary>
		/// <param name="A_0">A border pen.</param>
		protected void SetPen(Pen A_0)
		{
			// The border owns its pen, so the old pen is disposed before the new one is stored.
			// Callers must not keep using a pen they passed in earlier.
			if (m_Pen != null)
			{
				// release pen

				m_Pen.Dispose();
			}

			m_Pen = A_0;

			// recalculate margins

			int t = (int)m_Pen.Width;
			// Insets use the pen width truncated to an integer. For example a width of 2.7 gives
			// insets of 2.
			m_Insets = new Margins(t, t, t, t); /* Left, Right, Top, Bottom */
		}

		/// <summary>
		/// Returns false.
		/// </summary>
		/// <returns></returns>
		public override bool IsFilled()
		{
			return false;
		}

		//--------------------------------------------------------------------
		//
		//	class BorderPen properties
		//

		//*************************************************************
		//
		//	public override int Thickness { get; set; }
		//
		//	Gets and sets the border thickness.

		/// <summary>
		/// Gets or sets the border thickness.
		/// </summary>
		/// <value>An integer.</value>
		public override int Thickness
		{
			get
			{
				return (int)m_Pen.Width;
			}
			set
			{
				// Zero or negative thickness is clamped to 1, so the pen never ends up with no
				// width.
				if (value <= 0)
				{
					value = 1;
				}

				int t = (int)value;

				m_Pen.Width = (int)t;

				// adjust the margins

				m_Insets = new Margins(t, t, t, t); /* Left, Right, Top, Bottom */
			}
		}

		//*************************************************************
		//
		//	public override Color Color { get; set; }
		//
		//	Gets and sets the border color.

		/// <summary>
		/// Gets or sets the border color.
		/// </summary>
		/// <value>An object of type 'System.Drawing.Color'.</value>
		public override Color Color
		{
			get
			{
				return m_Pen.Color;
			}
			set
			{
				m_Pen.Color = value;
			}
		}

		//--------------------------------------------------------------------
		//
		//	class BorderPen methods
		//

		//*************************************************************
		//
		//	public override void Draw(Graphics A_0, Rectangle A_1)
		//
		//	Paints the border.
		//
		//	Arguments:
		//		A_0:  Graphics object.
		//		A_1:  Rect to paint.

		/// <summary>
		/// Paints the border.
		/// </summary>
		/// <param name="A_0">A 'System.Drawing.Graphics' object.</param>
		/// <param name="A_1">A 'System.Drawing.Rectangle' object.</param>
		public override void Draw(Graphics A_0, Rectangle A_1)
		{
			if (IsRounded)
			{
				GraphicsPath path = GetPath(A_1);

				//The figure is closed before drawing.
				path.CloseFigure();

				// An inset alignment keeps the stroke inside the rounded path. The alignment is
				// restored to Center afterwards because the rectangle branch relies on a centered
				// pen.
				m_Pen.Alignment = PenAlignment.Inset;

				using (new Smoother(A_0))
				{
					A_0.DrawPath(m_Pen, path);
				}

				m_Pen.Alignment = PenAlignment.Center;

				path.Dispose();
			}
			else
			{
				// If insets is odd, width must be substracted from edges

				bool nOdd = (bool)((m_Insets.Left % 2) != 0);

				int halfBorder = ToZero(m_Insets.Left, 2);

				// substract half the border size from the rect

				A_1.Inflate(-halfBorder, -halfBorder);

				if (nOdd)
				{
					A_1.Height--;
					A_1.Width--;
				}

				// draw the rect if not empty

				if (A_1.Width <= 0 || A_1.Height <= 0)
				{
					return;
				}

				A_0.DrawRectangle(m_Pen, A_1);
			}
		} // end of Draw()

	} // end of class BorderPen
}
