// What a drawing surface supports, an offscreen transparency group drawn on it and a transparency mask's kind, as
// the PDF renderer asks for them. Written from their callers (ContentStreamRenderer, FormXObject, Page).
using System;
using C1.Xaml.Document.Util;

namespace GrapeCity.Documents.Drawing
{
    [Flags]
    internal enum GcGraphicsFeatures
    {
        None = 0,
        /// <summary>
        /// The surface keeps vector output (a PDF or a printer), so thin lines need no pixel snapping.
        /// </summary>
        Vector = 1,
        SupportsTransparencyGroups = 2,
        SupportsBlendMode = 4,
    }

    /// <summary>
    /// An offscreen group the renderer draws a form XObject into before compositing it.
    /// </summary>
    internal interface IGcTransparencyGroup
    {
        C1Graphics Graphics { get; }
    }

    internal enum TransparencyMaskType
    {
        Alpha,
        Luminance,
    }
}
