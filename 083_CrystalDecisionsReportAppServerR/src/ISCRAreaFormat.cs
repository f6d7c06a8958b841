/*
 * Imports the COM interface for an area's format switches: drill-down hiding, suppression, page
 * breaks before and after, and keep-together.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[ComImport, Guid("A23EB5DE-50CE-44FC-92F1-D4D8F56F5012")]
	public interface ISCRAreaFormat
	{
		/// <summary>
		/// Dispatch IDs 1 to 5 identify each property in late-bound COM calls, so renumbering them
		/// would break those calls.
		/// </summary>
		[DispId(1)]
		bool EnableHideForDrillDown { get; set; }

		[DispId(2)]
		bool EnableSuppress { get; set; }

		[DispId(3)]
		bool EnableNewPageAfter { get; set; }

		[DispId(4)]
		bool EnableNewPageBefore { get; set; }

		[DispId(5)]
		bool EnableKeepTogether { get; set; }
	}
}
