/*
 * Declares an attribute that attaches a vendor code, package code, password string and guid string
 * to an assembly or class, and exposes them as settable properties.
 */
namespace C1.Util.Licensing {

	/// <summary>
	/// Several instances may sit on one target, and a derived class does not inherit them.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Assembly|System.AttributeTargets.Class, Inherited=false, AllowMultiple=true)]
	class GCLicenseInfoAttribute : System.Attribute {
		private ushort _vendorCode;
		private ushort _packageCode;
		private string _password;
		private string _guid;

		public GCLicenseInfoAttribute(int vendorCode, int packageCode, string password, string guid) {
			// In an unchecked context the casts keep only the low 16 bits, so 65537 becomes 1.
			VendorCode = (ushort)vendorCode;
			PackageCode = (ushort)packageCode;
			Password = password;
			Guid = guid;
		}

		public ushort VendorCode { 
			get {
				return _vendorCode;
			}
			set {
				_vendorCode = value;
			}
		}

		public ushort PackageCode { 
			get {
				return _packageCode;
			}
			set {
				_packageCode = value;
			}
		}

		public string Password { 
			get {
				return _password;
			}
			set {
				_password = value;
			}
		}

		public string Guid { 
			get {
				return _guid;
			}
			set {
				_guid = value;
			}
		}
	}
}
