using System;
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// Represents a two line border.
	/// <para>+-------------------------------+</para>
	/// <para>|  +-----------------------+    |</para>
	/// <para>|  |                       |    |</para>
	/// <para>|  |                       |    |</para>
	/// <para>|  |                       |    |</para>
	/// <para>|  +-----------------------+    |</para>
	/// <para>+-------------------------------+</para>
	/// </summary>
	/// <remarks>The border is repeated twice with a space between them.</remarks>
	internal class BorderDouble : BorderMulti
	{
		public BorderDouble(Color A_0, int A_1)
		{
			// The gap between the two lines is the same as the stroke width.
			InitializeLevels(A_0, 2, A_1, A_1);
			m_BorderStyle = BorderStyleEnum.Double;
		}

		public BorderDouble(Color A_0, int A_1, int A_2)
		{
			// A_1 is the width of each line and A_2 is the width of the gap between them.
			InitializeLevels(A_0, 2, A_1, A_2);
			m_BorderStyle = BorderStyleEnum.Double;
		}
	} // end of class BorderDouble
}
