/*
 * Small data holders: a conditional style that pairs a SellaRexFlag condition with a Style and a
 * selected flag, plus two EventArgs types that carry AttributeFlags or a source Style2 to
 * handlers.
 */
using System;

namespace C1.Win.C1TrueDBGrid.Styles
{
	internal class ConditionalStyle
	{
		public SellaRexFlag Condition;
		public Style Appearance;
		public bool Selected = false;

		public ConditionalStyle(SellaRexFlag condition, Style style, bool selected)
		{
			this.Condition = condition;
			this.Appearance = style;
			this.Selected = selected;
		}
	};

	internal class AttributeFlagsEventArgs : System.EventArgs
	{
		internal AttributeFlags Flags;
		internal AttributeFlagsEventArgs(AttributeFlags e)
		{
			Flags = e;
		}

	};
	internal class StyleEventArgs : System.EventArgs
	{
		internal readonly Style2 Source;
		internal StyleEventArgs(Style2 s)
		{
			this.Source = s;
		}
	};
}
