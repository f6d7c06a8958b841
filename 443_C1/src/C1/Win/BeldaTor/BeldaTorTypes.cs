using System;
using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.BeldaTor
{
	#region Small types

	/// <summary>
	/// Directions of layout.
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// Default. Direction depends on sector and culture.
		/// </summary>

		Default = 0,
		/// <summary>
		/// Left to right (typical for most western languages like English, German, etc.).
		/// </summary>
		LTR = 1,
		/// <summary>
		/// Right to left (typical for eastern languages like arabic, hebrew, etc.).
		/// </summary>
		RTL = 2,
	}

	/// <summary>
	/// Style of line.
	/// </summary>
	public enum LineStyle
	{
		/// <summary>
		/// Solid line.
		/// </summary>
		Solid = 0,
		/// <summary>
		/// Dashed line.
		/// </summary>
		Dash,
		/// <summary>
		/// Dotted ling.
		/// </summary>
		Dot,
		/// <summary>
		/// Alternative dash-dot line.
		/// </summary>
		DashDot,
		/// <summary>
		/// Alternative dash-dotdot line.
		/// </summary>
		DashDotDot,
	}
	#region Text

	/// <summary>
	/// Font style.
	/// </summary>
	public enum FontStyle
	{
		/// <summary>
		/// Normal.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Italic
		/// </summary>
		Italic = 1,
	}

	/// <summary>
	/// Font weight.
	/// </summary>
	public enum FontWeight
	{
		/// <summary>
		/// Normal.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Black.
		/// </summary>
		Black = 1,
		/// <summary>
		/// Bold.
		/// </summary>
		Bold = 2,
		/// <summary>
		/// Extra black.
		/// </summary>
		ExtraBlack = 3,
		/// <summary>
		/// Extra bold.
		/// </summary>
		ExtraBold = 4,
		/// <summary>
		/// Extra light.
		/// </summary>
		ExtraLight = 5,
		/// <summary>
		/// Light.
		/// </summary>
		Light = 6,
		/// <summary>
		/// Medium.
		/// </summary>
		Medium = 7,
		/// <summary>
		/// Semibold.
		/// </summary>
		SemiBold = 8,
		/// <summary>
		/// Semilight.
		/// </summary>
		SemiLight = 9,
		/// <summary>
		/// Thin.
		/// </summary>
		Thin = 10,
	}

	/// <summary>
	/// Type of text decoration.
	/// </summary>
	public enum TextDecoration
	{
		/// <summary>
		/// No decoration.
		/// </summary>
		None = 0,
		/// <summary>
		/// Underline.
		/// </summary>
		Underline = 1,
		/// <summary>
		/// Strikeout.
		/// </summary>
		Strikeout = 2,
	}
	#endregion

	#region Fragments

	/// <summary>
	/// Break types.
	/// </summary>
	public enum BreakEnum
	{
		/// <summary>
		/// No break.
		/// </summary>
		None = 0,
		/// <summary>
		/// Page break.
		/// </summary>
		Page,
		/// <summary>
		/// Column break.
		/// </summary>
		Column,
		/// <summary>
		/// Line break.
		/// </summary>
		Line,
	}

	/// <summary>
	/// Callback called for a paragraph fragment with its offsets.
	/// </summary>
	internal delegate bool EnumerateParagraphCallback(RenderParagraphFragment fragment, double offsX, double offsY);

	#endregion

	#endregion

	/// <summary>
	/// Render document state during preview/exporting.
	/// </summary>
	public enum BeldaTorSourceState
	{
		/// <summary>
		/// Source state unavailable.
		/// </summary>
		Disposed = 0,
		/// <summary>
		/// Document not generated yet.
		/// </summary>
		Unknown = 1,
		/// <summary>
		/// Opening a document (underlying source document).
		/// </summary>
		Opening = 2,
		/// <summary>
		/// Document opened.
		/// </summary>
		Opened = 3,
		/// <summary>
		/// Applying parameter values.
		/// </summary>
		ApplyingParameterValues = 4,
		/// <summary>
		/// Executing custom action.
		/// </summary>
		ExecutingCustomAction = 5,
		/// <summary>
		/// Generating (fetch data and rendering pages).
		/// </summary>
		Generating = 6,
		/// <summary>
		/// Document generated.
		/// </summary>
		Generated = 7,
		/// <summary>
		/// Document generated with error(s).
		/// </summary>
		GeneratedWithErrors = 8,
		/// <summary>
		/// Document generation stopped.
		/// </summary>
		GenerationCancelled = 9,
	}
}
