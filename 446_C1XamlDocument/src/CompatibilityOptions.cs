namespace C1.Xaml.Document
{
	using System.ComponentModel;

	/// <summary>
	/// Contains several options that may be regulated to achieve certain rendering results.
	/// </summary>
	public class CompatibilityOptions
	{
		internal const int c_flgWhiteRtfBackground = 0x0001;
		internal const int c_flgHeaderFooterWidthAsTotalColumnWidth = 0x0002;
		internal const int c_flgTopLevelPositionRelativeToPageMargins = 0x0004;
		internal const int c_flgDetailsAsOneRowGroup = 0x0008;
		internal const int c_flgKeepImages = 0x0010;
		internal const int c_flgStretchBarCodesAsImages = 0x0020;
		internal const int c_flgUseGdiLinesInPdfExport = 0x0040;
		internal const int c_flgClipPage = 0x0080;
		internal const int c_flgUseGdiCompatibleTextLayout = 0x0100;

		/// <summary>
		/// Only KeepImages is on by default. The separate c_Def boolean constants must stay in step
		/// with this mask, because the DefaultValue attributes use them.
		/// </summary>
		internal const int c_DefFlags = c_flgKeepImages;
		internal const BordersModeEnum c_DefBordersMode = BordersModeEnum.Default;

		internal const bool c_DefWhiteRtfBackground = false;
		internal const bool c_DefHeaderFooterWidthAsTotalColumnWidth = false;
		internal const bool c_DefTopLevelPositionRelativeToPageMargins = false;
		internal const bool c_DefDetailsAsOneRowGroup = false;
		internal const bool c_DefKeepImages = true;
		internal const bool c_DefStretchBarCodesAsImages = false;
		internal const bool c_DefUseGdiLinesInPdfExport = false;
		internal const bool c_DefUseGdiCompatibleTextLayout = false;

		int _flags = c_DefFlags;
		BordersModeEnum _bordersMode;

		/// <summary>
		/// Assigns the <see cref="CompatibilityOptions"/> component from a source.
		/// </summary>
		/// <param name="source">Source.</param>
		public void AssignFrom(CompatibilityOptions source)
		{
			// A null source throws.
			_flags = source._flags;
			_bordersMode = source._bordersMode;
		}

		/// <summary>
		/// Resets the compatibility options to their default values.
		/// </summary>
		public void Reset()
		{
			_flags = c_DefFlags;
			_bordersMode = c_DefBordersMode;
		}

		/// <summary>
		/// Specifies how borders (left, top, right, bottom, horz, vert, ...) should influence each other and expand others.
		/// </summary>
		[DefaultValue(c_DefBordersMode)]
		public BordersModeEnum BordersMode
		{
			get { return _bordersMode; }
			set { _bordersMode = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to embed images or not.
		/// </summary>
		[DefaultValue(c_DefKeepImages)]
		public bool KeepImages
		{
			get { return Utils.GetFlag(_flags, c_flgKeepImages); }
			set { Utils.SetFlag(ref _flags, c_flgKeepImages, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating that all bar codes must be rendered as one big image along with all text in bar codes applied to all cells.
		/// </summary>
		[DefaultValue(c_DefStretchBarCodesAsImages)]
		public bool StretchBarCodesAsImages
		{
			get { return Utils.GetFlag(_flags, c_flgStretchBarCodesAsImages); }
			set { Utils.SetFlag(ref _flags, c_flgStretchBarCodesAsImages, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether GDI (True) or internal Core (False) classes must be used to draw PDF lines.
		/// </summary>
		[DefaultValue(c_DefUseGdiLinesInPdfExport)]
		public bool UseGdiLinesInPdfExport
		{
			get { return Utils.GetFlag(_flags, c_flgUseGdiLinesInPdfExport); }
			set { Utils.SetFlag(ref _flags, c_flgUseGdiLinesInPdfExport, value); }
		}

		public bool ClipPage
		{
			get { return Utils.GetFlag(_flags, c_flgClipPage); }
			set { Utils.SetFlag(ref _flags, c_flgClipPage, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether GDI compatible text measurement approach must be applied.
		/// </summary>
		public bool UseGdiCompatibleTextLayout
		{
			get { return Utils.GetFlag(_flags, c_flgUseGdiCompatibleTextLayout); }
			set { Utils.SetFlag(ref _flags, c_flgUseGdiCompatibleTextLayout, value); }
		}
	}
}
