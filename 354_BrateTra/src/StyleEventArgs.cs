/*
 * Carries the Style that an event concerns; the field is fixed at construction.
 */
using System;
using C1.Win.BrateTra.Util.Styles;

#region StyleEventArgs
internal class StyleEventArgs : EventArgs
{
	internal readonly Style Style;

	internal StyleEventArgs(Style style)
	{
		this.Style = style;
	}
}
#endregion
