// The part of a text run that lies on one line of a text map: its characters, its line and its run. Written from its
// callers (TextMap.cs's ITextLine and ITextRun, the recognizer's RunFragment, ITextRunFragmentExt).
using System.Collections.Generic;

namespace GrapeCity.Documents.Pdf.TextMap
{
    internal interface ITextRunFragment : IReadOnlyList<ITextChar>
    {
        /// <summary>
        /// The line the fragment lies on.
        /// </summary>
        ITextLine Line { get; }

        /// <summary>
        /// The run (characters with one set of attributes) the fragment is part of.
        /// </summary>
        ITextRun Run { get; }
    }
}
