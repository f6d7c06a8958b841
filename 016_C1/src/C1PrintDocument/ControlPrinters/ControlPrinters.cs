// The print document's control printers (C1.C1PrintDocument.ControlPrinters) and the drawel interfaces a printer
// fills (IDrawel, IDrawelArea, IDrawelImage). No part declares them: written from their callers, RenderControlSmart.cs
// (ControlSliceRenderer, C1PrintDocument.CanPrintControl) and the charts' printers (072's baseChart.GetPrinter and
// C1PrintChart, which ask PrintAsmbProxy for the drawels). A control that is IC1ControlPrintable is printed by its own
// printer's drawels; another control as its screen image.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.C1PrintDocument.ControlPrinters;
using C1.C1PrintDocument.DocEngine.Src;
using C1.Util;

namespace C1.C1PrintDocument.ControlPrinters
{
	/// <summary>What the document hands a control printer before it asks for portions.</summary>
	public class ControlPrintInfoBase
	{
	}

	/// <summary>A control that prints itself into the print document through its printer.</summary>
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
			out double generatedHeightMm, out double generatedWidthMm, out IDrawel drawel, out bool finished);
	}
}

namespace C1.C1PrintDocument.DocEngine.Src
{
	/// <summary>A drawel as a control printer sees it: its size as length strings ("100%parent", "300Pixel").</summary>
	public interface IDrawel : ITreeNode
	{
		string Width { set; }
		string Height { set; }
	}

	/// <summary>A drawel that stacks child drawels ("block,ttb").</summary>
	public interface IDrawelArea : IDrawel
	{
		Font Font { set; }
		string Stack { set; }
		void AppendChild(IDrawel child);
	}

	/// <summary>A drawel that shows an image.</summary>
	public interface IDrawelImage : IDrawel
	{
		Image Image { set; }
		C1.C1PrintDocument.Util.C1DImageAlign ImageAlign { get; set; }
	}
}

namespace C1.C1PrintDocument
{
	/// <summary>Makes, for a control printer in another assembly, the document's drawel of an interface type, through the
	/// print document's agent.</summary>
	public static class PrintAsmbProxy
	{
		private static readonly ICommonAgent agent = new CommonAgent();

		public static IDrawel NewDrawel(Type drawelType)
		{
			return agent.NewDrawel(drawelType);
		}
	}

	/// <summary>
	/// The drawels of a control for RenderControlSmart: those of its printer when it is IC1ControlPrintable, else an
	/// image of it as the screen shows it; measuredHeightMm is the height they take.
	/// </summary>
	internal class ControlSliceRenderer
	{
		private readonly Control control;
		private readonly int widthPx;
		public bool ClientAreaOnly;
		public double measuredHeightMm;

		/// <param name="widthPx">The width to print in, in pixels; -1 for the control's own width.</param>
		public ControlSliceRenderer(Control control, int widthPx)
		{
			this.control = control;
			this.widthPx = widthPx;
		}

		public void GetControlSmartImage(double availableHeightMm, out IDrawel drawel)
		{
			IC1ControlPrintable printable = control as IC1ControlPrintable;
			if (printable != null)
			{
				IC1ControlPrinter printer = printable.GetPrinter();
				printer.Initialize(new ControlPrintInfoBase());
				// the control's own size at most (the document asks with an unbounded height)
				double widthMm = LengthUnit.Convert(widthPx < 0 ? control.Width : widthPx, LengthUnit.Units.Pixel, LengthUnit.Units.mm);
				double heightMm = Math.Min(availableHeightMm, LengthUnit.Convert(control.Height, LengthUnit.Units.Pixel, LengthUnit.Units.mm));
				double generatedWidthMm;
				bool finished;
				printer.GeneratePortion(true, heightMm, widthMm, out measuredHeightMm, out generatedWidthMm, out drawel, out finished);
				return;
			}
			// the image at the screen's size of the control, as the render object measures it
			DrawelImage image = new DrawelImage("ControlImage");
			image.Image = C1PrintDocument.GetControlImage(control, ClientAreaOnly);
			measuredHeightMm = image.Image.Height * 25.4 / Util.GraphicsUtil.ScreenDpiY;
			image.Width = new RelativeLength((float)(image.Image.Width * 25.4 / Util.GraphicsUtil.ScreenDpiX), LengthUnit.Units.mm);
			image.Height = new RelativeLength((float)measuredHeightMm, LengthUnit.Units.mm);
			drawel = image;
		}
	}
}
