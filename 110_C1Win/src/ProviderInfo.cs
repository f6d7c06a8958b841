/*
 * A LicenseProvider that hands licence lookup, key parsing, validation and the about box to static
 * methods of Util. ParseLicenseKey also marks a licence as a web application when it is used at
 * runtime with no entry assembly. ChangeString is a separate helper that XOR-encodes text with a
 * key taken from a control's bounds.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win
{
	internal class ProviderInfo : LicenseProvider
	{
		/// <summary>
		/// Returns "" for null input. Height, Y, Width and X are packed 8 bits apart, and the low 8
		/// nibbles of the result form the key. Each character's low and high bytes are XORed with
		/// successive key bytes, then Base64-encoded. For example, X=5, Width=10 and Y=Height=0
		/// give n=0xA05 and key [5,0,10,0,0,0,0,0].
		/// </summary>
		internal static string ChangeString(string s, Control c)
		{
            if (s == null || c == null)
                return "";

            Int64 n;
            n = c.Size.Height;
            n = n * 256 + c.Location.Y;
            n = n * 256 + c.Size.Width;
            n = n * 256 + c.Location.X;

            byte[] b = (byte[])Array.CreateInstance(typeof(byte), 8);
            for (int i = 0; i < 8; i++)
            {
                b[i] = (byte)(n & 0xf);
                n /= 16;
            }

            byte[] e = (byte[])Array.CreateInstance(typeof(byte), s.Length * 2);

            int c0 = 0;
            for (int i = 0; i < s.Length; i++)
            {
                e[c0] = (byte)((((int)s[i]) & 0xff) ^ b[c0 % 8]);
                c0++;
                e[c0] = (byte)((((int)s[i]) >> 8) ^ b[c0 % 8]);
                c0++;
            }

            return Convert.ToBase64String(e);
        }

		/// <summary>
		/// The context and allowExceptions arguments are ignored; LicenseManager.CurrentContext is
		/// used instead.
		/// </summary>
		public override System.ComponentModel.License GetLicense(
            LicenseContext context, 
            System.Type type, 
            Object instance, 
            bool allowExceptions
        ) {
            Assembly asm = Assembly.GetExecutingAssembly();
            LicenseContext dcontext = System.ComponentModel.LicenseManager.CurrentContext;
            return Util.InternalGetLicense(asm, dcontext, type, instance, null);
		}

		internal static LicenseInfo ParseLicenseKey(string licenseKey)
		{
			Assembly thisAsm = Assembly.GetExecutingAssembly();
			LicenseContext thisCtx = System.ComponentModel.LicenseManager.CurrentContext;
			C1ProductInfoAttribute c1info = (C1ProductInfoAttribute)
                    Attribute.GetCustomAttribute(thisAsm, typeof(C1ProductInfoAttribute));

			bool designtime = Util.DesignTime(thisAsm, thisCtx, c1info);

			LicenseInfo linfo = Util.InternalParseLicKey(licenseKey, thisAsm, null, designtime);

            // Assembly.GetEntryAssembly returns null when the process was not started by a managed
            // executable, so a runtime use with no entry assembly counts as a web application.
            linfo.IsWebApplication = !designtime && Assembly.GetEntryAssembly() == null;

            return linfo;
		}

		internal static LicenseInfo Validate(Type type, Object instance)
		{
			return Util.InternalValidate(type, instance, null);
		}

		/// <summary>
		/// Same as the two-argument overload, which passes null for internalLicenseString.
		/// </summary>
		internal static LicenseInfo Validate(Type type, Object instance, string internalLicenseString)
		{
			return Util.InternalValidate(type, instance, internalLicenseString);
		}

		internal static void ShowAboutBox(Object instance)
		{
			Util.InternalShowAboutBox(instance);
		}
	}
}
