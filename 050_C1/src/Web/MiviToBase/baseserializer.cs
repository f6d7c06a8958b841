/*
 * Holds a string value and uses Loaded to record whether it was ever assigned, even to an empty
 * string.
 */
using System;
using System.ComponentModel;

namespace C1.Web.MiviToBase
{
	[Browsable( false )]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public abstract class baseSerializer
	{
		private String	_value = "";
		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DefaultValue( "" )]
		public String Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
				Loaded = true;
			}
		}

		internal bool	Loaded;
	}
}
