// Stand-in for the maker's print document engine (C1.C1PrintDocument), which stands in no part: the control-printer
// interfaces a chart implements (IC1ControlPrintable, IC1ControlPrinter) so that a document can lay it out, and the
// document objects (drawels) and units the chart's printer (C1PrintChart in 072_C1Win) builds: an area it appends
// an image to, the image with its size and alignment, and the conversion between pixels and millimetres (at the
// screen's 96 dpi). Called members only; no document is laid out or printed here.
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument
{
	/// <summary>A control that a document can print hands out its printer.</summary>
	public interface IC1ControlPrintable
	{
		C1.C1PrintDocument.ControlPrinters.IC1ControlPrinter GetPrinter();
	}

	/// <summary>A document element.</summary>
	public interface IDrawel
	{
		string Width { get; set; }
		string Height { get; set; }
	}

	/// <summary>An element holding others, stacked as its Stack says.</summary>
	public interface IDrawelArea : IDrawel
	{
		Font Font { get; set; }
		string Stack { get; set; }
		IList<IDrawel> Children { get; }
		void AppendChild(IDrawel child);
	}

	/// <summary>An image element.</summary>
	public interface IDrawelImage : IDrawel
	{
		Image Image { get; set; }
		C1DImageAlign ImageAlign { get; set; }
	}

	/// <summary>How an image sits in its element.</summary>
	public class C1DImageAlign
	{
		public bool Fit { get; set; }
		public Names.ImageAlignment AlignHorz { get; set; }
		public Names.ImageAlignment AlignVert { get; set; }
	}

	/// <summary>Creates the document elements by their interface.</summary>
	public static class PrintAsmbProxy
	{
		public static object NewDrawel(Type type)
		{
			if (type == typeof(IDrawelArea)) return new DrawelArea();
			if (type == typeof(IDrawelImage)) return new DrawelImage();
			throw new ArgumentException("No document element for " + type.Name);
		}

		class Drawel : IDrawel
		{
			public string Width { get; set; }
			public string Height { get; set; }
		}

		class DrawelArea : Drawel, IDrawelArea
		{
			readonly List<IDrawel> children = new List<IDrawel>();
			public Font Font { get; set; }
			public string Stack { get; set; }
			public IList<IDrawel> Children { get { return children; } }
			public void AppendChild(IDrawel child) { children.Add(child); }
		}

		class DrawelImage : Drawel, IDrawelImage
		{
			public Image Image { get; set; }
			public C1DImageAlign ImageAlign { get; set; }
		}
	}

	/// <summary>Lengths in the document's units.</summary>
	public static class LengthUnit
	{
		/// <summary>The units; a unit's name follows a number in a length string ("12Pixel").</summary>
		public enum Units { Pixel, Millimeter }

		const double PixelsPerInch = 96.0, MillimetersPerInch = 25.4;

		public static double Convert(double value, Units from, Units to)
		{
			if (from == to) return value;
			return from == Units.Pixel ? value / PixelsPerInch * MillimetersPerInch : value / MillimetersPerInch * PixelsPerInch;
		}
	}
}

namespace C1.C1PrintDocument.DocEngine.Src
{
	public static class Names
	{
		public enum ImageAlignment { Near, Center, Far }
	}
}

namespace C1.C1PrintDocument.ControlPrinters
{
	/// <summary>What the document gets from the control before laying it out.</summary>
	public class ControlPrintInfoBase
	{
	}

	/// <summary>Prints a control into a document: its size and its content, portion by portion.</summary>
	public interface IC1ControlPrinter
	{
		void Initialize(ControlPrintInfoBase info);
		double WidthMm { get; }
		double HeightMm { get; }
		event EventHandler WidthChanged;
		event EventHandler HeightChanged;
		void GeneratePortion(bool generateAll, double availableHeightMm, double availableWidthMm,
			out double generatedHeightMm, out double generatedWidthMm, out IDrawel drawel, out bool finished);
	}
}
