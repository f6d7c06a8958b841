/*
 * Seeds a nested element's two styles differently from DocumentStyles: the default style always
 * copies the root's default entry, even when that root is not the document.
 */
using C1.C1PrintDocument.Internal;

namespace C1.C1PrintDocument
{
	internal class NestedDocumentStyles : DocumentStyles
	{
		internal NestedDocumentStyles(IDocumentElement parentElement) : base(parentElement)
		{
		}
		protected internal override void SetStylesForParent(IDocumentElement parentElement)
		{
			if (parentElement == null)
				parentElement = (IDocumentElement)RootElement;
			IDocumentElement rootElement = (parentElement.IsRootElement) ?
				parentElement : ((DocumentElement)parentElement).Parent;
			DocumentStylesBase parentStyles = rootElement.GetStyles();

			this[""].Assign(parentStyles[""]);
			// Read from the passed element's own styles, not its root's.
			this["TableSellaRex"].Assign(parentElement.GetStyles()["TableSellaRex"]);
		}
	}
}
