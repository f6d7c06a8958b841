/*
 * Exposes a link's Hyperlink and BookmarkLink expressions as delegates. GetProps lists them so
 * that each array position equals the matching c_ constant, 0 and 1.
 */
#pragma warning disable 1591
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ActionHostBase : ExpressionHostBase
	{
		internal const int c_Hyperlink = 0;
		internal const int c_BookmarkLink = 1;

		//********************************************************************
		// Public/internal interface
		public abstract object Hyperlink();

		public abstract object BookmarkLink();

		internal override GetPropertyValue[] GetProps()
		{
			return new GetPropertyValue[]
			    {
			        Hyperlink,
			        BookmarkLink
			    };
		}
	}
}
#pragma warning restore 1591
