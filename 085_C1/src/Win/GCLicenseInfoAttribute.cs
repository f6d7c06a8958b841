using System;

#region Assembly Attributes
namespace C1.Win
{

	//-----------------------------------------------------------------------------
	/// <summary>
	/// GCLicenseInfoAttribute is used to specify a vendor code and package code for
	/// a component.
	///
	/// It is also used to provide a password, if one is desired to protect the
	/// design-time features of the component; default is no password.  If it is
	/// specified, only persons who know the password will be able to use the
	/// component in the IDE.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
	internal class GCLicenseInfoAttribute : Attribute
	{
		//-----------------------------------------
		#region Private members ------------------
		//

		//-----------------------------------
		//
		private ushort  _vendorCode;
		private ushort  _packageCode;
		private string  _password;
		private string  _guid;

		#endregion

		//-----------------------------------------
		#region Private methods ------------------

		//-----------------------------------
		//
		private void _setValues(ushort vendorCode, ushort packageCode, 
			string password, string guid)
		{
			_vendorCode = vendorCode;
			_packageCode = packageCode;
			_password = password;
			_guid = guid;
		}

		//-----------------------------------
		//
		private void _setValues(int vendorCode, int packageCode, 
			string password, string guid)
		{
			this._setValues(Convert.ToUInt16(vendorCode), Convert.ToUInt16(packageCode),
				password, guid);
		}

		#endregion
		//-----------------------------------------
		#region Public methods -------------------

		//-----------------------------------
		//
		/// <summary>
		/// Constructor.  The UInt16 version.  Used by the toolkit.
		/// </summary>
		/// <param name="vendorCode">The vendor's code.</param>
		/// <param name="packageCode">The component's code.</param>
		/// <param name="password">Optional password.</param>
		/// <param name="guid">GUID for the component.</param>
		public GCLicenseInfoAttribute(
			UInt16 vendorCode, UInt16 packageCode, string password, string guid)
		{
			this._setValues(vendorCode, packageCode, password, guid);
		}

		//-----------------------------------
		//
		/// <summary>
		/// Constructor.  The Int32 version.
		/// </summary>
		/// <param name="vendorCode">The vendor's code.</param>
		/// <param name="packageCode">The component's code.</param>
		/// <param name="password">Optional password.</param>
		/// <param name="guid">GUID for the component.</param>
		public GCLicenseInfoAttribute(
			Int32 vendorCode, Int32 packageCode, string password, string guid)
		{
			this._setValues(vendorCode, packageCode, password, guid);
		}

		#endregion
		//-----------------------------------------
		#region Private properties ---------------

		//-----------------------------------
		//
		/// <summary>
		/// The vendor code.
		/// </summary>
		internal UInt16 VendorCode
		{
			get { return _vendorCode; }
		}

		//-----------------------------------
		//
		/// <summary>
		/// The package code.
		/// </summary>
		internal UInt16 PackageCode
		{
			get { return _packageCode; }
		}

		//-----------------------------------
		//
		/// <summary>
		/// A password.
		/// </summary>
		internal string Password
		{
			get { return _password; }
		}

		//-----------------------------------
		//
		/// <summary>
		/// The GUID.
		/// </summary>
		internal string Guid
		{
			get { return _guid; }
		}

		#endregion
	}
}
#endregion
