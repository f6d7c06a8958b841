/*
 * Declares the callback mode enum and two callback contracts: one exposes control state, a
 * callback switch and a result string, the other the callback action and wait-message settings.
 */
using System.Web.UI;

namespace C1.Web.C1CallbackHelper
	{
	#region enums
	internal enum CallbackMode
	{
		EnumerateScriptBlocks,
		Refresh,
	}
	#endregion

	#region interfaces
	internal interface IC1Callback1
	{
		object ControlState { get; set; }
		bool EnableCallback { get; }
		string GetCallbackResult();
	}
	internal interface IC1Callback2
	{
		CallbackMode CallbackAction { get; set; }
		string WaitMessage { get; set; }
		string WaitControlID { get; set; }
	}
	#endregion
}
