using System.Drawing;

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// Represents a border with an embossed bevel outside and
	/// a debossed bevel inside.
	/// <para>+-----#-----------O-------------------O-----#-----+</para>
	/// <para>|     #           O                   O     #     |</para>
	/// <para>|     #  +-----+  O  O###############O  O  #     |</para>
	/// <para>|     #  |     |  O  #               #  O  #     |</para>
	/// <para>|     #  |     |  O  #               #  O  #     |</para>
	/// <para>|     #  |     |  O  #               #  O  #     |</para>
	/// <para>|     #  |     |  O  #               #  O  #     |</para>
	/// <para>|     #  |     |  O  O###############O  O  #     |</para>
	/// <para>|     #  |     |  O                   O     #     |</para>
	/// <para>|     #  +-----+  O-------------------O     #     |</para>
	/// <para>|     #                                     #     |</para>
	/// <para>|     #                                     #     |</para>
	/// <para>------#-------------------------------------#------</para>
	/// </summary>
	/// <remarks>The border makes any inner contents appear raised or outdented, depending on where it is used into the page.</remarks>
	internal class BorderFillet : BorderMulti
	{
		public BorderFillet()
		{
			m_Outer = new BorderRaisedBevel();
			m_Inner = new BorderInsetBevel();
			m_BorderStyle = BorderStyleEnum.Fillet;
		}

		public BorderFillet(Color A_0, int A_1)
		{
			// m_Color is stored here; the parameterless constructor leaves it unset.
			m_Color = A_0;
			// The raised bevel sits outside and the inset bevel inside, the reverse of
			// BorderGroove. Each half takes thickness A_1.
			m_Outer = new BorderRaisedBevel(A_0, A_1);
			m_Inner = new BorderInsetBevel(A_0, A_1);
			m_BorderStyle = BorderStyleEnum.Fillet;
		}
	} // end of class BorderFillet
}
