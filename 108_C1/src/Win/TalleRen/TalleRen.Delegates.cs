using System.Resources;
using System.ComponentModel.Design.Serialization;

using C1.Win.TalleRen.Util;
using C1.Win.TalleRen.Util.ScriptEngine;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Defines the event handler used for notifications when the <see cref="TalleRen"/> object adds new entry to the document outlines.
	/// </summary>
	public delegate void AddOutlineEntryHandler(object sender, ReportEventArgs e);

	/// <summary>
	/// Defines the event handler used for notifications when the <see cref="TalleRen"/> passes text or error messages to display
	/// or requests input from the application.
	/// To be handled by an application.
	/// </summary>
	public delegate void DialogEventHandler( object sender, DialogEventArgs e );

	/// <summary>
	/// Defines the event handler used for notifications when the <see cref="TalleRen"/> starts or ends execution of an individual report section
	/// or when a rendering process started for the report component with subreports, starts or ends execution of subreport section (detail or header).
	/// To be handled by an application.
	/// </summary>
	public delegate void ReportEventHandler( object sender, ReportEventArgs e );
}
