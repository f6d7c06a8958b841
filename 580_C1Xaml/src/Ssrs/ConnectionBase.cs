/*
 * Shared plumbing for SOAP connections to a report server. SetConnectionOptions stores the server
 * address and options, and derived classes must call it first, because CreateBinding and
 * SetupClientCredentials read those options without a null check. Those two methods turn the
 * stored options into a BasicHttpBinding and client credentials for a channel factory. For each
 * call, InitOperationContext opens an operation scope on the channel and attaches an
 * Accept-Language header, plus an execution header when an ID is given. Parameter values are
 * formatted and parsed with ActualLanguage, so setting Language changes both conversions and the
 * header.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Security.Principal;
using C1.Xaml.ImportServices.ReportExecutionXaml;
using System.Globalization;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Net;

namespace C1.Xaml.Ssrs
{
	/// <summary>
	/// Base class for connections to SSRS.
	/// </summary>
	public abstract partial class ConnectionBase : IDisposable
	{
		/// <summary>
		/// Endpoint file name that derived classes append to the server address with Combine.
		/// </summary>
		internal const string c_ReportingService = "ReportService2005.asmx";
		internal const string c_ReportExecution = "ReportExecution2005.asmx";

		/// <summary>
		/// Directory separation character.
		/// </summary>
		public const string AltDirectorySeparator = "/";

		/// <summary>
		/// Server base URI exactly as passed to SetConnectionOptions; its scheme decides the
		/// security mode in CreateBinding.
		/// </summary>
		private string _reportServer;
		/// <summary>
		/// Null until SetConnectionOptions runs; CreateBinding and SetupClientCredentials
		/// dereference it directly.
		/// </summary>
		private ConnectionOptions _connectionOptions;
		/// <summary>
		/// Optional culture override; null makes ActualLanguage fall back to the current UI
		/// culture.
		/// </summary>
		private CultureInfo _language;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionBase "/> class.
		/// </summary>
		public ConnectionBase()
		{
		}

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the <see cref="ConnectionBase"/> is reclaimed by garbage collection.
		/// </summary>
		~ConnectionBase()
		{
			// Calls the virtual Dispose, so a derived override such as the one that aborts a
			// channel factory also runs during finalization.
			Dispose();
		}

		internal partial struct ChannelWrapper<T> : IDisposable where T : class, IClientChannel
		{
			/// <summary>
			/// Null when the wrapper was default-constructed, so callers must check it before
			/// making calls.
			/// </summary>
			public T Channel;
			/// <summary>
			/// Null exactly when Channel is null.
			/// </summary>
			private OperationContextScope _scope;

			/// <summary>
			/// Opening the scope makes OperationContext.Current refer to this channel on the
			/// current thread. Accept-Language is taken from CurrentCulture here, not from
			/// ActualLanguage.
			/// </summary>
			public ChannelWrapper(T channel)
			{
				Channel = channel;
				if (Channel != null)
				{
					// The scope must exist before OperationContext.Current is used on the next
					// lines; otherwise the property would be written to another context or to
					// null.
					_scope = new OperationContextScope((IContextChannel)Channel);
          HttpRequestMessageProperty httpRequestProperty = new HttpRequestMessageProperty();
					httpRequestProperty.Headers[HttpRequestHeader.AcceptLanguage] = CultureInfo.CurrentCulture.Name;
					OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = httpRequestProperty;
				}
				else
					_scope = null;
			}

			/// <summary>
			/// Dispose and Abort both go through Close, with Abort passing true; a caller that
			/// aborts inside a using block still gets Dispose afterwards.
			/// </summary>
			public void Dispose()
			{
				Close(false);
			}

			public void Abort()
			{
				Close(true);
			}
		}

		internal Binding CreateBinding()
		{
			var result = new BasicHttpBinding();
			result.Security.Mode = _reportServer != null && _reportServer.StartsWith("https:", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.TransportCredentialOnly;
			switch (_connectionOptions.AuthenticationType)
			{
				case AuthenticationType.Basic:
					// Basic with neither a user name nor a password sends no credentials at all,
					// matching SetupClientCredentials, which then sets no user name.
					if (_connectionOptions.IsCredentialEmpty())
						result.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
					else
						result.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
					break;
				case AuthenticationType.NTLM:
					result.Security.Transport.ClientCredentialType = HttpClientCredentialType.Ntlm;
					break;
				// Every other AuthenticationType value, including undefined ones, uses Windows
				// credentials.
				default:
					result.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
					break;
			}
			// Raises the default 64 KB limits so that large catalog or report responses are not
			// rejected.
			result.MaxBufferSize = int.MaxValue;
			result.MaxReceivedMessageSize = int.MaxValue;
			result.AllowCookies = true;
			return result;
		}

		internal void SetupClientCredentials(ClientCredentials clientCredentials)
		{
			if (_connectionOptions.AuthenticationType == AuthenticationType.Basic)
			{
				if (!_connectionOptions.IsCredentialEmpty())
				{
					if (string.IsNullOrEmpty(_connectionOptions.Credential.Domain))
						clientCredentials.UserName.UserName = _connectionOptions.Credential.UserName;
					else
						clientCredentials.UserName.UserName = _connectionOptions.Credential.Domain + "\\" + _connectionOptions.Credential.UserName;
					clientCredentials.UserName.Password = _connectionOptions.Credential.Password;
				}
			}
			else if (_connectionOptions.Credential != null)
				clientCredentials.Windows.ClientCredential = _connectionOptions.Credential;
			// Set for every authentication type, so the server may impersonate the client's
			// Windows identity.
			clientCredentials.Windows.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
		}

		/// <summary>
		/// Needs an active OperationContextScope, because OperationContext.Current is null without
		/// one. It also replaces any request property already set, such as the one added by
		/// ChannelWrapper.
		/// </summary>
		internal void SetAcceptLanguage()
		{
			var requestProperty = new HttpRequestMessageProperty();
			requestProperty.Headers[HttpRequestHeader.AcceptLanguage] = ActualLanguage.Name;
			OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = requestProperty;
		}

		/// <summary>
		/// The caller owns the returned scope and must dispose it on the same thread, usually with
		/// using, to restore the previous context.
		/// </summary>
		internal OperationContextScope InitOperationContext(IClientChannel channel)
		{
			var scope = new OperationContextScope((IContextChannel)channel);
			SetAcceptLanguage();
			return scope;
		}

		internal void SetExecutionHeader(string executionId)
		{
			var execHeader = new ExecutionHeader();
			execHeader.ExecutionID = executionId;
			// Adds the execution ID as a SOAP header on the outgoing message of the current
			// context.
			OperationContext.Current.OutgoingMessageHeaders.Add(execHeader.CreateMessageHeader());
		}

		internal OperationContextScope InitOperationContext(IClientChannel channel, string executionId)
		{
			// The scope is created first, because both header steps write into
			// OperationContext.Current.
			var scope = new OperationContextScope((IContextChannel)channel);
			SetAcceptLanguage();
			SetExecutionHeader(executionId);
			return scope;
		}

		internal CultureInfo ActualLanguage
		{
			get
			{
				if (_language != null)
					return _language;
				else
					return CultureInfo.CurrentUICulture;
			}
		}

		internal static bool IsCommunicationObjectAbortedException(Exception ex)
		{
			// Checks only the exception itself and its direct inner exception, not deeper nesting.
			return ex is CommunicationObjectAbortedException || ex.InnerException is CommunicationObjectAbortedException;
		}

		internal static bool IsSecurityException(Exception ex)
		{
			return ex is MessageSecurityException || ex.InnerException is MessageSecurityException;
		}

		/// <summary>
		/// Abort is used rather than Close, so a faulted factory does not throw. Nulling the
		/// reference makes repeated calls no-ops.
		/// </summary>
		internal static void DisposeFactory<T>(ref ChannelFactory<T> factory)
		{
			if (factory != null)
			{
				factory.Abort();
				factory = null;
			}
		}

		/// <summary>
		/// Converts a typed parameter value into string.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>String representation of a parameter value.</returns>
		public string ParameterValueToString(object value)
		{
			// Numbers and DateTime use ActualLanguage, so 1234.5 becomes "1234,5" under de-DE.
			// Booleans are always lowercase "true"/"false", which TryParameterValueFromString
			// accepts.
			if (value == null) 
				return null;
			if (value is double)
				return ((double)value).ToString(ActualLanguage);
			else if (value is float)
				return ((float)value).ToString(ActualLanguage);
			else if (value is decimal)
				return ((decimal)value).ToString(ActualLanguage);
			else if (value is sbyte)
				return ((sbyte)value).ToString(ActualLanguage);
			else if (value is byte)
				return ((byte)value).ToString(ActualLanguage);
			else if (value is short)
				return ((short)value).ToString(ActualLanguage);
			else if (value is int)
				return ((int)value).ToString(ActualLanguage);
			else if (value is long)
				return ((long)value).ToString(ActualLanguage);
			else if (value is ushort)
				return ((ushort)value).ToString(ActualLanguage);
			else if (value is uint)
				return ((uint)value).ToString(ActualLanguage);
			else if (value is ulong)
				return ((ulong)value).ToString(ActualLanguage);
			else if (value is DateTime)
				return ((DateTime)value).ToString(ActualLanguage);
			else if (value is bool)
				return ((bool)value) ? "true" : "false";
			else
				return value.ToString();
		}

		/// <summary>
		/// Tries to converts a string values into an object based on specified parameterType.
		/// </summary>
		/// <param name="str">The string representation of the value.</param>
		/// <param name="parameterType">Type of the parameter.</param>
		/// <param name="v">The resulting converted value.</param>
		/// <returns>True if conversion is successfull; otherwise False.</returns>
		public bool TryParameterValueFromString(string str, ParameterTypeEnum parameterType, out object v)
		{
			// Stays null when parsing fails.
			v = null;
			switch (parameterType)
			{
				case ParameterTypeEnum.Boolean:
					// Compares using the current culture, not ActualLanguage; a null str matches
					// neither word and returns false.
					if (string.Compare(str, "true", StringComparison.CurrentCultureIgnoreCase) == 0)
					{
						v = true;
						return true;
					}

					if (string.Compare(str, "false", StringComparison.CurrentCultureIgnoreCase) == 0)
					{
						v = false;
						return true;
					}

					return false;
				case ParameterTypeEnum.DateTime:
					DateTime dt;
					// Field order follows ActualLanguage, so the same text can give different
					// dates under different cultures.
					if (DateTime.TryParse(str, ActualLanguage, DateTimeStyles.None, out dt))
					{
						v = dt;
						return true;
					}

					return false;
				case ParameterTypeEnum.Float:
					double fl;
					// NumberStyles.Any also accepts thousands separators, currency symbols,
					// parentheses and exponents; under en-US "1,234.5" gives 1234.5 as a double.
					if (double.TryParse(str,
						NumberStyles.Any,
						ActualLanguage, out fl))
					{
						v = fl;
						return true;
					}

					return false;
				case ParameterTypeEnum.Integer:
					int it;
					// Under en-US "1,000" parses to 1000; text with a fraction or out of int range
					// returns false.
					if (int.TryParse(str,
						NumberStyles.Any,
						ActualLanguage, out it))
					{
						v = it;
						return true;
					}

					return false;
				// String and other types pass through unchanged and always succeed, even when str
				// is null.
				default:
					v = str;
					return true;
			}
		}

		#region IDisposable interface

		/// <summary>
		/// Releases all resources used by the <see cref="ConnectionBase"/> object.
		/// </summary>
		public virtual void Dispose()
		{
		}
		#endregion //IDisposable interface

			#region public
		/// <summary>
		/// Provides connection configuration details.
		/// </summary>
		/// <param name="reportServer">URI of the report server.</param>
		/// <param name="connectionOptions">ConnectionOptions class instance.</param>
		public virtual void SetConnectionOptions(string reportServer, ConnectionOptions connectionOptions)
		{
			// Only stores the values; overrides call this first and then rebuild their channel
			// factories from the new settings.
			_reportServer = reportServer;
			_connectionOptions = connectionOptions;
		}

		/// <summary>
		/// Gets or sets the language to use for conversion of different parameter types into string.
		/// </summary>
		public CultureInfo Language
		{
			get { return _language; }
			// Null is allowed and restores the fallback to the current UI culture for later
			// conversions and headers.
			set { _language = value; }
		}

		/// <summary>
		/// Gets the connection's target report server.
		/// </summary>
		public string ReportServer
		{
			get { return _reportServer; }
		}

		/// <summary>
		/// Gets the connection settings.
		/// </summary>
		public ConnectionOptions ConnectionOptions
		{
			get { return _connectionOptions; }
		}

		// path-join
		/// <summary>
		/// Combines the specified addresses.
		/// </summary>
		/// <param name="addr1">The addr1.</param>
		/// <param name="addr2">The addr2.</param>
		/// <returns></returns>
		public static string Combine(string addr1, string addr2)
		{
			if (string.IsNullOrEmpty(addr1))
				return addr2;
			if (string.IsNullOrEmpty(addr2))
				return addr1;
			var s = addr1.EndsWith(AltDirectorySeparator) ? addr1 : addr1 + AltDirectorySeparator;
			s += addr2.StartsWith(AltDirectorySeparator) ? addr2.Substring(1) : addr2;
			return s;
		}
		#endregion //public
	}
}
