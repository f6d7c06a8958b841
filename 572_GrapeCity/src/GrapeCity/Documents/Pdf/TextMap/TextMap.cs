using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Pdf.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using GrapeCity.Documents.Pdf.Parser;
using System.Linq;

namespace GrapeCity.Documents.Pdf.TextMap
{
    /// <summary>
    /// Either colour may be null, so readers must check it before use.
    /// </summary>
    internal interface ITextAttrs
    {
        Font Font { get; }
        float FontSize { get; }
        TextRenderingMode RenderingMode { get; }
        Color? StrokeColor { get; }
        Color? NonstrokeColor { get; }
    }

    /// <summary>
    /// Called once for each match that FindText finds.
    /// </summary>
    internal delegate void FindTextCallback(FoundPosition fp);

    /// <summary>
    /// Index and Length locate the character in the line text; Length can exceed one where a single
    /// glyph maps to several characters.
    /// </summary>
    internal interface ITextChar
    {
        int Index { get; }
        int Length { get; }
    }

    /// <summary>
    /// Plain struct with public fields, so a copy is returned and changing it does not affect the
    /// map.
    /// </summary>
    internal struct HitTestInfo
    {
        public MapPos Pos;
        public Quadrilateral Bounds;
        public bool IsInside;
    }

    /// <summary>
    /// Each element is one character of the line, in the order of the Text string.
    /// </summary>
    internal interface ITextLine : IList<ITextChar>
    {
        /// <summary>
        /// Gets the core text paragraph that contains this line.
        /// </summary>
        ITextParagraph Paragraph { get; }

        /// <summary>
        /// Gets the collection of core text run fragments that belong to this text line.
        /// </summary>
        IList<ITextRunFragment> RunFragments { get; }

        /// <summary>
        /// Gets a character sequence for this core text line.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Returns the coordinates of the child core text chars merged from startIndex to startIndex + count - 1.
        /// </summary>
        Quadrilateral GetCoords(int startIndex, int count);

        /// <summary>
        /// Returns the coordinates of the current text line.
        /// </summary>
        Quadrilateral GetCoords();

        /// <summary>
        /// Returns the coordinates of the child core text chars merged from startIndex to startIndex + count - 1.
        /// </summary>
        PointF[] GetPoints(int startIndex, int count);

        /// <summary>
        /// Returns the coordinates of the current text line.
        /// </summary>
        PointF[] GetPoints();

        /// <summary>
        /// Returns a substring of the current text line starting from the specified character position and has the specified length.
        /// </summary>
        /// <param name="startIndex">The zero-based starting character position of the substring in this line.</param>
        /// <param name="count">The zero-based length of the substring.</param>
        /// <returns>A string that represents a substring of the current text line starting from the specified character position and has the length of count.</returns>
        string GetText(int startIndex, int count);
    }

    /// <summary>
    /// Lines are reached by index through IReadOnlyList; paragraphs group the same lines a second
    /// way and hold no text of their own beyond them.
    /// </summary>
    internal interface ITextMap : IReadOnlyList<ITextLine>
    {
        Page Page { get; }

        IList<ITextParagraph> Paragraphs { get; }

        Quadrilateral GetCoords(TextLineFragment tlf);

        PointF[] GetPoints(TextLineFragment tlf);

        string GetText(TextLineFragment br);

        string GetText();

        /// <summary>
        /// The result carries the nearest map position and its bounds; IsInside tells whether the
        /// point fell within them or only near them.
        /// </summary>
        HitTestInfo HitTest(float x, float y);

        /// <summary>
        /// Identifies a word at a given text map position.
        /// </summary>
        /// <param name="pos">Text map position.</param>
        /// <param name="start">The index in text map of the first character of the text map
        /// that is considered a part of the word at the location pos.</param>
        /// <param name="length">The length of the text map characters
        /// that are considered the part of the word starting at <c>start</c>.</param>
        /// <param name="bounds">Word bounds quadrilateral.</param>
        void GetWord(MapPos pos, out int start, out int length, out Quadrilateral bounds);

        /// <summary>
        /// Performs text search.
        /// </summary>
        /// <param name="tp">Text search parameters.</param>
        /// <param name="callback">A callback that receives a found position.</param>
        void FindText(FindTextParams tp, FindTextCallback callback);

        /// <summary>
        /// Returns both the fragment between two map positions and its text, so callers need not
        /// extract the text in a second pass.
        /// </summary>
        void GetFragment(MapPos startPos, MapPos endPos, out TextMapFragment range, out string text);

        /// <summary>
        /// Covers the text from the start of the map up to the given position.
        /// </summary>
        void GetFragmentToPos(MapPos pos, out TextMapFragment range, out string text);

        /// <summary>
        /// Covers the text from the given position to the end of the map.
        /// </summary>
        void GetFragmentFromPos(MapPos pos, out TextMapFragment range, out string text);

        /// <summary>
        /// Covers the whole map, as one fragment and its text.
        /// </summary>
        void GetFragment(out TextMapFragment range, out string text);

    }

    /// <summary>
    /// Character metrics are returned as run and in-run index pairs; the last pair points past the
    /// final included character.
    /// </summary>
    internal interface ITextParagraph : IReadOnlyList<ITextLine>
    {
        /// <summary>
        /// Gets the core text map that contains this paragraph.
        /// </summary>
        ITextMap TextMap { get; }

        /// <summary>
        /// Gets the core page that contains this paragraph.
        /// </summary>
        Page Page { get; }

        /// <summary>
        /// Gets the collection of core text runs that belong to this paragraph.
        /// </summary>
        IList<ITextRun> Runs { get; }

        /// <summary>
        /// Returns a string that represents a character sequence for the current core text paragraph.
        /// </summary>
        string GetText();

        /// <summary>
        /// Returns the coordinates of the current paragraph.
        /// </summary>
        Quadrilateral GetCoords();

        /// <summary>
        /// Returns the array of line arrays.
        /// </summary>
        IList<PointF[]> GetPoints();

        /// <summary>
        /// Gets an array of objects containing character metrics of the paragraph.
        /// </summary>
        /// <param name="startIndex">The starting index in the paragraph's <see cref="ITextParagraph.GetText"/>.</param>
        /// <param name="length">The length of the metric information to return.</param>
        /// <param name="firstRunIndex">The zero-based index of the first member of <see cref="ITextParagraph.Runs"/> that should be included in the metric information.</param>
        /// <param name="indexInFirstRun">The zero-based index in the first run.</param>
        /// <param name="lastRunIndex">The zero-based index of the last member of <see cref="ITextParagraph.Runs"/> that should be included in the metric information.</param>
        /// <param name="indexInLastRun">The zero-based index in the last run.</param>
        /// <remarks>Positions <c>firstRunIndex, indexInFirstRun</c> indicate the first character that should be included in the metric information.
        /// Positions <c>lastRunIndex, indexInLastRun</c> indicate the first character that should NOT be included in the metric info.</remarks>
        void GetTextRuns(
            int startIndex, int length,
            out int firstRunIndex, out int indexInFirstRun,
            out int lastRunIndex, out int indexInLastRun);
    }

    /// <summary>
    /// A run groups fragments that share one set of attributes.
    /// </summary>
    internal interface ITextRun : IReadOnlyList<ITextRunFragment>
    {
        /// <summary>
        /// Gets the core text paragraph that contains this text run.
        /// </summary>
        ITextParagraph Paragraph { get; }

        /// <summary>
        /// Gets the formatting attributes applied to this core text run.
        /// </summary>
        ITextAttrs Attrs { get; }

        /// <summary>
        /// Gets a character sequence for this text run.
        /// </summary>
        string GetText();
    }

}
