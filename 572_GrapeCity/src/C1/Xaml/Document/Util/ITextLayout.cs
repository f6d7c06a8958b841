using System;
using System.Collections.Generic;
#if UWP
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Text;
#elif __ANDROID__
using Android.Graphics;
using PointF = Windows.Foundation.Point;
#elif WPF
using System.Windows;
using System.Windows.Media;
#endif

#if UWP || WPF
using C1FontStyle = C1.Xaml.FontStyle;
using C1FontStretch = C1.Xaml.FontStretch;
using C1FontWeight = C1.Xaml.FontWeight;
using C1Brush = C1.Xaml.Brush;
#endif

#if !NO_SRC_C1SIZE
using C1.Xaml;
#endif
namespace C1.Xaml.Document.Util
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public struct C1TextFormat : IC1TextFormat
    {
        public IC1FontFaceProvider Font { get { return null; } set { } }
        public C1FontStretch FontStretch { get; set; }
        public string FontName { get; set; }
        public C1FontWeight FontWeight { get; set; }
        public C1FontStyle FontStyle { get; set; }
        public float FontSize { get; set; }
        public System.Globalization.CultureInfo Culture { get; set; }
        public bool? RightToLeft { get; set; }
        public C1TextDecoration TextDecoration { get; set; }
        public Windows.UI.Color BackColor { get; set; }
        public C1Brush Brush { get; set; }
        public Windows.UI.Color ForeColor { get; set; }

        public C1TextFormat(C1TextFormat source)
        {
            this = source;
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct C1TextFormat2 : IC1TextFormat
    {
        public IC1FontFaceProvider Font { get; set; }
        public C1FontStretch FontStretch { get { return C1FontStretch.Undefined; } set { } }
        public string FontName { get { return null; } set { } }
        public C1FontWeight FontWeight { get { return default(C1FontWeight); } set { } }
        public C1FontStyle FontStyle { get { return C1FontStyle.Normal; } set { } }
        public float FontSize { get; set; }
        public System.Globalization.CultureInfo Culture { get; set; }
        public bool? RightToLeft { get; set; }
        public C1TextDecoration TextDecoration { get; set; }
        public Windows.UI.Color BackColor { get; set; }
        public C1Brush Brush { get; set; }
        public Windows.UI.Color ForeColor { get; set; }
        public C1TextFormat2(C1TextFormat2 source)
        {
            this = source;
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class C1TextLayoutRange : IDisposable
    {
        public readonly string Text;
        public readonly IC1TextFormat Format;

        public C1TextLayoutRange(string text, IC1TextFormat format)
        {
            Text = text;
            Format = format;
        }
        public virtual void Dispose()
        {
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class C1TextLayout : IDisposable
    {
        public AlignHorzEnum TextAlign;
        public AlignVertEnum LinesAlign;
        public WritingMode WritingMode;
        public bool WordWrap;
        public bool RightToLeft;
        public bool GdiCompatible;
        public bool MeasureTrailingSpaces;
        public bool NewParagraph;
        public bool JustifyLastLine;
        public double TextIndent;
        public float TextAngle;
        public double LineSpacing;
        public double? MaxWidth;
        public double? MaxHeight;
        public IList<C1FragmentHighlight> Highlight;
        public bool? VerticalLines;
        public TextFitMode TextFitMode;
        public double CharPitch;
        public LinesFlowDirectionEnum LinesFlowDirection;
        public double Width;
        public double Height;
        public bool AllTextFit;
        public int TextLength;

        public readonly List<C1TextLayoutRange> TextRanges = new List<C1TextLayoutRange>();
        public readonly List<Line> Lines = new List<Line>();

        public C1TextLayout()
        {
            this.LineSpacing = 1.0;
            this.NewParagraph = true;
            this.WordWrap = true;
        }

        ~C1TextLayout()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                Clear();
            }
        }

        public virtual void Reset()
        {
            Clear(); 
            this.TextAlign = AlignHorzEnum.Near;
            this.LinesAlign = AlignVertEnum.Top;
            this.WritingMode = WritingMode.Horizontal;
            this.WordWrap = true;
            this.RightToLeft = false;
            this.GdiCompatible = false;
            this.MeasureTrailingSpaces = false;
            this.NewParagraph = false;
            this.JustifyLastLine = false;
            this.TextIndent = 0;
            this.TextAngle = 0;
            this.LineSpacing = 1.0;
            this.MaxWidth = null;
            this.MaxHeight = null;
            this.VerticalLines = null;
            this.TextFitMode = TextFitMode.None;
            this.CharPitch = 0.0;
        }

        public virtual void Clear()
        {
            this.Highlight = null;
            this.ClearTextRanges();
            this.Lines.Clear();
            this.MeasureTrailingSpaces = false;
            this.VerticalLines = null;
        }

        public virtual bool ForceSpacesForJustify { get { return false; } }

        public C1TextLayoutRange AddText(string text, IC1TextFormat format)
        {
            var r = CreateTextRange(text, format);
            this.TextRanges.Add(r);
            return r;
        }
        protected abstract C1TextLayoutRange CreateTextRange(string text, IC1TextFormat format);

        public void ClearTextRanges()
        {
            foreach (var r in this.TextRanges)
            {
                r.Dispose();
            }

            this.TextRanges.Clear();
        }

        public abstract void MeasureAutoSize();
        public abstract void MeasureLayout();

        public void MeasureAndDraw(C1Graphics graphics, double x, double y)
        {
            this.MeasureAutoSize();
            this.MeasureLayout();
            this.Draw(graphics, x, y);
        }

        public abstract void Draw(C1Graphics graphics, double x, double y);

        public abstract void BuildSelection(IC1TextSelectionBuilder ctx);

        public abstract C1CaretCoords GetCaretCoords(int textIndex, bool isTraling);

        public abstract HitTestInfo HitTest(double x, double y);

        internal bool IsAutoFontSize { get { return TextFitMode == TextFitMode.AutoFontSize || TextFitMode == TextFitMode.AutoFontGrowOnly || TextFitMode == TextFitMode.AutoFontShrinkOnly; } }


        public struct TextPos
        {
            public int TextIndex;
            public int GlyphIndex;
            public override string ToString()
            {
                return string.Format("TextIndex={0}, GlyphIndex={1}", TextIndex, GlyphIndex);
            }
        }

        public abstract class Line
        {
            public TextPos Start;
            public TextPos End;
            public TextPos BeforeHardBreak;
            public TextPos BeforeTralingSpaces;
            public double Width;
            public double Height;
            public override string ToString()
            {
                return string.Format("({0}) - ({1})", Start, End);
            }
            public bool HardBreak { get { return BeforeHardBreak.TextIndex != End.TextIndex; } }
            public int Length { get { return End.TextIndex - Start.TextIndex; } }
        }

        [Flags]
        public enum LinesFlowDirectionEnum
        {
            TopToBottom = 3,
            LeftToRight = 2,
            BottomToTop = 1,
            RightToLeft = 0,
            NormalFlowMask = 1,
            NormalDirectionMask = 2
        }

        public enum JustifyMode
        {
            None,
            Standard,
            Chars,
        }

        public struct SplitPositionInfo
        {
            public Piece Before, After;
            public struct Piece
            {
                public double Size;
                public int FirstCharIndex;
                public int Length;
            }
        }
        public abstract bool GetSplitPosition(double pos, int minOrphanLines, out SplitPositionInfo spi);
        public abstract string GetText();

        public struct HitTestInfo
        {
            public const int c_flgIsTrailingHit = 1;
            public const int c_flgIsInside = 2;
            int _flags;
            public bool IsTrailingHit { get { return Utils.GetFlag(_flags, c_flgIsTrailingHit); } set { Utils.SetFlag(ref _flags, c_flgIsTrailingHit, value); } }
            public bool IsInside { get { return Utils.GetFlag(_flags, c_flgIsInside); } set { Utils.SetFlag(ref _flags, c_flgIsInside, value); } }
            public int TextPosition;
            public int Length;
            public C1CaretCoords CaretCoordsBefore;
            public C1CaretCoords CaretCoordsAfter;
            public C1CaretCoords CaretCoords { get { return IsTrailingHit ? CaretCoordsAfter : CaretCoordsBefore; } }
        }
    } // C1TextLayout

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class C1TextMeasurementContextExt
    {
        public static C1CaretCoords FromPixels(this IC1TextMeasurementContext context, C1CaretCoords valuePx, UnitTypeEnum valueUnits)
        {
            return new C1CaretCoords
            {
                Min = context.FromPixels(valuePx.Min, valueUnits),
                Max = context.FromPixels(valuePx.Max, valueUnits),
            };
        }

        public static double ToPixelsX(this IC1TextMeasurementContext context, double value, UnitTypeEnum valueUnits)
        {
            return Unit.Convert(value, valueUnits, context.DpiX);
        }
        public static double ToPixelsY(this IC1TextMeasurementContext context, double value, UnitTypeEnum valueUnits)
        {
            return Unit.Convert(value, valueUnits, context.DpiY);
        }
        public static double FromPixelsX(this IC1TextMeasurementContext context, double valuePx, UnitTypeEnum valueUnits)
        {
            return Unit.Convert(valuePx, context.DpiX, valueUnits);
        }
        public static double FromPixelsY(this IC1TextMeasurementContext context, double valuePx, UnitTypeEnum valueUnits)
        {
            return Unit.Convert(valuePx, context.DpiY, valueUnits);
        }

        public static Windows.Foundation.Point FromPixels(this IC1TextMeasurementContext context, Windows.Foundation.Point valuePx, UnitTypeEnum valueUnits)
        {
            return new Windows.Foundation.Point(Unit.Convert(valuePx.X, context.DpiX, valueUnits), Unit.Convert(valuePx.Y, context.DpiY, valueUnits));
        }

        public static Windows.Foundation.Rect FromPixels(this IC1TextMeasurementContext context, Windows.Foundation.Rect valuePx, UnitTypeEnum valueUnits)
        {
            return new Windows.Foundation.Rect(
                Unit.Convert(valuePx.X, context.DpiX, valueUnits),
                Unit.Convert(valuePx.Y, context.DpiY, valueUnits),
                Unit.Convert(valuePx.Width, context.DpiX, valueUnits),
                Unit.Convert(valuePx.Height, context.DpiY, valueUnits));
        }

        public static Windows.Foundation.Rect ToPixels(this IC1TextMeasurementContext context, Windows.Foundation.Rect value, UnitTypeEnum valueUnits)
        {
            return new Windows.Foundation.Rect(
                Unit.Convert(value.X, valueUnits, context.DpiX),
                Unit.Convert(value.Y, valueUnits, context.DpiY),
                Unit.Convert(value.Width, valueUnits, context.DpiX),
                Unit.Convert(value.Height, valueUnits, context.DpiY));
        }
        public static Windows.UI.Xaml.Thickness ToPixels(this IC1TextMeasurementContext context, Windows.UI.Xaml.Thickness value, UnitTypeEnum valueUnits)
        {
            return new Windows.UI.Xaml.Thickness(
                Unit.Convert(value.Left, valueUnits, context.DpiX),
                Unit.Convert(value.Top, valueUnits, context.DpiY),
                Unit.Convert(value.Right, valueUnits, context.DpiX),
                Unit.Convert(value.Bottom, valueUnits, context.DpiY));
        }
        public static Windows.Foundation.Point ToPixels(this IC1TextMeasurementContext context, Windows.Foundation.Point value, UnitTypeEnum valueUnits)
        {
            return new Windows.Foundation.Point(
                Unit.Convert(value.X, valueUnits, context.DpiX),
                Unit.Convert(value.Y, valueUnits, context.DpiY));
        }
        public static Windows.Foundation.Size ToPixels(this IC1TextMeasurementContext context, Windows.Foundation.Size value, UnitTypeEnum valueUnits)
        {
            return new Windows.Foundation.Size(
                Unit.Convert(value.Width, valueUnits, context.DpiX),
                Unit.Convert(value.Height, valueUnits, context.DpiY));
        }
    }
}
