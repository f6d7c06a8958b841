/*
 * A System.ComponentModel License holding a key string; the three-argument constructor also stores
 * a year and quarter and sets IsDated, while the one-argument form leaves IsDated false and Year
 * and Quarter at zero.
 */
namespace Bridge.Win
{
	using System.ComponentModel;

	internal class ComponentLicense
		: License
	{
		private string _licenseKey;
		private int _year;
		private int _quarter;
		private bool _hasExpirationDate = false;

		internal ComponentLicense(string licenseKey)
		{
			this._licenseKey = licenseKey;
		}
		internal ComponentLicense(string licenseKey, int year, int quarter)
		{
			this._licenseKey = licenseKey;
			this._year = year;
			this._quarter = quarter;
			this._hasExpirationDate = true;
		}

		/// <summary>
		/// Empty because the object holds only strings and integers, with nothing to release.
		/// </summary>
		public override void Dispose()
		{
		}

		public override string LicenseKey
		{
			get { return _licenseKey; }
		}

		public bool IsDated
		{
			get { return _hasExpirationDate; }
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
