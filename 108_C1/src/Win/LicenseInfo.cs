namespace C1.Win
{
	// This class provides detailed licensing information
	// to the Help/About box
	internal sealed class LicenseInfo
	{
		// The subtype of license found.
		public LicenseSubtype	Subtype;

		/// <summary>
		/// All fields are public and filled in by the caller; the initial values stand until then.
		/// </summary>
		public bool     Full = false;	// user has a full license
		public bool		Expired;		// The license has expired.

		// Identification information that is encrypted in the license
		// and displayed in the About box
		public string	Name;			// the user's name
		public string	Company;		// the company

		// Other fields that are not encrypted in the license that are retrieved
		// elsewhere are left  at their default values (zero/false).

		// Date of purchase
		public int		Year		= 0;
		public int		Quarter		= 0;


        // Information on the environment we are on, so we can change the Info strings
        // accordingly.
        public bool     HostedInIE = false;    // We're hosted in Internet Explorer
        public bool     IsWebApplication = false;   // project is a Web application.
    }
}
