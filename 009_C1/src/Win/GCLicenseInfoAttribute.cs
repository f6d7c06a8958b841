namespace C1.Win
{
	/// <summary>
	/// This assemblyLevel attribute is used for providing license informations.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	internal class GCLicenseInfoAttribute : System.Attribute
	{
		/// <summary>
		/// Constructor with vendorCode（UInt16)、packageCode(UInt16)、password(String)、guid(String)
		/// </summary>
		public GCLicenseInfoAttribute(ushort vendorCode, ushort packageCode, string password, string guid)
		{
			// The ushort overload stores the values as given, with no range check or null check on
			// password and guid.
			_setValues(vendorCode, packageCode, password, guid);
		}

		/// <summary>
		/// Constructor with vendorCode、packageCode as Int.
		/// </summary>
		public GCLicenseInfoAttribute(int vendorCode, int packageCode, string password, string guid)
		{
			// Plain integer literals in an attribute declaration bind to this overload, so every
			// int-based declaration goes through the range-checked conversion.
			_setValues(vendorCode, packageCode, password, guid);
		}


		/// <summary>
		/// This is internal method tht sets private fields.
		/// </summary>
		private void _setValues(ushort vendorCode, ushort packageCode, string password, string guid)
		{
			_vendorCode = vendorCode;
			_packageCode = packageCode;
			_password = password;
			_guid = guid;
		}

		/// <summary>
		/// This is internal method tht sets private fields.
		/// </summary>
		private void _setValues(int vendorCode, int packageCode, string password, string guid)
		{
			// Convert.ToUInt16 throws OverflowException for values below 0 or above 65535, so an
			// out-of-range code fails when the attribute is read through reflection, not when
			// compiling. For example, 70000 throws, while 65535 is stored unchanged.
			this._setValues(System.Convert.ToUInt16(vendorCode), System.Convert.ToUInt16(packageCode), password, guid);
		}


		/// <summary>
		/// Gets the value of VendorCode property.
		/// </summary>
		internal System.UInt16 VendorCode
		{
			get { return _vendorCode; }
		}

		/// <summary>
		/// Gets the value of PackageCode property.
		/// </summary>
		internal System.UInt16 PackageCode
		{
			get { return _packageCode; }
		}

		/// <summary>
		/// Gets the value of Password property.
		/// </summary>
		internal string Password
		{
			get { return _password; }
		}

		/// <summary>
		/// Gets the value of Guid property.
		/// </summary>
		internal string Guid
		{
			get { return _guid; }
		}


		System.UInt16 _vendorCode;	//private field for VendorCode property
		System.UInt16 _packageCode;	//private field for PackageCode property
		string _password;	//private field for Password property
		string _guid;	//private field for Guid property
	}
}
