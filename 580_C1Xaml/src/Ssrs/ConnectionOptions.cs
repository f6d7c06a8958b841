using System.ServiceModel;
using System.Net;
using System.ComponentModel;
using System.Xml.Serialization;

namespace C1.Xaml.Ssrs
{
	/// <summary>
	/// Class with connection options
	/// </summary>
	public class ConnectionOptions
	{
		private NetworkCredential _credential;
		private AuthenticationType _authenticationType = c_DefAuthenticationType;
		private const AuthenticationType c_DefAuthenticationType = C1.Xaml.Ssrs.AuthenticationType.Basic;
		/// <summary>
		/// Constructs the object
		/// </summary>
		public ConnectionOptions()
		{
		}

		/// <summary>
		/// Constructs the object
		/// </summary>
		/// <param name="credential">Credential of a user whose rights will be used to access stored reports</param>
		public ConnectionOptions(NetworkCredential credential)
		{
			_credential = credential;
		}

		/// <summary>
		/// Checks if the credntial are empty
		/// </summary>
		/// <returns>True if the credntial are empty, False otherwise</returns>
		internal bool IsCredentialEmpty()
		{
				return (_credential == null || (string.IsNullOrEmpty(_credential.UserName) && string.IsNullOrEmpty(_credential.Password)));
		}

		/// <summary>
		/// Gets or sets type of authentication used by report server
		/// </summary>
		public AuthenticationType AuthenticationType
		{
			get { return _authenticationType; }
			set { _authenticationType = value; }
		}

		/// <summary>
		/// Gets or sets Credential of a user whose rights will be used to access stored reports.
		/// </summary>
		public NetworkCredential Credential
		{
			get { return _credential; }
			set { _credential = value; }
		}

		/// <summary>
		/// Determines whether AuthenticationType property should be serialized.
		/// </summary>
		/// <returns>True if AuthenticationType property should be serialized, False otherwise</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerialize()
		{
			return _authenticationType != AuthenticationType.Basic;
		}
	}
}
