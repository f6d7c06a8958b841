/*
 * Default is zero and None is 1, then six line styles numbered 2 to 7.
 */
using System;

namespace C1.FendaRio.Rdl2008
{
	public enum BorderStyle
	{
		Default = 0,
		None,
		Dotted,
		Dashed,
		Solid,
		Double,
		DashDot,
		DashDotDot
	}
}
