// The print document's agent interfaces (ICommonAgent and the objects it makes) and what they stand on: the drawel
// interfaces of each kind, PrintHelperBase's page delegates and DefaultPaperSize. No part declares them: written from
// their caller, C1PrintDocument/CommonAgent.cs, through which PrintAsmbProxy makes the drawels a control printer in
// another assembly asks for. The made objects' interfaces carry no members: the agent's callers know no more of them.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.Export;

namespace C1.C1PrintDocument
{
	/// <summary>Makes the print document's objects for a caller that knows them only through interfaces.</summary>
	public interface ICommonAgent
	{
		IC1DocEngine NewC1DocEngine();
		IC1PrintDocument NewC1PrintDocument();
		IC1PrintDocument NewC1PrintDocument(string ispName);
		IDrawel NewDrawel(Type type);
		IExportProviders AvailableExportProviders { get; }
		IPrintHelper NewPrintHelper(IC1PrintDocument c1PD);
		IPrintHelper NewPrintHelper(IC1DocEngine c1DE);
		IPrintHelper NewPrintHelper(PrintHelperBase.GetPageImage getPageImage, PrintHelperBase.GetMaxPageNo getMaxPageNo, PrintHelperBase.GetDocumentName getDocumentName);
		PaperSize GetCurrentLocaleDefaultPaperSize();
		PaperSize GetDefaultPaperSize();
		StringFormat GetStringFormat(bool forDrawString, Names.HorzTextAlignment horzTextAlignment, Names.VertTextAlignment vertTextAlignment);
	}

	public interface IC1DocEngine
	{
	}

	public interface IC1PrintDocument
	{
	}

	public interface IPrintHelper
	{
	}

	public interface IImageAlignDef
	{
	}

	public interface ILineDef
	{
	}

	/// <summary>The pages a print helper prints when it has no document: their images, count and name.</summary>
	public class PrintHelperBase
	{
		/// <summary>The image of the page (numbered from 1).</summary>
		public delegate Image GetPageImage(int pageNo);
		/// <summary>The number of the last page.</summary>
		public delegate int GetMaxPageNo();
		/// <summary>The name the print job takes.</summary>
		public delegate string GetDocumentName();
	}

	/// <summary>The paper a document takes when none is set.</summary>
	public static class DefaultPaperSize
	{
		// the regions that print on Letter; the others take A4
		private static readonly string[] letterRegions = { "US", "CA", "MX", "PR", "PH", "CL", "CO", "VE" };

		public static PaperSize GetCurrentLocaleDefaultPaperSize()
		{
			string name = CultureInfo.CurrentCulture.Name;
			string region = name.Length > 0 && !CultureInfo.CurrentCulture.IsNeutralCulture ? new RegionInfo(name).TwoLetterISORegionName : "";
			PaperSize size = Array.IndexOf(letterRegions, region) >= 0 ? new PaperSize("Letter", 850, 1100) : new PaperSize("A4", 827, 1169);
			size.RawKind = (int)(size.PaperName == "Letter" ? PaperKind.Letter : PaperKind.A4);
			return size;
		}

		/// <summary>The default printer's paper; the locale's when there is no printer.</summary>
		public static PaperSize GetDefaultPaperSize()
		{
			PrinterSettings printer = new PrinterSettings();
			return printer.IsValid ? printer.DefaultPageSettings.PaperSize : GetCurrentLocaleDefaultPaperSize();
		}
	}
}

namespace C1.C1PrintDocument.Export
{
	public interface IExportProviders
	{
	}
}

namespace C1.C1PrintDocument.DocEngine.Src
{
	public interface IDrawelGraphPathSet : IDrawel
	{
	}

	public interface IDrawelMarkup : IDrawel
	{
	}

	public interface IDrawelOwnerDraw : IDrawel
	{
	}

	public interface IDrawelPolygon : IDrawel
	{
	}

	public interface IDrawelRoot : IDrawel
	{
	}

	public interface IDrawelText : IDrawel
	{
	}
}
