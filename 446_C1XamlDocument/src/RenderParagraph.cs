/*
 * A text render object whose inline content lives in a lazily created collection owned by the
 * paragraph.
 */
using System.ComponentModel;

namespace C1.Xaml.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderParagraph : RenderTextBase, IDocumentObjectOwner
	{
		private RenderParagraphObjectCollection _content;

		public override object CreateSame()
		{
			return new RenderParagraph();
		}

		public override void AssignFrom(object source)
		{
			base.AssignFrom(source);

			RenderParagraph p = source as RenderParagraph;

			if (p != null)
			{
				// A source without content drops this side's collection reference. Otherwise the
				// content is copied into this side's own collection, which is created on demand.
				if (p._content == null)
					_content = null;
				else
					Content.AssignFrom(p.Content);
			}
		}

		public bool HasContent
		{
			// Reads the field, so asking does not create the collection.
			get { return _content == null ? false : _content.Count > 0; }
		}

		public RenderParagraphObjectCollection Content
		{
			get
			{
				if (_content == null)
					_content = new RenderParagraphObjectCollection() { Owner = this };

				return _content;
			}
		}

		BeldaTor IDocumentObjectOwner.Document
		{
			get { return this.Document; }
		}
	}
}
