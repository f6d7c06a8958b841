#if WINFX
using C1.Util;
#endif

namespace C1.Silverlight.Data
{
	/// <summary>
	/// A simple object with a name and associated properties.
	/// </summary>
	internal class NamedObject
	{
		/// <summary>
		/// This object name.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// Table specific properties.
		/// </summary>
		public PropertyCollection ExtendedProperties
		{
			get 
			{
				if (_xp == null)
					_xp = new PropertyCollection();
				return _xp;
			}
		}
		/// <summary>
		/// Returns the ExtendedProperties collection if created. Otherwise returns null.
		/// </summary>
		internal PropertyCollection GetExtendedProperties()
		{
			return _xp;
		}

		private PropertyCollection _xp;
		private string _name = string.Empty;
	}
}
