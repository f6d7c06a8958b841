// Written from its callers (the designer's AutoFormatStylesWorker): no part holds the input editors' theme list.
// The members are those the worker names, in the order its switches list them.
namespace C1.Web.GaldaZo
{
	/// <summary>
	/// The predefined looks of the input editors.
	/// </summary>
	public enum PredefinedStylesEnum
	{
		Default,
		WindowsXPSilver,
		WindowsXPOlive,
		WindowsXPBlue,
		Windows2000,
		Office2003Silver,
		Office2003Olive,
		Office2003Blue
	}
}
