// The hyperlink targets of the print document (C1.C1PrintDocument.C1LinkTargetAnchor, C1LinkTargetExternalAnchor,
// C1LinkTargetFile, C1LinkTargetPage). No part declares them in this namespace: written from their callers (the type
// tags of C1LinkTarget.cs, the hyperlink reader of EmfHyperlinksAndAnchorsHelper.cs, which makes a file target of a
// file name, and the exporters that read a target's PdfURL), with the members of their later version (104_C1's
// C1.FenleVelClient link targets: an anchor's name, a file's name, a page's number); URL and PdfURL, the abstract
// members of C1LinkTarget, are the link as a URL ("#anchor", "file#anchor", the file's name, "#page=N").
using System;

namespace C1.C1PrintDocument
{
	/// <summary>A link to a named anchor in the same document.</summary>
	public class C1LinkTargetAnchor : C1LinkTarget
	{
		private string anchorName;

		public C1LinkTargetAnchor()
		{
		}

		public C1LinkTargetAnchor(string anchorName)
		{
			this.anchorName = anchorName;
		}

		public string AnchorName
		{
			get { return anchorName != null ? anchorName : string.Empty; }
			set { anchorName = value; }
		}

		public override string URL
		{
			get { return "#" + AnchorName; }
		}

		public override string PdfURL
		{
			get { return URL; }
		}

		public override object Clone()
		{
			return new C1LinkTargetAnchor(anchorName);
		}
	}

	/// <summary>A link to a named anchor in another document.</summary>
	public class C1LinkTargetExternalAnchor : C1LinkTargetAnchor
	{
		private string documentFileName;

		public C1LinkTargetExternalAnchor()
		{
		}

		public C1LinkTargetExternalAnchor(string documentFileName, string anchorName)
			: base(anchorName)
		{
			this.documentFileName = documentFileName;
		}

		public string DocumentFileName
		{
			get { return documentFileName != null ? documentFileName : string.Empty; }
			set { documentFileName = value; }
		}

		public override string URL
		{
			get { return DocumentFileName + "#" + AnchorName; }
		}

		public override object Clone()
		{
			return new C1LinkTargetExternalAnchor(documentFileName, AnchorName);
		}
	}

	/// <summary>A link to a file or a URL, opened by the shell.</summary>
	public class C1LinkTargetFile : C1LinkTarget
	{
		private string fileName;

		public C1LinkTargetFile()
		{
		}

		public C1LinkTargetFile(string fileName)
		{
			this.fileName = fileName;
		}

		public string FileName
		{
			get { return fileName != null ? fileName : string.Empty; }
			set { fileName = value; }
		}

		public override string URL
		{
			get { return FileName; }
		}

		public override string PdfURL
		{
			get { return FileName; }
		}

		public override object Clone()
		{
			return new C1LinkTargetFile(fileName);
		}
	}

	/// <summary>A link to a page of the same document, by its number.</summary>
	public class C1LinkTargetPage : C1LinkTarget
	{
		private int pageNo;

		public C1LinkTargetPage()
		{
		}

		public C1LinkTargetPage(int pageNo)
		{
			this.pageNo = pageNo;
		}

		public int PageNo
		{
			get { return pageNo; }
			set { pageNo = value; }
		}

		public override string URL
		{
			get { return "#page=" + pageNo; }
		}

		public override string PdfURL
		{
			get { return URL; }
		}

		public override object Clone()
		{
			return new C1LinkTargetPage(pageNo);
		}
	}
}
