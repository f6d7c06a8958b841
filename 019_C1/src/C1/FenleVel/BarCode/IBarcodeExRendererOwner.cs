/*
 * Supplies a barcode renderer with its options, font, color, text and code style.
 */
using C1.BarCode;
using System.Drawing;

namespace C1.FenleVel.BarCode
{
	internal interface IBarcodeExRendererOwner
	{
		BarcodeOptions Options { get;}
		Font Font { get;}
		Color ForeColor { get;}
		string Text { get;}
		CodeType CodeStyle { get; }
	}
}
