/*
 * Flag bits for rendering the document and rendering overlays; both may be set.
 */
using System;

namespace C1.TalleRen
{
	[Flags]
	internal enum ReportStageEnum
	{
		RenderDoc		= 0x0001,
		RenderOverlays	= 0x0002
	}
}
