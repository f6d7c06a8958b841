/*
 * Declares combinable font style bit flags, where Regular (zero) means no flags are set.
 */
using System;

namespace C1.Xaml.Sparkline.Util
{
}

namespace System.Drawing
{
	[Flags]
	enum FontStyle
	{
		Regular = 0,
		Bold = 1,
		Italic = 2,
		Underline = 4,
		Strikeout = 8
	}
}
