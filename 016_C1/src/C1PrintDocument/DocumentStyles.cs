using System.ComponentModel;
using System.Drawing.Design;
using C1.C1PrintDocument.Internal;

namespace C1.C1PrintDocument
{
    /// <summary>
    /// Contains a collection of <see cref="DocumentStyle"/> objects
    /// for <see cref="C1PrintDocument"/> element.
    /// </summary>
    public class DocumentStyles : DocumentStylesBase
    {
        [C1Description("C1PrintDocument.Resources.ctl", "DocumentStyleCtor0")]
		internal DocumentStyles(C1PrintDocument document) : this((IDocumentElement)document)
		{
		}

		[C1Description("C1PrintDocument.Resources.ctl", "DocumentStyleCtor1")]
		internal DocumentStyles(IDocumentElement parentElement) : base(parentElement)
		{
		}

        protected override void InitStyleList(IDocumentElement parentElement)
		{
			// Cleared first so a repeated call rebuilds exactly the default style and the
			// "TableSellaRex" entry, with no stale keys.
			Styles.Clear();
			Styles.Add("", CreateStyle());
            Styles.Add("TableSellaRex", CreateStyle());

            // set styles for parent
            SetStylesForParent(parentElement);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void SetStylesForParent(IDocumentElement parentElement)
		{
			// A null parent means the styles are taken from the root element.
			if (parentElement == null)
				parentElement = (IDocumentElement)RootElement;
			// Styles are inherited from the nearest root: the element itself when it is a root,
			// otherwise its direct parent.
			IDocumentElement rootElement = (parentElement.IsRootElement) ?
				parentElement : ((DocumentElement)parentElement).Parent;
			DocumentStylesBase parentStyles = rootElement.GetStyles();
			bool isDoc = rootElement is C1PrintDocument;

			// Under the document the default style copies the document default; under any other
			// root it copies that root's table cell style.
			this[""].Assign(parentStyles[isDoc ? "" : "TableSellaRex"]);
			this["TableSellaRex"].Assign(parentStyles["TableSellaRex"]);
		}
    }
}
