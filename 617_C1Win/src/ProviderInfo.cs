/*
 * Routes component-model license requests, plus validation, parsing and about-box calls, to Util
 * helpers, always against the executing assembly. ChangeString separately scrambles text with a
 * key derived from a control's bounds.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
namespace C1.Win
{
	internal class ProviderInfo: LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return Util.InternalGetLicense(Assembly.GetExecutingAssembly(), LicenseManager.CurrentContext, type, instance, null);
		}

		internal static LicenseInfo ParseLicenseKey(string licenseKey)
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			
			C1ProductInfoAttribute pia = (C1ProductInfoAttribute)Attribute.GetCustomAttribute(asm,
				typeof(C1ProductInfoAttribute));

			bool isDesignTime = Util.DesignTime(asm, LicenseManager.CurrentContext, pia);

			LicenseInfo lic = Util.InternalParseLicKey(licenseKey, 
				Assembly.GetExecutingAssembly(), null, isDesignTime);

			// With no entry assembly outside design time, as when started from unmanaged code, the
			// license counts as a web application.
			lic.IsWebApplication = (!isDesignTime && Assembly.GetEntryAssembly() == null);

			return lic;
		}

		internal static LicenseInfo Validate(Type type, object instance)
		{
			return Util.InternalValidate(type, instance, null);
		}

		internal static LicenseInfo Validate(Type type, object instance, string internalLicenseString)
		{
			return Util.InternalValidate(type, instance, internalLicenseString);
		}

		internal static void ShowAboutBox(object instance)
		{
			Util.InternalShowAboutBox(instance);
		}

		internal static string ChangeString(string s, Control c) 
		{ 
			if (s == null || c == null) { return ""; }
			long n = c.Size.Height;
			// Packs height, Y, width and X a byte apart, so values over 255 overlap; height 1 and
			// X 2 with the rest 0 give 0x1000002.
			n = n * 0x100 + c.Location.Y;
			n = n * 0x100 + c.Size.Width;
			n = n * 0x100 + c.Location.X;
			byte [] nb = (byte[]) Array.CreateInstance(typeof(byte), 8);
			for (int i = 0; i < 8; i++)
			{
				// Takes the low eight nibbles of n as the key, lowest first: 0x1000002 gives
				// 2,0,0,0,0,0,1,0.
				nb[i] = (byte)(n & 0xF);
				n /= 0x10;
			}
			byte [] b = (byte[]) Array.CreateInstance(typeof(byte), s.Length * 2);
			for (int i = 0, j = 0; i < s.Length;)
			{
				// XORs each character's low byte and then its high byte with successive key
				// nibbles, cycling every eight bytes.
				b[j] = (byte)((int)s[i] & 0xFF ^ (int)nb[j++ % 8]);
				b[j] = (byte)((int)s[i++] >> 8 ^ (int)nb[j++ % 8]);
			}
			return Convert.ToBase64String(b);
		}
	
	} // end class ProviderInfo
	
}
