using System.Drawing;

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// Represents a border where an outside bevel and an inside bevel
	/// are drawn in opposite directions.
	/// <para>+-----O-----------#-----           O-+</para>
	/// <para>|     O           #     +------------+  O |</para>
	/// <para>|     O  ##########     |            |  O |</para>
	/// <para>|     O  #              |            |  O |</para>
	/// <para>|     O  +--            |            |  O |</para>
	/// <para>|     O                 |            |  O |</para>
	/// <para>|     O                 +------------+  O |</para>
	/// <para>|     O                                 O |</para>
	/// <para>+-----O---------------------------------O-+</para>
	/// </summary>
	/// <remarks>The border makes any inner content appear embossed into the page.</remarks>
	internal class BorderGroove : BorderMulti
	{
		public BorderGroove()
		{
			// The inset bevel sits outside and the raised bevel inside, which produces a carved-in
			// look. BorderFillet uses the reverse order.
			m_Outer = new BorderInsetBevel();
			m_Inner = new BorderRaisedBevel();
			m_BorderStyle = BorderStyleEnum.Groove;
		}

		public BorderGroove(Color A_0, int A_1)
		{
			// Both halves get the full thickness A_1, so the total width is about twice the
			// thickness that was passed in.
			m_Outer = new BorderInsetBevel(A_0, A_1);
			m_Inner = new BorderRaisedBevel(A_0, A_1);
			m_BorderStyle = BorderStyleEnum.Groove;
		}
	} // end of class BorderGroove
}
