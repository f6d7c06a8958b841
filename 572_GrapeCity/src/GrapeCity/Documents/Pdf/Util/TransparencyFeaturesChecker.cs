/*
 * Scans a content stream, including the form XObjects it draws, and records which transparency
 * features it uses as flags. Each time a graphics-state parameter set is applied, the resulting
 * current state is checked for two things: a blend mode other than Normal or Compatible, and a
 * soft mask that is not a SoftMaskNamed. A depth counter raised around each form XObject decides
 * whether the top-level flag or the nested-stream flag is set. GetFeatures creates the checker,
 * runs it and returns the collected flags.
 */
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Graphics;
using System.Numerics;
using GrapeCity.Documents.Pdf.Encryption;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Presentation;
using GrapeCity.Documents.Pdf.Recognition;
using GrapeCity.Documents.Pdf.Renderer;
using GrapeCity.Documents.Pdf.Filter;

namespace GrapeCity.Documents.Pdf.Util
{
    class TransparencyFeaturesChecker : ContentStreamProcessor
    {
        /// <summary>
        /// Flags are only ever OR-ed in, never cleared, so one run keeps every feature it met.
        /// </summary>
        public TransparencyFeatures Features;

        public TransparencyFeaturesChecker(IContentStreamEnumerator enumerator, ResourceDictionary resourceDictionary, ContentStreamErrorHandlingMode errorHandlingMode)
            : base(enumerator, Matrix3x2.Identity, resourceDictionary, errorHandlingMode)
        {
        }

        protected override void SetGraphicsStateParams(string graphicsStateResourceName, GraphicsStateParams gsp)
        {
            base.SetGraphicsStateParams(graphicsStateResourceName, gsp);

            // Checked after the base call so the state already reflects the newly applied
            // parameters.
            if (m_CurrentGraphicsState.BlendMode != PdfBlendMode.Normal &&
                    m_CurrentGraphicsState.BlendMode != PdfBlendMode.Compatible)
            {
                if (_formXObjectCounter == 0)
                {
                    Features |= TransparencyFeatures.ContentStreamUsesBlendMode;
                }
                else
                {
                    Features |= TransparencyFeatures.NestedContentStreamsUseBlendMode;
                }
            }

            if (m_CurrentGraphicsState.SoftMask != null && !(m_CurrentGraphicsState.SoftMask is SoftMaskNamed))
            {
                if (_formXObjectCounter == 0)
                {
                    Features |= TransparencyFeatures.ContentStreamUsesSoftMask;
                }
                else
                {
                    Features |= TransparencyFeatures.NestedContentStreamUsesSoftMask;
                }
            }
        }

        /// <summary>
        /// Depth of form XObjects being processed at the moment; zero means the top-level stream.
        /// </summary>
        int _formXObjectCounter;

        protected override void ProcessFormXObject(string formResourceName, FormXObject fxo)
        {
            // Raised before and lowered after the base call, so operators inside this form and any
            // deeper forms see a non-zero depth.
            _formXObjectCounter++;
            base.ProcessFormXObject(formResourceName, fxo);
            _formXObjectCounter--;
        }

        public static TransparencyFeatures GetFeatures(IContentStreamEnumerator enumerator, ResourceDictionary resourceDictionary, ContentStreamErrorHandlingMode errorHandlingMode)
        {
            var processor = new TransparencyFeaturesChecker(enumerator, resourceDictionary, errorHandlingMode);
            processor.Do();
            return processor.Features;
        }
    }
}
