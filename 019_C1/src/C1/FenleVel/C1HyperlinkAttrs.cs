/*
 * Abstract base for hyperlink attribute sets; as written it always reports itself as default and
 * resolves to itself, ignoring the source argument.
 */
using System.Resources;
using System.Drawing.Printing;
using System.Drawing.Imaging;

using C1.Win;
using C1.Util;
using C1.Util.Win;

namespace C1.FenleVel
{
	public abstract class C1HyperlinkAttrs
	{
		public C1HyperlinkAttrs()
		{
		}

		protected virtual bool IsDefault()
		{
			return true;
		}

		internal virtual C1HyperlinkAttrs ResolveAttributes(C1HyperlinkAttrs src)
		{
			return this;
		}
	}
}
