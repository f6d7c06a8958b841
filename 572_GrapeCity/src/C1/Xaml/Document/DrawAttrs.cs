/*
 * Carries drawing attributes, currently just a fill color, with two preset values: a transparent
 * default and a white fill.
 */
using Windows.UI;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct DrawAttrs
    {
        public Color FillColor { get; set; }

        /// <summary>
        /// Being a struct, reading Default or Whiten gives a copy, so changing that copy's
        /// FillColor leaves the preset unchanged.
        /// </summary>
        public static readonly DrawAttrs Default = new DrawAttrs
        {
            FillColor = C1Colors.Transparent
        };

        public static readonly DrawAttrs Whiten = new DrawAttrs
        {
            FillColor = C1Colors.White,
        };
    }
}
