/*
 * A license object holding a key and, for expired licenses, a year and quarter; it owns nothing,
 * so Dispose does nothing.
 */
using System.ComponentModel;
namespace C1.Win
{
	internal class C1License : License
	{
		private string _licenseKey;
		private int _year;
		private int _quarter;
		private bool _expired = false;
		
		internal C1License(string licenseKey)
		{
			this._licenseKey = licenseKey;
		}

		/// <summary>
		/// Only this constructor sets Expired, so passing a year and quarter always yields an
		/// expired license.
		/// </summary>
		internal C1License(string licenseKey, int year, int quarter)
		{
			this._licenseKey = licenseKey;
			this._year = year;
			this._quarter = quarter;
			_expired = true;
		}

		public override void Dispose()
		{
		}

		public override string LicenseKey
		{
			get { return _licenseKey;}
		}

		public bool Expired
		{
			get { return _expired; }
		}

		public int Year
		{
			get { return _year; }
		}

		public int Quarter
		{
			get { return _quarter; }
		}
	}

}
