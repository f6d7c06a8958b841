// The value structs that the EMF record layouts of src/Interop/Win32 (C1.Win.C1PrintPreview_Ej_73cca656.cs) are made
// of. No part declares them: written from the records that hold them, each the Win32 type at that place of a GDI
// record. BoundsProvider is RECTL: ContextSubRecord, the body of EMREXTTEXTOUTW (rclBounds, iGraphicsMode, exScale,
// eyScale, emrtext), begins with it, and the preview's page hyperlinks (ClassPage.cs) read a text's bounds through
// its GetBounds. Size2 is POINTL: EMRTEXT's ptlReference (ContextRecord), EMRARC's ptlStart and ptlEnd (TripleRecord).
// Bounds is SIZEL: EMRFRAMERGN's szlStroke after rclBounds, cbRgnData and ihBrush (PentRecord). Attributes is PANOSE,
// the ten bytes that end EXTLOGFONTW after elfVendorId and elfCulture (the font records). Vector, a record's origin
// and extent (LinkRecord), is a pair of 32-bit coordinates as POINTL is.
using System.Drawing;

namespace Interop.Win32
{
	internal struct BoundsProvider
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;

		/// <summary>
		/// The bounds as a rectangle. GDI's bounds include their right and bottom edges; bounds that enclose nothing
		/// (right before left, as a record that draws nothing has them) give an empty rectangle.
		/// </summary>
		public void GetBounds(ref Rectangle rect)
		{
			if (Right < Left || Bottom < Top)
				rect = Rectangle.Empty;
			else
				rect = Rectangle.FromLTRB(Left, Top, Right + 1, Bottom + 1);
		}
	}

	internal struct Size2
	{
		public int X;
		public int Y;
	}

	internal struct Bounds
	{
		public int Width;
		public int Height;
	}

	internal struct Vector
	{
		public int X;
		public int Y;
	}

	internal struct Attributes
	{
		public byte FamilyType;
		public byte SerifStyle;
		public byte Weight;
		public byte Proportion;
		public byte Contrast;
		public byte StrokeVariation;
		public byte ArmStyle;
		public byte Letterform;
		public byte Midline;
		public byte XHeight;
	}
}
