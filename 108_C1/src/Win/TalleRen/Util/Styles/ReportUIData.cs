using System;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.TalleRen.Util.ScriptEngine;

namespace C1.Win.TalleRen.Util.Styles
{
	/// <summary>
	/// Specifies Flags enumeration for rendering style parts.
	/// </summary>
	[Flags()]
	internal enum RenderFlags
	{
		/// <summary>
		/// All sets every bit in the low byte, covering parts added later as well as the three
		/// defined ones.
		/// </summary>
		None		= 0x00,
		Background	= 0x01,
		Border		= 0x02,
		Content		= 0x04,
		All			= 0xFF
	}

	/// <summary>
	/// Specifies the display mode.
	/// </summary>
	internal enum DisplayEnum
	{
		TextOnly,
		ImageOnly,
		Overlay,
		Stack,
		None,
	}

	/// <summary>
	/// Specifies image aligning.
	/// </summary>
	internal enum AlignImageEnum
	{
		/// <summary>
		/// The first nine values are position pairs, horizontal first; the rest size, repeat or
		/// hide the image.
		/// </summary>
		LeftTop,
		LeftCenter,
		LeftBottom,
		CenterTop,
		CenterCenter,
		CenterBottom,
		RightTop,
		RightCenter,
		RightBottom,			
		Scale,
		Stretch,
		Tile,
		Hide,
	}

	/// <summary>
	/// Specifies the horizontal alignment of the text.
	/// </summary>
	internal enum AlignHorzEnum
	{
		/// <summary>
		/// General is distinct from Near, so the alignment can follow the content rather than being
		/// fixed.
		/// </summary>
		General,
		Near,
		Center,
		Far,
		Justify
	}

	/// <summary>
	/// Specifies the vertical alignment of the text.
	/// </summary>
	internal enum AlignVertEnum
	{
		Top,
		Center,
		Bottom
	}

	/// <summary>
	/// Direction of text rendering.
	/// </summary>
	internal enum TextDirEnum
	{
		Normal,
		Up,
		Down
	}
}
