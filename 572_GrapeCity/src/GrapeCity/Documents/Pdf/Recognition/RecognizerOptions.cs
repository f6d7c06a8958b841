using System;
using System.ComponentModel;
using GrapeCity.Documents.Pdf.Recognition.Core;

namespace GrapeCity.Documents.Pdf.Recognition
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class ContentMapOptions : IContentMapOptions
	{
		/// <summary>
		/// Precision coefficient, relative to the smaller of the content box size.
		/// </summary>
		public float CoefPrecision { get; set; } = 0.25f;
		/// <summary>
		/// Tokenizing coefficient, relative to the smaller of the content box size.
		/// </summary>
		public float CoefTokenization { get; set; } = 0.08f;
		/// <summary>
		/// Duplicate tokens detecting coefficient.
		/// If the ratio of the tokens height to their width is greater than this value,
		/// then the tokens are assumed to be duplicates.
		/// </summary>
		public float CoefDuplicateTokens { get; set; } = 0.85f;
		/// <summary>
		/// Horizontal content overlaying coefficient.
		/// The coefficient is relative to the height of smaller tokens. The greater the coefficient,
		/// the greater the possible horizontal distance between overlapping tokens.
		/// </summary>
		public float CoefHorzOverlay { get; set; } = 0.1f;
		/// <summary>
		/// Vertical content overlaying coefficient.
		/// The coefficient is relative to the height of smaller tokens. The greater the coefficient,
		/// the greater the possible vertical distance between overlapping tokens.
		/// </summary>
		public float CoefVertOverlay { get; set; } = 0.12f;

		/// <summary>
		/// If true, then the invisible text is analyzed and included into the recognized text.
		/// </summary>
		public bool IncludeInvisibleText { get; set; } = true;

		internal bool BuildImages { get; set; } = true;

		internal bool BuildPaths { get; set; }

		bool IContentMapOptions.BuildImages => BuildImages;

		bool IContentMapOptions.BuildPaths => BuildPaths;

		/// <summary>
		/// Overlay detection is always on for this type and cannot be turned off through these
		/// options.
		/// </summary>
		bool IContentMapOptions.DetectOverlays => true;

		/// <summary>
		/// Duplicate token removal is always on; CoefDuplicateTokens only tunes how it decides.
		/// </summary>
		bool IContentMapOptions.RemoveDuplicateTokens => true;

		/// <summary>
		/// Copies the five coefficients and the two build flags; IncludeInvisibleText is not copied
		/// and keeps its current value.
		/// </summary>
		internal virtual void AssignFrom(IContentMapOptions source)
		{
			CoefPrecision = source.CoefPrecision;
			CoefTokenization = source.CoefTokenization;
			CoefDuplicateTokens = source.CoefDuplicateTokens;
			CoefHorzOverlay = source.CoefHorzOverlay;
			CoefVertOverlay = source.CoefVertOverlay;
			BuildImages = source.BuildImages;
			BuildPaths = source.BuildPaths;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal abstract class RecognitionOptions : ContentMapOptions
	{
		/// <summary>
		/// Only AcrobatLikeRecognitionOptions selects a recognizer; any other options type,
		/// including null, throws NotSupportedException.
		/// </summary>
		internal static TextMap.Map Recognize(
			Page page,
			ContentMap cm,
			RecognitionOptions options)
		{
			if (options is AcrobatLikeRecognitionOptions o)
			{
				var r = new AcrobatLikeRecognizer.Recognizer();
				return r.Recognize(page, cm, o, null);
			}
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Specifies options for a content recognizer that works similar to Acrobat recognition.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class AcrobatLikeRecognitionOptions : RecognitionOptions, IAcrobatLikeRecognitionOptions, IContentMapOptions
	{
		private const float c_DefCoefVertLinearization = 0.6f;
		private const float c_DefCoefSpacing = 0.15f;

		/// <summary>
		/// Vertical tokens linearization coefficient, relative to the smaller of the content box size.
		/// </summary>
		public float CoefVertLinearization { get; set; } = c_DefCoefVertLinearization;
		/// <summary>
		/// Horizontal spacing coefficient, relative to height of tokens.
		/// </summary>
		public float CoefSpacing { get; set; } = c_DefCoefSpacing;

		/// <summary>
		/// Creates a new instance of the <see cref="AcrobatLikeRecognitionOptions"/> class.
		/// </summary>
		public AcrobatLikeRecognitionOptions()
		{
			// Overrides the base default of true, so this recognizer skips building images unless
			// asked.
			BuildImages = false;
		}

		internal override void AssignFrom(IContentMapOptions source)
		{
			base.AssignFrom(source);
			// When the source is another options type, the linearization and spacing coefficients
			// keep their current values.
			if (source is AcrobatLikeRecognitionOptions o)
			{
				CoefVertLinearization = o.CoefVertLinearization;
				CoefSpacing = o.CoefSpacing;
			}
		}

		/// <summary>
		/// One instance shared by every caller that uses it; its properties have public setters.
		/// </summary>
		internal static readonly AcrobatLikeRecognitionOptions Default = new AcrobatLikeRecognitionOptions();
	}
}
