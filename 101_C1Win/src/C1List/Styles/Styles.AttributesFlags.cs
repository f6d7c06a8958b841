using System;
namespace C1.Win.C1List.Styles {
	/// <summary>
	/// Each member is a single bit so several can be combined; 262144 is skipped, which means
	/// BackColor2 is 524288.
	/// </summary>
	[Flags]
	internal enum AttributeFlags {
		BackColor            = 1, // Style object has the BackColor attribute.
		ForeColor            = 2, // Style object has the ForeColor attribute.
		Opaque               = 4, // Style object has the Opaque attribute.
		Font                 = 8, // Style object has the Font attribute.
		Trimming             = 16, // Style object has the Trimming attribute.
		Wrap                 = 32, // Style object has the WordWrap attribute.
		Margins              = 64, // Style object has the Margins attribute.
		Padding              = 128, // Style object has the Padding attribute.
		Border               = 256, // Style object has the Border attribute.
		AlignHorz            = 512, // Style object has the HorzAlign attribute.
		AlignVert            = 1024, // Style object has the VertAlign attribute.
		AlignImage           = 2048, // Style object has the ImageAlign attribute.
		Spacing              = 4096, // Style object has the GapSpacing attribute.
		BackgroundImage      = 8192, // Style object has the BackgroundImage attribute.
		ForegroundImage      = 16384, // Style object has the ForegroundImage attribute.
		ForegroundImagePos   = 32768, // Style object has the ForegroundImagePos attribute.
		Locked               = 65536, // Style object has the Locked attribute.
		CellCondition        = 131072, // Style object has the CellCondition attribute.
		/// <summary>
		/// Skips bit 262144, so this flag and the ones after it are not contiguous with
		/// CellCondition.
		/// </summary>
		BackColor2           = 524288, // Style object has the BackColor2 attribute.
		GammaCorrection      = 1048576, // Style object has the GammaCorrection attribute.
		GradientMode         = 2097152, // Style object has the GradientMode attribute.
		Alpha                = 4194304, // Style object has the Alpha attribute.
	}
} // C1.Win.C1List.Styles
