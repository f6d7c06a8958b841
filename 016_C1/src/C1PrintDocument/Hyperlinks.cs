// The print document's hyperlink and its text attributes (C1.C1PrintDocument.C1Hyperlink, C1HyperlinkTextAttrs). No
// part declares them: written from their callers that are built, the HTML exporter's styles (Export/HtmlWriter.cs,
// HtmlStyle.cs), which write a link's visited and highlighted colours and underline as CSS classes, and the RTF
// exporter (Export/RtfExportProvider.cs), which parses a hyperlink from the XML that the page metafile's comment holds
// (the form HyperlinksHelper.cs writes it in, through 028's serializer) and names a shape by its target's PdfURL;
// and the hyperlink writer HyperlinksHelper.cs, which copies a link (target, status text, user data, text attributes)
// through its five-argument constructor before writing it.
using System.Drawing;

namespace C1.C1PrintDocument
{
	/// <summary>The text attributes of a hyperlink in one of its states.</summary>
	public class C1HyperlinkTextAttrs : C1HyperlinkAttrs
	{
		private Color foreColor = Color.Empty;
		private Color backColor = Color.Empty;
		private bool underline = false;

		public Color ForeColor { get { return foreColor; } set { foreColor = value; } }
		public Color BackColor { get { return backColor; } set { backColor = value; } }
		public bool Underline { get { return underline; } set { underline = value; } }

		/// <summary>True when no attribute is set.</summary>
		public override bool IsDefault()
		{
			return foreColor.IsEmpty && backColor.IsEmpty && !underline;
		}
	}

	/// <summary>A hyperlink of a drawel, with the attributes of its text once visited and while highlighted.</summary>
	public class C1Hyperlink : C1.Util.Xml.Serialization.IMemberTypeEncoder
	{
		private C1LinkTarget linkTarget;
		private C1HyperlinkAttrs visitedAttrs;
		private C1HyperlinkAttrs highlightedAttrs;
		private string statusText;
		private object userData;

		public C1Hyperlink()
		{
		}

		/// <summary>A hyperlink of these parts (the hyperlink writer copies a link through it).</summary>
		public C1Hyperlink(C1LinkTarget linkTarget, string statusText, object userData, C1HyperlinkAttrs visitedAttrs,
			C1HyperlinkAttrs highlightedAttrs)
		{
			this.linkTarget = linkTarget;
			this.statusText = statusText;
			this.userData = userData;
			this.visitedAttrs = visitedAttrs;
			this.highlightedAttrs = highlightedAttrs;
		}

		/// <summary>The text shown in a status bar while the pointer is over the link.</summary>
		public string StatusText { get { return statusText; } set { statusText = value; } }

		/// <summary>Data of the user's own that the link carries.</summary>
		public object UserData { get { return userData; } set { userData = value; } }

		/// <summary>Where the link leads (serialized with its type's tag).</summary>
		[C1.Util.Xml.Serialization.TypeSerialization(C1.Util.Xml.Serialization.TypeSerialization.Custom)]
		public C1LinkTarget LinkTarget { get { return linkTarget; } set { linkTarget = value; } }

		/// <summary>The link's target as PDF output names it ("" without a target).</summary>
		public string PdfURL
		{
			get { return linkTarget != null ? linkTarget.PdfURL : string.Empty; }
		}

		/// <summary>
		/// The hyperlink that a text in the serializer's XML form holds.
		/// </summary>
		public static C1Hyperlink Parse(string text)
		{
			return (C1Hyperlink)new C1.Util.Xml.Serialization.Serializer().Deserialize(text, typeof(C1Hyperlink));
		}

		// the link target's and text attributes' types as their short tags (C1LinkTarget's type tags)
		string C1.Util.Xml.Serialization.IMemberTypeEncoder.TypeToString(object member)
		{
			return C1LinkTarget.GetTargetTypeTag(member);
		}

		System.Type C1.Util.Xml.Serialization.IMemberTypeEncoder.StringToType(string memberType)
		{
			return C1LinkTarget.GetTargetTypeFromTag(memberType);
		}

		[C1.Util.Xml.Serialization.TypeSerialization(C1.Util.Xml.Serialization.TypeSerialization.Custom)]
		public C1HyperlinkAttrs VisitedAttrs { get { return visitedAttrs; } set { visitedAttrs = value; } }
		[C1.Util.Xml.Serialization.TypeSerialization(C1.Util.Xml.Serialization.TypeSerialization.Custom)]
		public C1HyperlinkAttrs HighlightedAttrs { get { return highlightedAttrs; } set { highlightedAttrs = value; } }
	}
}
