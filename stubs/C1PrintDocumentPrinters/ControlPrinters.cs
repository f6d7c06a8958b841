// Stand-in (not the print document's code): the control-printer interface of the print document, written from the
// chart's callers (baseChart implements IC1ControlPrintable, C1PrintChart implements IC1ControlPrinter and fills an
// area drawel with an image drawel). The document engine that lays drawels out on pages stands in no part; the drawels
// here only hold what the printer sets on them, for a host to read.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.C1PrintDocument.ControlPrinters
{
	/// <summary>What the document hands a control printer before it asks for portions.</summary>
	public class ControlPrintInfoBase
	{
	}

	/// <summary>A control that the print document can print.</summary>
	public interface IC1ControlPrintable
	{
		IC1ControlPrinter GetPrinter();
	}

	/// <summary>Turns a control into drawels, portion by portion.</summary>
	public interface IC1ControlPrinter
	{
		void Initialize(ControlPrintInfoBase info);
		double HeightMm { get; }
		double WidthMm { get; }
		event EventHandler WidthChanged;
		event EventHandler HeightChanged;
		void GeneratePortion(bool generateAll, double availableHeightMm, double availableWidthMm,
			out double generatedHeightMm, out double generatedWidthMm,
			out C1.C1PrintDocument.DocEngine.Src.IDrawel drawel, out bool finished);
	}
}

namespace C1.C1PrintDocument.DocEngine.Src
{
	/// <summary>A drawing element of the document.</summary>
	public interface IDrawel
	{
		string Width { get; set; }
		string Height { get; set; }
	}

	/// <summary>A drawel that stacks child drawels.</summary>
	public interface IDrawelArea : IDrawel
	{
		Font Font { get; set; }
		string Stack { get; set; }
		void AppendChild(IDrawel child);
		IList<IDrawel> Children { get; }
	}

	/// <summary>A drawel that shows an image.</summary>
	public interface IDrawelImage : IDrawel
	{
		Image Image { get; set; }
		C1.C1PrintDocument.C1DImageAlign ImageAlign { get; set; }
	}

	public class Names
	{
		public enum ImageAlignment { Near, Center, Far }
	}
}

namespace C1.C1PrintDocument
{
	using C1.C1PrintDocument.DocEngine.Src;

	/// <summary>How an image sits in its drawel.</summary>
	public class C1DImageAlign
	{
		public bool Fit { get; set; }
		public Names.ImageAlignment AlignHorz { get; set; }
		public Names.ImageAlignment AlignVert { get; set; }
	}

	/// <summary>Length units and their conversion (96 pixels to the inch).</summary>
	public static class LengthUnit
	{
		public enum Units { Pixel, Millimeter, Inch, Point }

		static double PerInch(Units u)
		{
			switch (u)
			{
				case Units.Pixel: return 96.0;
				case Units.Millimeter: return 25.4;
				case Units.Point: return 72.0;
				default: return 1.0;
			}
		}

		public static double Convert(double value, Units from, Units to)
		{
			return value / PerInch(from) * PerInch(to);
		}
	}

	/// <summary>Makes the drawels a printer asks for.</summary>
	public static class PrintAsmbProxy
	{
		public static IDrawel NewDrawel(Type drawelType)
		{
			if (drawelType == typeof(IDrawelArea))
				return new DrawelArea();
			if (drawelType == typeof(IDrawelImage))
				return new DrawelImage();
			throw new ArgumentException("No drawel of type " + drawelType);
		}

		class DrawelArea : IDrawelArea
		{
			readonly List<IDrawel> children = new List<IDrawel>();
			public string Width { get; set; }
			public string Height { get; set; }
			public Font Font { get; set; }
			public string Stack { get; set; }
			public void AppendChild(IDrawel child) { children.Add(child); }
			public IList<IDrawel> Children { get { return children; } }
		}

		class DrawelImage : IDrawelImage
		{
			public string Width { get; set; }
			public string Height { get; set; }
			public Image Image { get; set; }
			public C1DImageAlign ImageAlign { get; set; }
		}
	}
}
