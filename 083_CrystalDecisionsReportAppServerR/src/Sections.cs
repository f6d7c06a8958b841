namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The sections of an area (ISCRArea.Sections), written from its callers: the report importer
	/// walks them in order with foreach.
	/// </summary>
	[ComImport]
	[Guid("0D1C4E3A-6F2B-4B8E-9C55-2F1A7D3E8B61")]
	public interface Sections : IEnumerable
	{
	}
}
