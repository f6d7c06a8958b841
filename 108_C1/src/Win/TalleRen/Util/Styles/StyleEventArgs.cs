/*
 * Event arguments that carry the Style a style event refers to.
 */
using System;

namespace C1.Win.TalleRen.Util.Styles
{
	// style event arguments
	internal class StyleEventArgs : EventArgs
	{
		internal readonly Style style;
		internal StyleEventArgs(Style s)
		{
			this.style = s;
		}
	}
}
