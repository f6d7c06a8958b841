using System;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
	[AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple=true)]
	sealed class C1LicensedControlAttribute : Attribute
	{
		public C1LicensedControlAttribute() { }
	}

	public static class LicenseManager
	{
		internal static string _validProductCodes;
		/// <summary>
		/// This lazily defaults to four comma-separated codes. A set value replaces the list until
		/// null is set again.
		/// </summary>
		internal static string ValidProductCodes
		{
			get
			{
				if (_validProductCodes == null)
				{
					_validProductCodes = "XU,XE";
					_validProductCodes += ",SU";
					_validProductCodes += ",SE";
				}
				return _validProductCodes;
			}
			set
			{
				_validProductCodes = value;
			}
		}

		internal static string AppNameOverrride
		{
			get;
			set;
		}

		private static string _key;
		public static string Key
		{
			internal get
			{
				// An unset or empty key yields a new random GUID on every read, so no two reads
				// match.
				string key = string.Empty;
				if (_key != null)
				{
					key = _key;
				}
				if (string.Empty.Equals(key))
				{
					return Guid.NewGuid().ToString();
				}
				return key;
			}
			set { _key = value; }
		}

		/// <summary>
		/// This runs once, before LicenseManager is first used. If Application.Current is null by
		/// then, the lookup throws and the exception is swallowed, and Key stays unset.
		/// </summary>
		static LicenseManager()
		{
			try
			{
				var assembly = Application.Current.GetType().GetTypeInfo().Assembly;

				// look for license file
				
				// first look in calling assembly
				// can't use GetCallingAssembly, since in some cases we get the license in a static accessor,
				// so it's not the first static constructor calling this and then "calling" won't be the application dll.
				// instead use the assembly of the Application.Current variable, (will most probably be the app.xaml.cs assembly
				foreach (var res in assembly.GetManifestResourceNames())
				{
					// Matched by suffix because embedded resource names are prefixed with the
					// project's default namespace.
					if (res.EndsWith("BELSANIXLicenses.xml", StringComparison.Ordinal))
					{
						XmlSerializer ser = new XmlSerializer(typeof(BELSANIXLicenses));
						using (var stream = assembly.GetManifestResourceStream(res))
						{
							var licenses = (BELSANIXLicenses)ser.Deserialize(stream);
							// Only the first entry is taken. A matching file with an empty list
							// falls through to the next matching resource.
							foreach (var license in licenses.LicenseList)
							{
								Key = license.Text.Trim();
								return;
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
	

		[XmlRoot("BELSANIXLicenses")]
		// Used only for de-serialization
		public class BELSANIXLicenses
		{
			[XmlElement("BELSANIXLicense")]
			public BELSANIXLicense[] LicenseList;
		}

		[XmlRoot(ElementName = "BELSANIXLicense")]
		// used only for de-serialization
		public class BELSANIXLicense
		{
			[XmlAttribute(AttributeName = "Id")]
			public string Id { get; set; }
			[XmlText]
			public string Text { get; set; }
		}
	}
}
