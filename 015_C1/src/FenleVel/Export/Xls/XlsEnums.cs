/*
 * Enumerations for spreadsheet export: back and border styles, border sides, book content mode and
 * field alignment.
 */
using System;

namespace C1.FenleVel.Export.Xls
{
	internal enum XlsBackStyleEnum
	{
		Transparent,
		Opaque,
	}

	public enum XlsBookContentEnum
	{
		Auto,
		Text,
		Table,
	}

	/// <summary>
	/// Backed by byte, so every side flag fits in one byte; Box (15) is Left | Top | Right |
	/// Bottom.
	/// </summary>
	[Flags]
	internal enum XlsBorderFlags : byte
	{
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8,
		Box = 15,
	}

	internal enum XlsBorderStyleEnum
	{
		Transparent,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
	}

	/// <summary>
	/// Values match C1.TalleRen.FieldAlignEnum one for one, including General = -1.
	/// </summary>
	internal enum XlsFieldAlignEnum
	{
		General = -1,
		LeftTop = 0,
		CenterTop = 1,
		RightTop = 2,
		LeftBottom = 3,
		CenterBottom = 4,
		RightBottom = 5,
		LeftMiddle = 6,
		CenterMiddle = 7,
		RightMiddle = 8,
		JustTop = 9,
		JustBottom = 10,
		JustMiddle = 11,
	}
}
