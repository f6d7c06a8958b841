using System.Drawing.Design;

namespace C1.Framework
{
	/// <summary>
	/// Specifies the type of event handler used in the ToolTip's Popup event.
	/// </summary>
	internal delegate void PopupEventHandler(object sender, PopupEventArgs e);
}

#pragma warning restore 1591
