// Written from its callers (no part holds it): the report server's authentication, which ConnectionOptions holds
// (Basic by default, the only one it leaves out of serialization) and ConnectionBase turns into the WCF binding's
// client credential type (Basic: none without a credential, else basic; NTLM: NTLM).
namespace C1.Xaml.Ssrs
{
	/// <summary>
	/// Specifies how the report server authenticates the user.
	/// </summary>
	public enum AuthenticationType
	{
		/// <summary>Basic authentication: the credential's user name and password.</summary>
		Basic,
		/// <summary>NTLM authentication.</summary>
		NTLM,
	}
}
