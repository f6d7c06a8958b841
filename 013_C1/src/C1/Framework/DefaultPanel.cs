/*
 * Container whose constructors accept an optional style; parameterless form passes null.
 */
using Markup.Framework.Html;


namespace C1.Framework
{
	internal class DefaultPanel : ContainerBase
	{
		public DefaultPanel (HtmlAttributes style):base (style, false)
		{
		}
		public DefaultPanel ():this (null)
		{
		}
	}
}
