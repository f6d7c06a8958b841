/*
 * Delegate that reports a ContentMap along with the index of its current stage.
 */
using GrapeCity.Documents.Pdf.Graphics;

namespace GrapeCity.Documents.Pdf.Recognition.Core
{
    internal delegate void ContentMapCallback(ContentMap sender, int stageIndex);
}
