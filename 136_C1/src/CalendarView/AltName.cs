/*
 * Holds three names fixed at construction plus a formatted name that starts empty and changes only
 * through SetFormattedName; as a struct, that call changes only the copy it is made on.
 */
namespace C1.CalendarView
{
	internal struct AltName
	{
		string _name;
		string _shortName;
		string _symbol;
		string _formattedName;

		public AltName(string name, string shortName, string symbol)
		{
			_name = name;
			_shortName = shortName;
			_symbol = symbol;
			_formattedName = "";
		}

		public string Name { get { return _name; } }
		public string ShortName { get { return _shortName; } }
		public string Symbol { get { return _symbol; } }

		public string FormattedName { get { return _formattedName; } }

		public void SetFormattedName(string name)
		{
			_formattedName = name;
		}
	}
}
