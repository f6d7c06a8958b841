using System.Collections;
using GrapeCity.Documents.Pdf.Graphics;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Filters;
using GrapeCity.Documents.Pdf.TextMap;

namespace GrapeCity.Documents.Pdf.Parser
{
    /// <summary>
    /// Represents a mode indicating how a <see cref="IContentStreamEnumerator"/> object reacts when an exception is raised during the content stream parsing.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Text Extraction chapter in the .NET User Guide.</para>
    /// </remarks>
    /// <seealso cref="TextMapParseParams.ErrorHandlingMode"/>
    internal enum ContentStreamErrorHandlingMode
    {
        /// <summary>
        /// Ignore the errors.
        /// </summary>
        Ignore,

        /// <summary>
        /// Stop the parsing.
        /// </summary>
        Stop,

        /// <summary>
        /// Throw an exception.
        /// </summary>
        ThrowException,

        /// <summary>
        /// The name the page and the annotations give ThrowException.
        /// </summary>
        Throw = ThrowException
    }

    /// <summary>
    /// Represents a content stream enumerator.
    /// </summary>
    /// <seealso cref="IResourceProvider"/>
    internal interface IContentStreamEnumerator
    {
        /// <summary>
        /// Reset rewinds to the first operator; Next must be called before Operator and Operands
        /// are read.
        /// </summary>
        void Reset();
        /// <summary>
        /// Returns false once no operators remain.
        /// </summary>
        bool Next();
        string Operator { get; }
        /// <summary>
        /// Operands precede their operator in the stream, so they are complete when Next returns.
        /// </summary>
        IList<object> Operands { get; }
        GcPdfDocument Doc { get; }
        /// <summary>
        /// When false, inline image data is skipped instead of parsed.
        /// </summary>
        bool ParseInlineImages { get; }
    }

    /// <summary>
    /// Looks up fonts and patterns by their resource names used in the content stream.
    /// </summary>
    internal interface IResourceProvider
    {
        Text.Font GetFont(string fontResourceName);
        GrapeCity.Documents.Pdf.Graphics.Patterns.PatternBase GetPattern(string patternResourceName);
    } 
}
