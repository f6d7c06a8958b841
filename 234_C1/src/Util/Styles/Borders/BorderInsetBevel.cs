using System.Drawing;
using System.Drawing.Printing;

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// Represents a border where an outside bevel and an inside bevel
	/// are drawn in opposite directions.
	/// <para>+-----O-------------------O-+</para>
	/// <para>|     O                   O |</para>
	/// <para>|     O  +---------------+  O |</para>
	/// <para>|     O  |               |  O |</para>
	/// <para>|     O  +---------------+  O |</para>
	/// <para>|     O                   O |</para>
	/// <para>+-----O-------------------O-+</para>
	/// </summary>
	/// <remarks>The border makes any inner content appear indented.</remarks>
	internal class
		BorderInsetBevel : BorderCompound
	{
		//--------------------------------------------------------------------

		/// <summary>
		/// Given a certain color, calculates the border colors "Outer" and "Inner".
		/// </summary>
		/// <param name="A_0">Color of the border</param>
		/// <param name="A_1">Thickness of the border</param>
		private void InitInsetBevel(Color A_0, int A_1)
		{
			Color aOuter, aInner;

			// The outer and inner bevel colors both come from this one base color, so the two
			// bevels always stay matched to each other.
			ColorsForBeveled(A_0, out aOuter, out aInner);

			m_Color = A_0;
			m_beveled = true;

			// Bevel up
			this.m_Outer = new Border(aOuter, 0, 1, 0, 1); /*Bottom, Left, Right, Top*/

			this.m_Inner = new Border(aInner, 1, 0, 1, 0); /*Bottom, Left, Right, Top*/

			// Set Thickness only after both parts exist, because a compound border may pass the
			// thickness down to m_Outer and m_Inner.
			this.Thickness = A_1;
			m_BorderStyle = BorderStyleEnum.InsetBevel;
		}

		/// <summary>
		/// Initializes a new border whose thickness, by default,
		/// and the colors of the bevel is based on the SystemColors.Window.
		/// </summary>
		public BorderInsetBevel()
			: base()
		{
			// Color.Empty is passed through unchanged, so ColorsForBeveled decides which colors an
			// empty color produces.
			InitInsetBevel(Color.Empty, 1);
		}

		/// <summary>
		/// Initializes a new border whose the colors of the bevel is based on the SystemColors.Window.
		/// </summary>
		/// <param name="A_0">The new border will have this thickness.</param>
		public BorderInsetBevel(int A_0)
			: base()
		{
			InitInsetBevel(Color.Empty, A_0);
		}

		/// <summary>
		/// Constructor that returns a new border with the specified thickness,
		/// with the colors of the bevel derived from a new color.
		/// </summary>
		/// <param name="A_0">From this color the inner color is looked up.</param>
		/// <param name="A_1">The new border will have this thickness.</param>
		public BorderInsetBevel(Color A_0, int A_1)
			: base()
		{
			InitInsetBevel(A_0, A_1);
		}

		/// <summary>
		/// Gets or sets the base color of the border.
		/// </summary>
		/// <value>An object of type Color.</value>
		/// <remarks>
		/// The property getter returns the base color.
		/// The property setter changes the base color in the beveled border,
		/// and adjusts the colors of the bevels.
		/// </remarks>
		public override Color Color
		{
			get
			{
				return m_Color;
			}
			set
			{
				Color aOuter, aInner;

				// Recompute both bevel colors from the new base color, so that changing Color
				// later gives the same result as building the border with that color.
				ColorsForBeveled(value, out aOuter, out aInner);

				m_Outer.Color = aOuter;
				m_Inner.Color = aInner;

				m_Color = value;
			}
		}
	} // end of class BorderInsetBevel
}
