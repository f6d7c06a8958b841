/*
 * A plain list of log entries, adding no members to List.
 */
using System.Collections.Generic;

namespace GrapeCity.Documents.Pdf.Log
{
	internal class LogEntryList : List<LogEntryBase>
	{
	}
}
