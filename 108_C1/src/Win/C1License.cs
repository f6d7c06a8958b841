using System.ComponentModel;

namespace C1.Win
{
	// Extended License class that returns the encrypted license information
	// along with the LicenseKey, the Year, and the Quarter.
	// This makes it easier to display the license info in the about box
	// and assembly reports without significant additional work.
	//
	internal class C1License : License
	{
		private string	_licenseKey;		// License information
		// additional source information
		private int		_year;
		private int		_quarter;
		private bool	_expired = false;	// license expired

		// license constructor
		internal C1License(string licenseKey)
		{
			_licenseKey = licenseKey;
		}
		// license constructor
		internal C1License(string licenseKey, int year, int quarter)
		{
			_licenseKey = licenseKey;
			_year = year;
			_quarter = quarter;
			// Only this constructor sets Expired, so a license carrying a year and quarter always
			// reports as expired.
			_expired = true;
		}

		/// <summary>
		/// There is nothing to release.
		/// </summary>
		public override void Dispose()
		{
		}

		// the component's encrypted license information
		public override string LicenseKey 
		{
			get { return _licenseKey; }
		}

		// whether or not the license has expired
		public bool Expired
		{
			get { return _expired; }
		}

		// year of purchase, zero if a special key
		public int Year
		{
			get { return _year; }
		}

		// quarter of purchase, zero if special key
		public int Quarter
		{
			get { return _quarter; }
		}
	}
}
