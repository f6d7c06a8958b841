/*
 * Settable flags that record child processing and which automatic sizes are resolved.
 */
namespace C1.FenleVel
{
	internal interface IAreaResolvedInfo
	{
		bool IsChildrenProcessing { get; set; }
		bool AutoSizeRequested { get; set; }
		bool AutoHeightResolved { get; set; }
		bool AutoWidthResolved { get; set; }
	}
}
