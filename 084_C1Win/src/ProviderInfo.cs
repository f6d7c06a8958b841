/*
 * Defines an assembly-level marker attribute and a license provider that hands license work to
 * LogicalLicense. ParseLicenseKey reads a marker attribute from the executing assembly to decide
 * whether a design-time license applies. ChangeString turns a string into Base64 after XOR-ing it
 * with bytes taken from a control's size and location.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;

namespace C1.Win
{
    [System.AttributeUsage(System.AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)] public  class C1CheckForDesignLicenseAtRuntimeAttribute: Attribute
    {
        public C1CheckForDesignLicenseAtRuntimeAttribute()
        {
        }
        /// <summary>
        /// False for a null assembly or one without the attribute.
        /// </summary>
        public static bool Exists(Assembly asm)
        {
            object o = null;
            if (asm != null)
                o = GetCustomAttribute(asm, typeof(C1CheckForDesignLicenseAtRuntimeAttribute));
            return (o != null);
        }
        public static bool Exists(Assembly asm0, Assembly asm1)
        {
            return Exists(asm0) || Exists(asm1);
        }
        public static bool Exists(Assembly asm, object instance)
        {
            if (Exists(asm))
                return true;

            // If the first check fails, the instance's calling assembly is checked instead when it
            // implements ICallingAssemblyProvider.
            if (instance is ICallingAssemblyProvider)
                asm = ((ICallingAssemblyProvider)instance).GetCallingAssembly();

            return Exists(asm);
        }
    }

    internal class ProviderInfo : System.ComponentModel.LicenseProvider
    {
        public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, System.Type type, object instance, bool allowExceptions)
        {
            // Passes the executing assembly and LicenseManager.CurrentContext to LogicalLicense.
            return LogicalLicense.Validate(
                Assembly.GetExecutingAssembly(), 
                System.ComponentModel.LicenseManager.CurrentContext, 
                type, 
                instance, 
                null);
        }

        internal static C1License ParseLicenseKey(string licenseKey)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            CheckForDesignLicenseAtRuntimeAttribute cdl = (CheckForDesignLicenseAtRuntimeAttribute)Attribute.GetCustomAttribute(asm, typeof(CheckForDesignLicenseAtRuntimeAttribute));
            bool designLicense = LogicalLicense.FromDesignContext(asm, System.ComponentModel.LicenseManager.CurrentContext, cdl);

            C1License lb = LogicalLicense.Parse(licenseKey, asm, null, designLicense);
            // AdvTypeCheck is set only for non-design licenses when GetEntryAssembly returns null.
            lb.AdvTypeCheck = !designLicense && (Assembly.GetEntryAssembly() == null);

            return lb;
        }

        internal static C1License Validate(Type type, object instance)
        {
            return LogicalLicense.Validate(type, instance, null);
        }

        
        internal static C1License Validate(Type type, object instance, string internalLicenseString)
        {
            return LogicalLicense.Validate(type, instance, internalLicenseString);
        }


        internal static void ShowAboutBox(Object instance)
        {
            LogicalLicense.ShowAboutBox(instance);
        }

        internal static string ChangeString(String s, System.Windows.Forms.Control c)
        {
            // Returns an empty string when either argument is null.
            if (s == null || c == null)
            {
                return "";
            }

            // Packs Height, Y, Width and X into one long, 8 bits each. For example, 1, 2, 3 and 4
            // give 0x01020304.
            long base256 = c.Size.Height;
            base256 = base256 * 256 + c.Location.Y;
            base256 = base256 * 256 + c.Size.Width;
            base256 = base256 * 256 + c.Location.X;

            byte[] xor = (byte[])System.Array.CreateInstance(typeof(byte), 8);
            // Each key byte is one hex digit, starting from the lowest. For 0x01020304 the bytes
            // are 4, 0, 3, 0, 2, 0, 1, 0.
            for (int i = 0; i < 8; i++)
            {
                xor[i] = (byte)(base256 & 0x0f);
                base256 /= 0x10;
            }

            // Each character becomes two bytes, low byte then high byte. Each byte is XOR-ed with
            // the key byte at its position modulo 8.
            byte[] b = ((byte[])System.Array.CreateInstance(typeof(byte), (s.Length * 2)));
            for (int i = 0, j = 0; i < s.Length; i++)
            {
                b[j] = (byte)((s[i] & 0xff) ^ xor[j % 8]);
                j++;
                b[j] = (byte)((s[i] >> 8) ^ xor[j % 8]);
                j++;
            }

            return System.Convert.ToBase64String(b);
        }
    }
}
