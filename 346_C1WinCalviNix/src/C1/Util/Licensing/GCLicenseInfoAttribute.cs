using System;

namespace C1.Util.Licensing
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true, Inherited = false),
    System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class GCLicenseInfoAttribute : Attribute
    {
        private ushort _vendorCode;
        private ushort _packageCode;
        private string _password;
        private string _guid;

        public GCLicenseInfoAttribute(int vendorCode, int packageCode, string password, string guid)
        {
            VendorCode = (ushort)vendorCode;
            PackageCode = (ushort)packageCode;
            Password = password;
            Guid = guid;
        }

        public ushort VendorCode
        {
            get
            {
                return _vendorCode;
            }
            set
            {
                _vendorCode = value;
            }
        }

        public ushort PackageCode
        {
            get
            {
                return _packageCode;
            }
            set
            {
                _packageCode = value;
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        public string Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        }
    }
}
