/*
 * Imports the COM interface for a report area, which exposes the area's sections and its
 * area-level format settings.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[ComImport]
	[Guid("F321EB77-4122-11D3-9D7C-00902741EE80")]
	public interface ISCRArea
	{
		[DispId(1)]
		Sections Sections { get; set; }

		[DispId(2)]
		ISCRAreaFormat Format { get; set; }
	}
}
