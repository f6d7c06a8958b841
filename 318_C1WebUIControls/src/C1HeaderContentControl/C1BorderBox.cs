/*
 * Holds a pair of integer amounts, one vertical and one horizontal.
 */
namespace C1.Web.UI.Controls.C1HeaderContentControl
{
	internal class C1BorderBox
	{
		internal int vertical;
		internal int horizontal;
		internal C1BorderBox( int vertical, int horizontal )
		{
			this.vertical = vertical;
			this.horizontal = horizontal;
		}
	}
}
