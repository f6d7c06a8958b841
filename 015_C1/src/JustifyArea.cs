/*
 * Provides line and range types for two text layouts: one measured in double units through GDI+,
 * and one in int units. Each line's CreateRange builds a text range for formatted-text items and
 * an object range for anything else. In UpdateExtent, a range computes its vertical Offset from
 * the line's baseline or bottom, depending on normal, superscript or subscript position, and
 * widens the running top and bottom bounds passed by reference. Double text ranges can hold tab
 * stops that MeasureText applies. Object ranges draw their embedded object clipped to given
 * bounds.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using C1.FenleVel;
using C1.FenleVel.Util;

#region DoubleText
internal partial class DoubleText : C1TextBase<double>
{
	#region LineTextRange

	public class DoubleTextLine : C1TextBase<double>.Line
	{
		public DoubleTextLine(int start, int length, int width, int height, bool lastLine) : base(start, length, width, height, lastLine) {}

		/// <inheritdoc />
		#region Protected Methods (1) 

protected override TextRangeBase CreateRange(TextItemBase item, int start, int length)
{
// Any item that is not DoubleFormattedText is treated as an embedded object, and its range takes
// only a start, with no length.
if (item is DoubleFormattedText) { return new DoubleTextRange(item, start, length); }
return new DoubleObjectRange(item, start);
}

        #endregion Protected Methods 
	}

	public class DoubleTextRange : C1TextBase<double>.LineTextRange
    {
		private TabStops tabStops;
		private double scriptOffset;

		public DoubleTextRange(TextItemBase item, int start, int length) : base(item, start, length) {}

        #region Public Methods (4) 

/// <summary>
/// The TabStops collection is created on the first added stop, and each stop is narrowed to float
/// before storing.
/// </summary>
public void AddTabStop(int tabStopIndex, double tabStop, char tabAlignment)
{
if (tabStops == null) tabStops = new TabStops();
tabStops.Add(tabStopIndex, (float)tabStop, tabAlignment);
}
public override void Arrange(C1TextBase<double>.Line line, C1TextBase<double> text)
{
}
public override void UpdateExtent(C1TextBase<double>.Line line, ref double top, ref double bottom)
{
// Normal text aligns its ascent with the line baseline, superscript sits at minus the line gap,
// and subscript aligns its bottom with the line bottom. Any other position leaves Offset as it
// was.
switch (TextItem.TextPosition)
{
case TextPositionEnum.Normal:
Offset = line.Baseline - Ascent;
break;
case TextPositionEnum.Superscript:
Offset = -TextItem.LineGap;
break;
case TextPositionEnum.Subscript:
Offset = line.Bottom - ScriptHeight;
break;
}
// Example: with top 0 and bottom 10, an Offset of -2 and a ScriptHeight of 8 give top -2 while
// bottom stays 10.
if (DoubleComparer.Less(Offset, top)) top = Offset;
if (DoubleComparer.Greater(Offset + ScriptHeight, bottom)) bottom = Offset + ScriptHeight;
}
/// <summary>
/// Takes length characters starting at the line start plus this range's start. Spaces in the
/// replaceStart/replaceCount span become tabs, so the tab stops set those gaps. The shared
/// MeasureFormat is copied only when tab stops exist, and only that copy is disposed, which leaves
/// the shared format unchanged. An int.MaxValue layout width keeps the measured string on one line.
/// </summary>
public double MeasureText(DoubleText text, DoubleTextLine line, int length, int replaceStart, int replaceCount)
{
	StringBuilder sb = new StringBuilder(text.GetText(line.StartIndex + Start, length));
	sb.Replace(' ', '\t', replaceStart, replaceCount);
	#region Apply TabStops
	StringFormat format = MeasureFormat;
	if (tabStops != null)
	{
		format = new StringFormat(MeasureFormat);
		format.SetTabStops(0, tabStops.Positions);
	}
	try
	{
		return text.MeasureGraphics.MeasureString(sb.ToString(), TextItem.ScriptFont, int.MaxValue, format).Width;
	}
	finally
	{
		if (format != MeasureFormat) format.Dispose();
	}
	#endregion
}
/// <summary>
/// The cast holds for ranges built by CreateRange, which creates this type only for
/// DoubleFormattedText items.
/// </summary>
public DoubleFormattedText TextItem { get { return (DoubleFormattedText)base.Item; } }
public double ScriptOffset { get { return scriptOffset; } set { scriptOffset = value; } }
public override double RangeHeight { get { return TextItem.ScriptFontHeight; } }
public override double RangeAscent { get { return TextItem.ScriptFontAscent; } }
        #endregion Public Methods 
	}

	public class DoubleObjectRange : C1TextBase<double>.LineObjectRange
	{
		public DoubleObjectRange(TextItemBase item, int start) : base(item, start) {}
		#region Public Methods (3)

public override void Arrange(C1TextBase<double>.Line line, C1TextBase<double> text)
{
}
/// <summary>
/// Object ranges always sit on the baseline; there is no superscript or subscript case.
/// </summary>
public override void UpdateExtent(C1TextBase<double>.Line line, ref double top, ref double bottom)
{
Offset = line.Baseline - Ascent;
if (DoubleComparer.Less(Offset, top)) top = Offset;
if (DoubleComparer.Greater(Offset + Height, bottom)) bottom = Offset + Height;
}
/// <summary>
/// The clip is intersected with the bounds while drawing. The saved region is restored and disposed
/// in finally, even if Draw throws.
/// </summary>
public void DrawWithClip(DoubleText text, DoubleTextLine line, Graphics graphics, RectangleD bounds)
{
	System.Drawing.Region clip = graphics.Clip;
	try
	{
		graphics.SetClip(bounds.ToRectangleF(), CombineMode.Intersect);
		Item.EmbeddedObject.Draw(graphics, bounds.TopLeft, bounds.TopRight, bounds.BottomRight, bounds.BottomLeft);
	}
	finally
	{
		graphics.Clip = clip;
		clip.Dispose();
	}
}
public double ObjectWidth { get { return Item.Width; } }
		#endregion
	}
    #endregion
}
#endregion

internal partial class IntText : C1TextBase<int>
{
    #region LineTextRange

	public class IntTextLine : C1TextBase<int>.Line
    {
		public IntTextLine(int start, int length, int width, int height, bool lastLine) : base(start, length, width, height, lastLine) {}

        #region Protected Methods (1)

protected override TextRangeBase CreateRange(TextItemBase item, int start, int length)
{
if (item is IntFormattedText)
{
return new IntTextRange(item, start, length);
}
return new IntObjectRange(item, start);
}
        #endregion Protected Methods
    }

    public class IntTextRange : C1TextBase<int>.LineTextRange
    {
		public IntTextRange(TextItemBase item, int start, int length) : base(item, start, length) {}

        #region Public Methods (2)

public override void Arrange(C1TextBase<int>.Line line, C1TextBase<int> text)
{
}
/// <summary>
/// Same placement rules as the double version, but comparing ints directly.
/// </summary>
public override void UpdateExtent(C1TextBase<int>.Line line, ref int top, ref int bottom)
{
switch (TextItem.TextPosition)
{
case TextPositionEnum.Normal:
Offset = line.Baseline - Ascent;
break;
case TextPositionEnum.Superscript:
Offset = -TextItem.LineGap;
break;
case TextPositionEnum.Subscript:
Offset = line.Bottom - ScriptHeight;
break;
}
if (Offset < top) top = Offset;
if (Offset + ScriptHeight > bottom) bottom = Offset + ScriptHeight;
}
public IntFormattedText TextItem { get { return (IntFormattedText)base.Item; } }
public override int RangeHeight { get { return TextItem.ScriptFontHeight; } }
public override int RangeAscent { get { return TextItem.ScriptFontAscent; } }
        #endregion Public Methods
    }

    public class IntObjectRange : C1TextBase<int>.LineObjectRange
    {
		public IntObjectRange(TextItemBase item, int start) : base(item, start) {}

        #region Public Methods (4)

public override void Arrange(C1TextBase<int>.Line line, C1TextBase<int> text)
{
}
public override void UpdateExtent(C1TextBase<int>.Line line, ref int top, ref int bottom)
{
	Offset = line.Baseline - Ascent;
	if (Offset < top) top = Offset;
	if (Offset + Height > bottom) bottom = Offset + Height;
}
/// <summary>
/// Wraps the device context in a Graphics in pixel units and replaces its clip. It then converts
/// the four pixel corners to document units at the text's Dpi on both axes before drawing. The
/// Graphics is disposed on exit.
/// </summary>
internal void DrawToHdc(IntText text, IntPtr hdc, float offsetX, float offsetY, Rectangle clip, Point topLeft, Point topRight, Point bottomRight, Point bottomLeft)
{
	using (Graphics graphics = Graphics.FromHdc(hdc))
	{
		graphics.PageUnit = GraphicsUnit.Pixel;
		graphics.SetClip(clip, CombineMode.Replace);
		PointD docTopLeft = Utils.ConvertPoint((PointD)topLeft, UnitTypeEnum.Pixel, UnitTypeEnum.Document, text.Dpi, text.Dpi, 0f, 0f);
		PointD docTopRight = Utils.ConvertPoint((PointD)topRight, UnitTypeEnum.Pixel, UnitTypeEnum.Document, text.Dpi, text.Dpi, 0f, 0f);
		PointD docBottomRight = Utils.ConvertPoint((PointD)bottomRight, UnitTypeEnum.Pixel, UnitTypeEnum.Document, text.Dpi, text.Dpi, 0f, 0f);
		PointD docBottomLeft = Utils.ConvertPoint((PointD)bottomLeft, UnitTypeEnum.Pixel, UnitTypeEnum.Document, text.Dpi, text.Dpi, 0f, 0f);
		Item.EmbeddedObject.Draw(graphics, docTopLeft, docTopRight, docBottomRight, docBottomLeft);
	}
}
/// <summary>
/// Outputs the one character at Start and a one-element width array, computed by ScaleWidth from
/// Item.Width and the item's font size in points.
/// </summary>
internal void SplitCharacter(IntText text, string source, out string characters, out double[] widths)
{
	characters = source.Substring(Start, 1);
	widths = new double[] { text.ScaleWidth(Item.Width, Item.Style.Font.SizeInPoints) };
}
public int ObjectWidth { get { return Item.Width; } }
        #endregion Public Methods
    }

	#endregion
}
