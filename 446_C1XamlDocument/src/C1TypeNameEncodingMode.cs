/*
 * Declares small types used in text and hyperlink handling: a callback for walking text fragments
 * along with their X and Y offsets, hyperlink states, find-text directions, font style, weight and
 * decoration, and image formats.
 */
using System;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    internal delegate bool EnumerateTextFragmentsCallback(RenderTextFragment fragment, double offsX, double offsY);

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum C1HyperlinkStateEnum
    {
        Normal = 0x0,
        Visited = 0x1,
        Hover = 0x2,
        Active = 0x4
    }

    internal enum C1FindTextAction
    {
        Start,
        Next,
        Previous
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Flags()]
    public enum C1TextDecoration
    {
        None = 0,
        Underline = 1,
        Strikeout = 2
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum C1FontStyle
    {
        Normal = 0,
        Italic = 1
    }

    /// <summary>
    /// These numbers are codes, not weights: Black is 1 and Thin is 10, so comparing the values
    /// does not rank boldness.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum C1FontWeight
    {
        Normal = 0,
        Black = 1,
        Bold = 2,
        ExtraBlack = 3,
        ExtraBold = 4,
        ExtraLight = 5,
        Light = 6,
        Medium = 7,
        SemiBold = 8,
        SemiLight = 9,
        Thin = 10
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum C1ImageFormat
    {
        Unknown = 0,
        Bmp = 1,
        Gif = 2,
        Icon = 3,
        Jpeg = 4,
        Png = 5,
        Tiff = 6,
        Emf = 7,
        Wmp = 8,
    }
}
