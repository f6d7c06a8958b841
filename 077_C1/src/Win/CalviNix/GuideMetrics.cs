/*
 * A sequential-layout struct of five int fields, Left, Top, Width, Height and Spacing, plus a line
 * Color; as a value type, each assignment copies all six fields.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct GuideMetrics
	{
		internal int Left;
		internal int Top;
		internal int Width;
		internal int Height;
		internal int Spacing;
		internal Color LineColor;
	}
}
