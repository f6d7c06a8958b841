using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace C1.Win
{
	#region ProductConstants
	internal class ProductConstants
	{
		internal const string EvalEdition = "eval";
		internal const string InternalEdition = "int";
		internal const string CompanyName = "VelteNor LLC";
		internal const string UnknownValue = "(unknown)";
		
		internal const string VisualStudioConfigFile ="devenv.exe.config";
		internal const string WebMatrixConfigFile ="webmatrix.exe.config";
		internal const string BorlandConfigFile ="bds.exe.config";

		internal const string LegacyStudioGuid = "724E8A91-AF12-4a3b-9AEB-EF89612E692E";
		internal const string SingleValue = "1";

		internal const string MailSubjectQuery = "?subject=";
		internal const string LicensesFolder = "Licenses";
		internal const string SiteUrl = "http://www.veltenor.example/";
		internal const string HomePageUrl = "http://www.veltenor.example/default.aspx";
		internal const string DownloadsUrl = "http://www.veltenor.example/downloads";
		internal const string ForumsUrl = "http://www.veltenor.example/forums";
		internal const string StoreUrl = "http://www.veltenor.example/store";
		internal const string ResellersUrl = "http://www.veltenor.example/resellers";
		internal const string ContactUrl = "http://www.veltenor.example/ContactUs";
		internal const string SupportUrl = "http://www.veltenor.example/Support";
		internal const string RegisterUrl = "http://www.veltenor.example/register";
		internal const string PurchaseUrl = "http://www.veltenor.example/store";
		internal const string EulaUrl = "http://www.veltenor.example/EULA";
		internal const string IncidentUrl = "http://www.veltenor.example/SubmitIncident";

		//Product internal GUIDs
		internal const string LicenseResolver = "21B11D57-9478-420e-A2B2-4C6AAEF98E46";
		internal const string StudioGuidSecondary = "08F7D405-7096-4b5f-A288-F749B8C83E6A";
		internal const string StudioGuidTertiary = "5C114645-719C-4545-891F-1DE9152952A4";

		//Developer platform support
		internal const string DotNetLabel = ".NET";
		internal const string AspNetLabel = "ASP.NET";
		internal const string MobileDevicesLabel = "Mobile Devices";

		internal const string RawMarker = "\u0004\u0002";

		//Utilitiy functions
		internal static string BuildInfoComment()
		{
			string[] arrVer;
			try 
			{
				arrVer = System.Reflection.Assembly.GetExecutingAssembly().FullName.Split(",=".ToCharArray());
				return "<!-- " + arrVer[0] + ", " + arrVer[2] + "  http://www.veltenor.example/ -->";
			}
			catch 
			{
			} 
			// This fallback is used when the name has too few parts or reflection fails.
			return "<!-- http://www.veltenor.example/ -->";
		}
	}
	#endregion
	
	#region C1ProductInfoAttribute
	/// <summary>
	/// C1ProductInfoAttribute custom attribute is used to mark a product assembly with the product codes recognized by the Studio licensing system.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	internal class C1ProductInfoAttribute : Attribute
	{
		private string _productCode;
		private string _productGUID;
		private bool _alwaysDesignTime = false;

		/// <summary>
		/// Constructor for C1ProductInfoAttribute.
		/// </summary>
		/// <param name="productCode">Main product code; this is used by the licensing system to map the allowed product list.</param>
		/// <param name="productGUID">Main product GUID; this is used by the licensing system to locate non-standard licensing components.</param>
		public C1ProductInfoAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}

		/// <summary>
		/// Constructor for C1ProductInfoAttribute.
		/// </summary>
		/// <param name="productCode">Main product code; this is used by the licensing system to map the allowed product list.</param>
		/// <param name="productGUID">Main product GUID; this is used by the licensing system to locate non-standard licensing components.</param>
		/// <param name="alwaysDesignTime">When true, the design-time license verification mechanism is always used.</param>
		public C1ProductInfoAttribute(string productCode, string productGUID, bool alwaysDesignTime) : this(productCode, productGUID)
		{ _alwaysDesignTime = alwaysDesignTime; }

		/// <summary>
		/// Main product code; this is used by the licensing system to map the allowed product list.
		/// </summary>
		internal string ProductCode
		{ get { return _productCode; } }

		/// <summary>
		/// Main product GUID; this is used by the licensing system to locate non-standard licensing components.
		/// </summary>
		internal string ProductGUID
		{ get { return _productGUID; } }

		/// <summary>
		/// When true, the design-time license verification mechanism is always used.
		/// </summary>
		internal bool AlwaysDesignTime
		{ get { return _alwaysDesignTime; } }
	}
	#endregion

	#region ZenleRenKeyAttribute
	/// <summary>
	/// ZenleRenKeyAttribute custom attribute holds the studio GUIDs of a product assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	internal class ZenleRenKeyAttribute : Attribute
	{
		private string[] _studioGUIDs;
		internal bool AllowsRuntime;
		internal bool AllowsDesignTime;
		internal bool HasSubscription;
		internal static bool sguidCheck(string studioGUID)
		{
			// The comparison is ordinal and case-sensitive, against the three fixed GUID strings.
			return (studioGUID!=null &&
				(studioGUID.Equals("21B11D57-9478-420e-A2B2-4C6AAEF98E46") ||
				studioGUID.Equals("08F7D405-7096-4b5f-A288-F749B8C83E6A") ||
				studioGUID.Equals("5C114645-719C-4545-891F-1DE9152952A4")) ? true : false);
		}
		internal bool guidCheck()
		{
			foreach (string guid in _studioGUIDs)
			if (sguidCheck(guid)) 
				return true;
			return false;
		}

		private bool paramCheck(string studioGUID)
        {
            // An empty string is accepted, as well as one of the recognised GUIDs. A null argument
            // throws on Length.
            return (studioGUID.Length == 0 || sguidCheck(studioGUID));
        }
        ///<summary>
        ///   Provides the studio product code for the assembly
        ///</summary>
        internal string StudioGUID
        {
            get
            {
                // When the array is set, only its first entry is reported here.
                if (_studioGUIDs == null)
                    return null;
                return _studioGUIDs[0];
            }
        }
		/// <summary>
		/// Provides the studio product code for the assembly
		/// </summary>
		internal string[] StudioGUIDs
		{
			// This returns a copy, so callers cannot change the stored array.
			get { return (string[])_studioGUIDs.Clone(); }
		}
	}
	#endregion

	/// <summary>
	/// C1RuntimeUtilityAttribute custom attribute is used to mark a runtime utility assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	internal class C1RuntimeUtilityAttribute : Attribute
	{
		/// <summary>
		/// Constructor for C1RuntimeUtilityAttribute.
		/// </summary>
		public C1RuntimeUtilityAttribute()
		{
		}
	}

	#region LicenseCheck
	internal class DesignLicenseChecker 
	{
		private static int _checkState = 0; // 0 = not checked, -1 = not found, +1 = found
		#region ignore
		/// <summary>
		/// Ignore.
		/// </summary>
		public DesignLicenseChecker()
		{	
		}
		#endregion ignore

		#region methods

		/// <summary>
		/// Checks the Configuration property of the assembly to see if it contains the supplied marker string.
		/// </summary>
		public static bool HasDesignLicenseMarker(Assembly assembly, string marker)
		{
			System.Reflection.AssemblyConfigurationAttribute asmcfg = null;
			bool Result = false;

			// The result is cached across all assemblies and markers. Once any marker is found,
			// every later call returns true without looking. Once CheckAnyDeepDesignLicense has
			// set -1, every later call returns false, whatever assembly or marker is passed.
			if (_checkState != 0)
				return _checkState > 0;

			if (assembly != null)
			{
				// Any failure reading the attribute is swallowed and counts as "marker not found".
				try
				{
					asmcfg = (System.Reflection.AssemblyConfigurationAttribute)System.Attribute.GetCustomAttribute(assembly, typeof(System.Reflection.AssemblyConfigurationAttribute));

					if (asmcfg != null && asmcfg.Configuration != null && asmcfg.Configuration.Length > 0)
					{
						CompareInfo Comparer = System.Globalization.CultureInfo.InvariantCulture.CompareInfo;
						// The match is an ordinal, case-insensitive substring search, so the
						// marker may appear anywhere inside a longer configuration string.
						Result = Comparer.IndexOf(asmcfg.Configuration, marker, CompareOptions.OrdinalIgnoreCase) >= 0;

						if (Result) 
							_checkState = 1;
					}
				}
				catch
				{
				}
			}

			return Result;
		}

		/// <summary>
		/// Checks the Configuration property of the supplied assembly to see if C1CheckForDesignLicenseAtRuntime is indicated.
		/// </summary>
		public static bool CheckDesignLicenseAtRuntime(Assembly assembly)
		{
			return HasDesignLicenseMarker(assembly, "C1CheckForDesignLicenseAtRuntime");
		}

		/// <summary>
		/// Checks the Configuration property of the supplied assemblies to see if one indicates C1CheckForDesignLicenseAtRuntime.
		/// </summary>
		/// <param name="runtimeAssembly"></param>
		/// <param name="entryAssembly"></param>
		public static bool CheckEitherDesignLicense(Assembly runtimeAssembly, Assembly entryAssembly)
		{
			// The entry assembly is only checked when the runtime assembly has no marker.
			return CheckDesignLicenseAtRuntime(runtimeAssembly) || CheckDesignLicenseAtRuntime(entryAssembly);
		}

		/// <summary>
		/// Checks the Configuration property of the supplied assembly, or else of the library's assembly, to see if one indicates C1CheckForDesignLicenseAtRuntime.
		/// </summary>
		public static bool CheckDesignLicenseForLibrary(Assembly runtimeAssembly, object lib)
		{
			// The runtime assembly is tried first. The library's own assembly is only used when
			// lib implements IC1LibrarySupport; otherwise the same assembly is checked again.
			if (CheckDesignLicenseAtRuntime(runtimeAssembly))
				return true;

			if (lib is IC1LibrarySupport)
				runtimeAssembly = ((IC1LibrarySupport)lib).GetLibraryAssembly();
			return CheckDesignLicenseAtRuntime(runtimeAssembly);
		}

		/// <summary>
		/// Checks the Configuration property of all loaded assemblies to see if one indicates C1DeepCheckForDesignLicenseAtRuntime.
		/// </summary>
		public static bool CheckAnyDeepDesignLicense()
		{
			foreach(Assembly assembly in Thread.GetDomain().GetAssemblies())
				if (HasDesignLicenseMarker(assembly, "C1DeepCheckForDesignLicenseAtRuntime"))
					return true;
			_checkState = -1;
			return false;
		}
		#endregion methods
	}
	#endregion

	#region C1ProductExtraCodeAttribute
	/// <summary>
	/// C1ProductExtraCodeAttribute custom attribute is used to mark a product assembly with product codes that are not the same as the main product code. Attributes of this type are used to cross-license all COdes and Guids that are logically related.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=true)]
	internal class C1ProductExtraCodeAttribute : Attribute
	{
		private string _code;
		private string _GUID;
		/// <summary>
		/// Constructor for C1ProductExtraCodeAttribute.
		/// </summary>
		/// <param name="code">Extra product code; this is used by the licensing system to map the allowed extra product list.</param>
		/// <param name="guid">Extra product GUID; this is used by the licensing system to locate non-standard licensing components.</param>
		public C1ProductExtraCodeAttribute(string code, string guid)
		{
			_code = code;
			_GUID = guid;
		}
		/// <summary>
		/// Extra product code; this is used by the licensing system to map the allowed extra product list.
		/// </summary>
		internal string Code
		{ get { return _code; } }
		/// <summary>
		/// Extra product GUID; this is used by the licensing system to locate non-standard licensing components.
		/// </summary>
		internal string GUID
		{ get { return _GUID; } }
	}
	#endregion
	
	#region C1ProductSupportAttribute
	/// <summary>
	/// C1ProductSupportAttribute custom attribute is used to specify support information for a product.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	internal class C1ProductSupportAttribute : Attribute
	{
		private string _supportURL;
		private string _newsgroupURL;
		private string _updatesURL;

		/// <summary>
		/// Constructor for C1ProductSupportAttribute.
		/// </summary>
		/// <param name="supportURL">URL of the product support page.</param>
		/// <param name="newsgroupURL">URL of the product online forums page.</param>
		/// <param name="updatesURL">URL of the product update page.</param>
		public C1ProductSupportAttribute(string supportURL, string newsgroupURL, string updatesURL)
		{
			// A null URL is stored as an empty string, so the getters never return null.
			if (supportURL != null)
				_supportURL = supportURL;
			else
				_supportURL = "";
			
			if (newsgroupURL != null)
				_newsgroupURL = newsgroupURL;
			else
				_newsgroupURL = "";

			if (updatesURL != null)
				_updatesURL = updatesURL;
			else
				_updatesURL = "";
		}

		/// <summary>
		/// URL of the product support page.
		/// </summary>
		internal string SupportURL
		{ get { return _supportURL; } }
		
		/// <summary>
		/// URL of the product online forums page.
		/// </summary>
		internal string NewsgroupURL
		{ get { return _newsgroupURL; } }
		
		/// <summary>
		/// URL of the product update page.
		/// </summary>
		internal string UpdatesURL
		{ get { return _updatesURL; } }
	}
	#endregion

	#region EncryptedValue
	internal partial class EncryptedValue
	{
		private string _key = null;
		private string _str = null;

		internal EncryptedValue(String value, String key)
		{
			_str = value;
			_key = key;
		}

		private bool CanTransform(string value)
		{
			return ((_key != null) && (_key.Length > 0) &&
				(value != null) && (value.Length > 0));
		}

		#region Accessors
		internal string GetStoredValue()
		{
			return _str;
		}

		internal void SetStoredValue(string value)
		{ 
			_str = value;
		}

		internal string GetPassphrase()
		{
			return _key;
		}

		internal void SetPassphrase(string value)
		{ 
			_key = value;
		}

		/// <summary>
		/// Reading encrypts the stored plain text and returns Base64. With a null or empty
		/// passphrase or value, the stored value is returned unchanged.
		/// </summary>
		public string GetValue()
		{
			if (!CanTransform(_str))
				return _str;
			return this.Encrypt(_str, _key);
		}

		/// <summary>
		/// Writing expects Base64 cipher text and stores the decrypted plain text. Without a
		/// passphrase, or for an empty value, the input is stored as given.
		/// </summary>
		public void SetValue(string value)
		{
			_str = (CanTransform(value) == true) 
				? this.Decrypt(value, _key) : value;
		}
		#endregion

		#region Encryption/decryption

		// this method encrypts the supplied string and
		// returns it as a Base64 string
		private string Encrypt(string value, string password)
		{
			// encode string in a byte array
			byte[] baStr = Encoding.Unicode.GetBytes(value);

			// generate key bytes, based on the supplied string as password and a salt
			PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, this.a());

			// encrypt the byte array
			byte[] baEncrypt = this.EncryptBytes(baStr, pdb.GetBytes(32), pdb.GetBytes(16));

			// convert result Base64 string and return
			return Convert.ToBase64String(baEncrypt);
		}
		// this method decrypts the supplied Base64 string and 
		// returns it as a regular string, using a password and a salt
		// to generate a cryptographic key
		private string Decrypt(string value, string password)
		{
			// Bad Base64, a wrong passphrase or a padding error all yield an empty string instead
			// of an exception, so callers cannot tell a failure from an empty value.
			try
			{
				// convert Base64 string to byte array
				byte[] baDecrypt = Convert.FromBase64String(value);
					
				
				// generate key bytes, based on the supplied string as password and a salt
				PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, this.a());

				// decrypt the byte array
				byte[] baDecode = this.DecryptBytes(baDecrypt, pdb.GetBytes(32), pdb.GetBytes(16));

				// convert result to string and return
				return Encoding.Unicode.GetString(baDecode);
			}
			catch
			{
				return String.Empty;
			}
		}

		private byte[] EncryptBytes(byte[] data, byte[] key, byte[] iv)
		{
			MemoryStream ms = new MemoryStream();
			
			// Rijndael = AES in .NET 2.0
			System.Security.Cryptography.Rijndael encryptor = System.Security.Cryptography.Rijndael.Create();
		
			// The 32-byte key selects 256-bit Rijndael; the 16-byte IV matches its default 128-bit
			// block size.
			encryptor.Key = key;
			encryptor.IV = iv;
			
			CryptoStream cs = new CryptoStream(ms, encryptor.CreateEncryptor(),  CryptoStreamMode.Write);
			cs.Write(data, 0, data.Length);
			
			// close the stream to ensure the buffer is flushed
			cs.Close();
			
			// encrypted bytes are in the MemoryStream
			byte[] result = ms.ToArray();
			return result;
		}
		
		private byte[] DecryptBytes(byte[] data, byte[] key, byte[] iv)
		{
			MemoryStream ms = new MemoryStream();
			
			// Rijndael = AES in .NET 2.0
			System.Security.Cryptography.Rijndael decryptor = System.Security.Cryptography.Rijndael.Create();
			
			decryptor.Key = key;
			decryptor.IV = iv;
			
			CryptoStream cs = new CryptoStream(ms, decryptor.CreateDecryptor(),  CryptoStreamMode.Write);
			cs.Write(data, 0, data.Length);
			
			// close the stream to ensure the buffer is flushed
			cs.Close();
			
			// decrypted bytes are in the MemoryStream
			byte[] result = ms.ToArray();
			
			return result;
		}
		#endregion

	}
	#endregion
	
	/// <summary>
	/// License class for Studio License Manager
	/// </summary>
	internal class RuntimeLicense : License
	{
		private string _licenseKey;
		private int _days;
		private int _mode;
		private bool _hasLimits = false;

		/// <summary>
		/// Constructor for RuntimeLicense.
		/// </summary>
		/// <param name="key">Required license key.</param>
		internal RuntimeLicense(string key)
		{
			_licenseKey = key;
		}

		/// <summary>
		/// Constructor for RuntimeLicense.
		/// </summary>
		/// <param name="key">Required license key.</param>
		/// <param name="days">Additional days.</param>
		/// <param name="mode">Additional days mode (as in DateTime methods).</param>
		internal RuntimeLicense(string key, int days, int mode)
		{
			_licenseKey = key;
			_days = days;
			_mode = mode;
			// Only this constructor sets the limits flag. With the one-argument constructor, the
			// days and mode values stay 0.
			_hasLimits = true;
		}

		/// <summary>
		/// Ignore.
		/// </summary>
		public override void Dispose()
		{}

		#region License overrides
		/// <summary>
		/// Gets the license key just generated.
		/// </summary>
		public override string LicenseKey
		{ get { return _licenseKey; } }
		#endregion
		/// <summary>
		/// Flag to indicate whether extended days are required.
		/// </summary>
		public bool HasLimitsFlag()
		{ 
			return _hasLimits;
		}
							
		/// <summary>
		/// Extended days.
		/// </summary>
		public int GetDaysRemaining()
		{ 
			return _days;
		}
							
		/// <summary>
		/// Extended days mode (as in DateTime methods).
		/// </summary>
		public int GetUsageCount()
		{ 
			// This returns the mode value passed to the constructor.
			return _mode;
		}	
							
	}

	#region LicenseInfo
	/// <summary>
	/// Holds the result of a license check.
	/// </summary>
	internal sealed class LicenseInfo
	{
		public LicenseStatus Edition;

		public bool IsValid;

		public string ProductName;

		public string LicenseeName;

		/// <summary>
		/// The counters and flags default to false or 0 until a license check fills them in.
		/// </summary>
		public bool IsDesignTime = false;

		public int DaysRemaining = 0;

		public int UsageCount = 0;

		public bool IsEvaluation = false;
		
		public bool IsLocked = false;
		} 
	#endregion LicenseInfo

	#region EventLogWriter
	internal class EventLogWriter
	{
		private const string LogName = "VelteNor";

		private static string GetAssemblyHeader()
		{
			Assembly ThisAssembly = Assembly.GetExecutingAssembly();
			string asmFullName = ThisAssembly.FullName;
			int i = asmFullName.IndexOf(',', asmFullName.IndexOf(',')+1);
			return asmFullName.Substring(0, i) + "\r\nCodebase: " + ThisAssembly.CodeBase + "\r\n";
		}
		public static bool WriteInformation(string source, string message)
		{
			return WriteEntryChecked(source, message, EventLogEntryType.Information, false);		}

		public static bool WriteError(string source, string message)
		{
			return WriteEntryChecked(source, message, EventLogEntryType.Error, false);		}

		public static bool WriteWarning(string source, string message)
		{
			return WriteEntryChecked(source, message, EventLogEntryType.Warning, false);		}

		public static bool WriteEntry(string source, string message, EventLogEntryType entryType)
		{
			return WriteEntryChecked(source, message, entryType, false);		}

		/// <summary>
		/// Nothing is created here: the entry is written only when both the log and the source
		/// already exist. When either is missing, nothing is written and the method still returns
		/// true. False means only that an exception occurred. The check argument is not used.
		/// </summary>
		public static bool WriteEntryChecked(string source, string message, EventLogEntryType entryType, bool check)
		{
			// Do not rethrow exceptions from here; may be trying to log an exception
			bool Result = true;
			try 
			{
				if( EventLog.Exists( LogName ) )
				{
					if( EventLog.SourceExists( source ) )
					{
						EventLog elLog = new EventLog( LogName, ".", source );
			
						string ModifiedMessage = GetAssemblyHeader();
			
						try
						{
							elLog.WriteEntry( ModifiedMessage + message, entryType );
						}
						catch
						{
							Result = false;
						}
						try
						{
							// Dispose failures are ignored so that they cannot override the write
							// result.
							elLog.Dispose();
						}
						catch
						{
						}
					}
				}
			}
			catch 
			{ 
				Result = false;
			}
			return Result;
		}
	}

	#endregion EventLogWriter

	#region StudioLicenseProvider
	internal class ComponentLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Implements license provider to manage Studio licenses.
		/// </summary>
		/// <param name="context">The license context.</param>
		/// <param name="type">Type of the instance.</param>
		/// <param name="instance">The instance being created.</param>
		/// <param name="allowExceptions">Whether an exception may be thrown.</param>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			// The context and allowExceptions arguments are not used; the current LicenseManager
			// context is passed instead.
			return x.a(Assembly.GetExecutingAssembly(), LicenseManager.CurrentContext, type, instance, null);
		}

		internal static LicenseInfo CreateProductLicense(string productCode)
		{
			Assembly am = Assembly.GetExecutingAssembly();
			C1ProductInfoAttribute Pi = (C1ProductInfoAttribute)Attribute.GetCustomAttribute(am, typeof(C1ProductInfoAttribute));
			bool AlwaysDesignTime = x.a(am, LicenseManager.CurrentContext, Pi);
			LicenseInfo dummy = x.a(productCode, am, null, AlwaysDesignTime);
			// This marks the license locked only when the design-time path is not forced and there
			// is no managed entry assembly. GetEntryAssembly returns null when the process was
			// started from unmanaged code.
			dummy.IsLocked = !AlwaysDesignTime && Assembly.GetEntryAssembly() == null;
			return dummy;
		}
		/// <summary>
		/// Checks for a valid design-time license. 
		/// </summary>
		/// <param name="type">Type to check for.</param>
		/// <param name="instance">Instance to check for.</param>
		internal static LicenseInfo CreateLicenseInfo(Type type, object instance)
		{
			return x.a(type, instance, null);
		}
		internal static LicenseInfo CreateLicenseInfoWithKey(Type type, object instance, string key)
		{
			return x.a(type, instance, key);
		}

		/// <summary>
		/// Passes the instance on for license validation.
		/// </summary>
		internal static void ValidateLicenseInstance(object instance)
		{
			x.a(instance);
		}

		internal static string BuildControlKey(string key, Control control)
		{
			// A null key or control gives an empty string rather than an exception.
			if (key == null || control == null) 
				return "";

			// The bounds are packed into one long as base-256 digits, Height highest and X lowest.
			// Height 1 with Y, Width and X all 0 gives 16777216 (0x1000000). The long keeps
			// negative coordinates and values above 255 without overflow, but those spill into the
			// neighbouring digit.
			long Integers = control.Size.Height;
			Integers = Integers * 256L + control.Location.Y;
			Integers = Integers * 256L + control.Size.Width;
			Integers = Integers * 256L + control.Location.X;
			// This fills eight bytes with the low hexadecimal digits of the packed value, least
			// significant first, one 4-bit nibble per byte. For 0x1000000 the bytes are
			// 0,0,0,0,0,0,1,0. Each byte is at most 15, so the XOR below only changes the low four
			// bits of each key byte.
			byte[] AdditionalIntegers = (byte[])System.Array.CreateInstance(typeof(byte), 8);
			for (int i = 0; i < 8; i++) 
			{
				AdditionalIntegers[i] = (byte)(Integers & 0xfL);
				Integers /= 16L;
			}

			// Each UTF-16 character gives two bytes, low then high, and each is XORed with the
			// nibble at its running position modulo 8. A key of N characters gives 2N bytes, and
			// an empty key gives an empty Base64 string. The same key and bounds always produce
			// the same output.
			byte[] result = (byte[])System.Array.CreateInstance(typeof(byte), key.Length * 2);
			int j = 0;
			for (int i = 0; i < key.Length; i++) 
			{
				result[j] = (byte)((key[i]&0xff) ^ AdditionalIntegers[j%8]);
				j++;
				result[j] = (byte)((key[i]>>8) ^ AdditionalIntegers[j%8]);
				j++;
			}

			return System.Convert.ToBase64String(result);
		}
	}
	#endregion
}
