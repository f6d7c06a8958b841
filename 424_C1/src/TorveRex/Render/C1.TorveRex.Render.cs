/*
 * Declares the contracts a page renderer works against: a font description with family, weight,
 * stretch, italic flag and raw font data, a disposable pixel image that can be filled, loaded from
 * bytes and masked, and a drawing surface offering glyph, text, rectangle, path, image and
 * clipping operations plus a transform and offsets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.TorveRex.Reader;
using C1.Win.Interop;

namespace C1.TorveRex.Render
{
    /// <summary>
    /// Font provider, it provider font of the page.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPdfFont
    {
        string FontFamily { get; }
        FontWeight FontWeight { get; }
        FontStretch FontStretch { get; }
        bool FontItalic { get; }
        byte[] FontData { get; }
        string FontID { get; }
        string BaseFont { get; }
        string Subtype { get; }
    }

    /// <summary>
    /// Images are disposable, so whoever obtains one from CreateImage owns it and must dispose it.
    /// </summary>
    internal interface IPdfImage : IDisposable
    {
        int Width { get; }
        int Height { get; }
        void SetPixel(int col, int row, Color color);
        bool Load(byte[] bytes);
        void SetMask(IPdfImage image);
    }

    internal interface IPdfPageRender
    {
        void DrawGlyphs(short[] glyphs, Win.Interop.Point point, IDisposable fontHandle, double fontSize, Color fontColor);
        void DrawText(string text, int index, Win.Interop.Point point, string fontName, double fontSize, bool bold, bool italic, Color fontColor, double spacing);
        void DrawRectangle(Rect rect, Color color, double thickness);
        void FillRectangle(Rect rect, Color color);
        void DrawPath(List<Win.Interop.Point> path, Color color, double thickness, PdfFillRule rule);
        void FillPath(List<Win.Interop.Point> path, Color color, PdfFillRule rule);
        /// <summary>
        /// maskColor is optional and defaults to null when omitted.
        /// </summary>
        IPdfImage CreateImage(int width, int height, Color? maskColor = null);
        void DrawImage(IPdfImage image, Rect rect);
        /// <summary>
        /// Clipping regions are pushed and popped, so each push, rectangle or path, should be
        /// paired with a PopClippingPath call.
        /// </summary>
        void PushClippingPath(Rect rect);
        void PushClippingPath(List<Win.Interop.Point> path, PdfFillRule rule);
        void PopClippingPath();
        Matrix Transform { get; set; }
        double XOffset { get; }
        double YOffset { get; }
    }
}
