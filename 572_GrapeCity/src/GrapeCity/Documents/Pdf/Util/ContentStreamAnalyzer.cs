/*
 * Runs a content stream through the base processor with an identity transform, throwing on errors,
 * optionally starting from a copy of a given graphics state. Form XObjects are skipped, so only
 * the operators of the stream itself are processed.
 */
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Graphics;
using System.Numerics;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Operators;

namespace GrapeCity.Documents.Pdf.Util
{
    internal class ContentStreamAnalyzer : ContentStreamProcessor
    {
        public ContentStreamAnalyzer(IContentStreamEnumerator enumerator, ResourceDictionary resourceDictionary, GraphicsState initialGraphicsState)
            : base(enumerator, Matrix3x2.Identity, resourceDictionary, ContentStreamErrorHandlingMode.ThrowException)
        {
            // A null state leaves the processor's own default graphics state in place.
            if (initialGraphicsState != null)
            {
                CurrentGraphicsState.AssignFrom(initialGraphicsState);
            }
        }

        /// <summary>
        /// Left empty so the content of nested forms is never entered.
        /// </summary>
        protected override void ProcessFormXObject(string formResourceName, FormXObject fxo)
        {
            // do nothing
        }
    }
}
