namespace C1.FenleVelClient
{
	// Written from their callers (C1PrintDocument's Clear, PageLayout's comparison).
	internal partial class DocumentPageLayouts
	{
		/// <summary>Back to a new document's layouts: none for the first, odd, even and last pages, a new default.</summary>
		internal void Clear()
		{
			FirstPage = null;
			EvenPages = null;
			OddPages = null;
			LastPage = null;
			Default = new PageLayout();
		}
	}

	internal partial class C1PageSettings
	{
		/// <summary>True when both are null or both hold the same paper, orientation, colour and margins.</summary>
		internal static bool Compare(C1PageSettings a, C1PageSettings b)
		{
			if (a == null || b == null)
				return a == b;
			return a.PaperKind == b.PaperKind && a.UsePrinterPaperSize == b.UsePrinterPaperSize
				&& a.Landscape == b.Landscape && a.Color == b.Color
				&& a.Width == b.Width && a.Height == b.Height
				&& a.LeftMargin == b.LeftMargin && a.TopMargin == b.TopMargin
				&& a.RightMargin == b.RightMargin && a.BottomMargin == b.BottomMargin;
		}
	}
}
