using System;
using System.Text;
using System.Drawing.Printing;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// Represents a single line border that is repeated the specified number of times.
	/// A different color or different number of pixel on both color and space can be specified.
	/// <para>+-------------------------------+</para>
	/// <para>|  +-----------------------+    |</para>
	/// <para>|  |                       |    |</para>
	/// <para>|  |                       |    |</para>
	/// <para>|  |                       |    |</para>
	/// <para>|  +-----------------------+    |</para>
	/// <para>+-------------------------------+</para>
	/// </summary>
	/// <remarks>
	/// To repeat the border more than twice simply nest the borders, 
	/// that is, create a border with border width set to one and 
	/// set the space between 'Inner' and 'Outer' to an empty border.
	/// <para>Here is an example of a four-level multiple border.</para>
	/// <para>
	/// Border border = new BorderMulti(Color.LightGray, 2, 1); //two level multiple border.
	/// <br>(new BorderMulti(border, border)); //four level multiple border.</br>
	/// </para>
	/// </remarks>
	internal class BorderMulti : BorderCompound
	{
		//--------------------------------------------------------------------

		protected BorderMulti() : base()
		{
		}

		/// <summary>
		/// Constructor that returns a new border that is repeated the number of times specified.
		/// </summary>
		/// <param name="A_0">The color of the border.</param>
		/// <param name="A_1">
		/// 'Number of Borders' examples:
		///		'2': a double border
		///		'3': a triple border
		///		'4': a quadruple border
		/// </param>
		/// <param name="A_2">Amount of width and of space in pixel(s) of the border.</param>
		public BorderMulti(Color A_0, int A_1, int A_2)
		{
			InitializeLevels(A_0, A_1, A_2, A_2);
		}

		/// <summary>
		/// Constructor that returns a new border that is repeated the number of times specified.
		/// </summary>
		/// <param name="A_0">The color of the border.</param>
		/// <param name="A_1">
		/// 'Number of Borders' examples:
		///		'2': a double border
		///		'3': a triple border
		///		'4': a quadruple border
		/// </param>
		/// <param name="A_2">Amount of width in pixel(s) of the border.</param>
		/// <param name="A_3">Amount of space in pixel(s) between the inner and outer border.</param>
		public BorderMulti(Color A_0, int A_1, int A_2, int A_3)
		{
			InitializeLevels(A_0, A_1, A_2, A_3);
		}

		/// <summary>
		/// Constructor that returns a new border multi given a color and an array
		/// containing the number of thickness and the spaces between the borders.
		/// </summary>
		/// <param name="A_0">The color of the border.</param>
		/// <param name="A_1">
		/// An array containing the number of pixels of each border as well
		/// as the number of pixels that should separate each border.
		/// The first and last numbers need to be borders.
		/// </param>
		public BorderMulti(Color A_0, int[] A_1)
			: base()
		{
			// The array alternates stroke, gap, stroke, and so on. Fewer than three values leaves
			// no gap and no second stroke to nest.
			if (A_1.Length < 3)
			{
				throw new ArgumentException(Localization.LocalizationManager.GetString("BorderMulti needs an array with at least three values."));
			}

			m_Outer = new Border(A_0, A_1[0]);

			// This loop reads one pair at a time (gap at i, stroke at i+1). With an even-length
			// array the last value is never read. For example {2,1,2,1,2} gives an outer 2, then
			// gap 1, stroke 2, gap 1, stroke 2.
			for (int i = 1; i < A_1.Length - 1;i += 2)
			{
				this.AppendInner(new BorderEmpty(A_1[i]));
				this.AppendInner(new Border(A_0, A_1[i + 1]));
			}
		}

		//*************************************************************
		//
		//	protected void InitializeLevels(Color A_0, int A_1, int A_2, int A_3)
		//
		//	Initializes a new multi-borders.
		//
		//	Arguments:
		//		A_0: Border color.
		//		A_1: Number of Borders (2-double border,
		//				3-triple border, 4-quadruple border, etc.)
		//		A_2: Stroke width.
		//		A_3: Space width.

		/// <summary>
		/// Initializes a new multi-borders.
		/// </summary>
		/// <param name="A_0">Border color.</param>
		/// <param name="A_1">Number of Borders (2-double border, 3-triple border, 4-quadruple border, etc.)</param>
		/// <param name="A_2">Stroke width.</param>
		/// <param name="A_3">Space width.</param>
		protected void InitializeLevels(Color A_0, int A_1, int A_2, int A_3)
		{
			// One level would produce only the outer stroke with nothing nested inside it, so two
			// is the minimum.
			if (A_1 < 2)
			{
				throw new ArgumentException(Localization.LocalizationManager.GetString("BorderMulti needs at least two levels"));
			}

			m_Outer = new Border(A_0, A_2);

			// The outer stroke already counts as one level, so the loop adds A_1 - 1
			// gap-and-stroke pairs. For example A_1 = 3 gives stroke, gap, stroke, gap, stroke.
			for (;A_1 > 1;A_1--)
			{
				this.AppendInner(new BorderEmpty(A_3));
				this.AppendInner(new Border(A_0, A_2));
			}
		}

		//*************************************************************
		//
		//	public BorderMulti(Border A_0, Border A_1)
		//
		//	Initializes a new multi-borders.
		//
		//	Arguments:
		//		A_0: First border.
		//		A_1: Second border.

		public BorderMulti(Border A_0, Border A_1)
		{
			m_Outer = A_0;
			m_Inner = A_1;
		}

		//--------------------------------------------------------------------
		// border manipulation

		//*************************************************************
		//
		//	public override void WrapOuter(Border A_0)
		//
		//	Nests borders.
		//
		//	Arguments:
		//		A_0: New outer border.

		public override void WrapOuter(Border A_0)
		{
			// With no outer border yet, the new border simply becomes the outer one; no nesting is
			// needed.
			if (m_Outer == null)
			{
				m_Outer = A_0;
				return;
			}

			// The current outer border is wrapped inside a new compound, and A_0 becomes the
			// outermost layer.
			m_Outer = new BorderMulti(A_0, m_Outer);
		}

		//*************************************************************
		//
		//	public override void AppendInner(Border A_0)
		//
		//	Sets the inner border.
		//
		//	Arguments:
		//		A_0: New inner border.

		public override void AppendInner(Border A_0)
		{
			if (m_Inner == null)
			{
				m_Inner = A_0;
				return;
			}

			// Each appended border nests after the existing inner chain, so borders keep the order
			// in which they were appended, going from outside to inside.
			m_Inner = new BorderMulti(m_Inner, A_0);
		}

		//--------------------------------------------------------------------
		// border properties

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
				return m_Outer.Color;
			}
			set
			{
				// All three are set because the getter reads m_Outer while the inner chain paints
				// with its own color.
				m_Color = value;
				m_Outer.Color = value;
				m_Inner.Color = value;
			}
		}

		//--------------------------------------------------------------------
		// border methods

		//*************************************************************
		//
		//	public override void Draw(Graphics A_0, Rectangle A_1)
		//
		//	Paints the border.
		//
		//	Arguments:
		//		A_0: A 'System.Drawing.Graphics' object.
		//		A_1: Rect to paint.

		/// <summary>
		/// Paints the border.
		/// </summary>
		/// <param name="A_0">A 'System.Drawing.Graphics' object.</param>
		/// <param name="A_1">A 'System.Drawing.Rectangle' object.</param>
		public override void Draw(Graphics A_0, Rectangle A_1)
		{
			// Flatten runs before painting so that the nested chain is in the shape Draw expects.
			Flatten();

			m_Outer.m_isOuter = true;
			m_Outer.Draw(A_0, A_1);

			// The inner border is drawn inside the rectangle that remains after the outer border's
			// margins are taken off, so the two never overlap.
			A_1 = m_Outer.CalcInMargins(A_1);
			m_Inner.Draw(A_0, A_1);
		}

	} // end of class BorderMulti
}
