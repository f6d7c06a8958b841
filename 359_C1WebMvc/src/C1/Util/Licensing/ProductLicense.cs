// Stand-in for the product licence key reader that LicenseHandler and StandardLicenseProcessor call
// (C1.Util.Licensing.ProductLicense): the real one decodes licence keys, which is not rebuilt here.
// This one reads no key: Decrypt yields nothing and every key it is handed stays unread, so each
// licence check that goes through it refuses. Members are those its callers use.
namespace C1.Util.Licensing
{
    internal class ProductLicense
    {
        /// <summary>The key text; never read from a licence here.</summary>
        public string Key { get; set; }

        /// <summary>A key this stand-in holds counts as expired.</summary>
        public bool IsExpired
        {
            get { return true; }
        }

        /// <summary>Reads nothing: the key stays expired.</summary>
        public void CheckExpirationDate(string assemblyVersion)
        {
        }

        /// <summary>Decodes no licence data: the result is empty.</summary>
        public static string Decrypt(string data)
        {
            return string.Empty;
        }
    }
}
