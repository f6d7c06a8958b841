/*
 * Parses one tab-separated parameter description into a name, a value type, a default value and an
 * optional list of choices, and leaves the control unset.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.TalleRen
{
	internal class Parm
	{
		internal string _name;
		internal string _value;
		internal Type _type;
		internal Control _ctl;
		internal string[] _options;

		internal Parm(string str)
		{
            // Fields come in the order name, type, value, options, and any missing trailing field
            // keeps the default set below.
            string[] parts = str.Split('\t');

			_name = string.Empty;
			if (parts.Length > 0)
				_name = Util.Misc.Unbracket(parts[0]);

			_type = typeof(string);
			if (parts.Length > 1)
			{
				// Unrecognized type names leave the type as string, and every integer kind, even
				// "long", maps to int.
				switch (parts[1].ToLower(CultureInfo.CurrentCulture))
				{
					case "date":
					case "datetime":
						_type = typeof(DateTime);
						break;
					case "bit":		
					case "byte":		
					case "int":			
					case "short":		
					case "long":		
						_type = typeof(int);
						break;
					case "single":	
					case "ieeesingle":
						_type = typeof(float);
						break;
					case "double":	
					case "ieeedouble":
					case "currency":	
						_type = typeof(double);
						break;
					case "boolean":	
					case "bool":		
					case "yesno":	
						_type = typeof(bool);
						break;
					case "text":	
					case "string":		
						_type = typeof(string);
						break;
				}
			}

			_value = string.Empty;
			if (parts.Length > 2)
				_value = Util.Misc.Unquote(parts[2]);

			_options = null;
			if (parts.Length > 3)
			{
				string sOptions = Util.Misc.Unquote(parts[3]);
				// Without a '|' the options stay null, so "a|b" gives two choices but "a" gives
				// none.
				if (sOptions.Length > 0 && sOptions.IndexOf('|') > -1)
				{
					_options = sOptions.Split('|');
				}
			}

			_ctl = null;
		}
    }

}
