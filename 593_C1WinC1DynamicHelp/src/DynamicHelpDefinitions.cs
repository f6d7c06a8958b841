/*
 * Declares the callbacks for help requests and cancellable component events, and the sides where
 * help can be placed.
 */
namespace C1.Win.C1DynamicHelp
{
	#region Events

    internal delegate void HelpRequestHandler(object sender, HelpElement e);
    internal enum HelpPosition
    {
	    /// <summary>
	    /// Zero, so a default HelpPosition reads as Unset.
	    /// </summary>
	    Unset = 0,
	    Left = 1,
	    Right = 2,
	    Top = 3,
	    Bottom2 = 4,
    }
    internal delegate void ComponentEventHandler(object sender, HelpElementCancelEventArgs e);
	#endregion Events
}
