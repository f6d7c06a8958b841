/*
 * Plain holder for the values gathered for one calendar item: its UID, sequence and range numbers,
 * recurrence id, and separate lists of recurrence and exclusion rules, dates and periods, all
 * starting empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace C1.MisaVia
{
	internal class ICalImportInfo
	{
		internal string _UID = string.Empty;
		internal int _sequence;
		internal int _range;
		internal DateTime _recurrenceId;
		internal List<ICalPattern> _patterns = new List<ICalPattern>();
		internal List<ICalPattern> _exrules = new List<ICalPattern>();
		internal List<DateTime> _rdates = new List<DateTime>();
		internal List<DateTime> _exdates = new List<DateTime>();
		internal List<Period> _rperiods = new List<Period>();
		internal List<Period> _experiods = new List<Period>();
	}
}
