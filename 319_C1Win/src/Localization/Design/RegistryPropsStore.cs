/*
 * Backs the settings store with the current user's registry. Resolution-independent values live in
 * a key named after Path under a fixed key in HKEY_CURRENT_USER\Software, and per-resolution
 * values live in a subkey of it named after the primary screen resolution, such as "1920x1080".
 * Reads open keys without creating them and return null on a missing key or any exception, so
 * callers fall back to their defaults. Writes create the keys as needed and ignore any failure.
 */
using Microsoft.Win32;

namespace C1.Win.Localization.Design
{
	internal class RegistryPropsStore : PropsStoreBase
	{
        public RegistryPropsStore(string path) :
            base(path)
        {
        }

        protected override object GetValueNoResolution(string propName)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(string.Format(@"Software\VelteNor\{0}", Path));
                if (key == null)
                    return null;
                return key.GetValue(propName, null);
            }
            catch
            {
                return null;
            }
        }

        protected override void SetValueNoResolution(string propName, object value)
        {
            try
            {
                // CreateSubKey opens the key for writing, creating it and any missing parent keys
                // first.
                RegistryKey key = Registry.CurrentUser.CreateSubKey(string.Format(@"Software\VelteNor\{0}", Path));
                if (key == null)
                    return;
                key.SetValue(propName, value);
            }
            catch
            {
            }
        }

        protected override object GetValue(string propName)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(string.Format(@"Software\VelteNor\{0}\{1}", Path, CurrentResolutionStr));
                if (key == null)
                    return null;
                return key.GetValue(propName, null);
            }
            catch
            {
                return null;
            }
        }

        protected override void SetValue(string propName, object value)
        {
            try
            {
                // Each resolution gets its own subkey, so after a change of screen resolution the
                // same property names read and write a separate set of values.
                RegistryKey key = Registry.CurrentUser.CreateSubKey(string.Format(@"Software\VelteNor\{0}\{1}", Path, CurrentResolutionStr));
                if (key == null)
                    return;
                key.SetValue(propName, value);
            }
            catch
            {
            }
        }

        public override bool HasValue(string propName)
        {
            // True only when the value exists in the subkey for the current resolution; a missing
            // key counts as absent.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(string.Format(@"Software\VelteNor\{0}\{1}", Path, CurrentResolutionStr));
            if (key == null)
                return false;
            return null != key.GetValue(propName, null);
        }

        public override bool HasValueNoResolution(string propName)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(string.Format(@"Software\VelteNor\{0}", Path));
            if (key == null)
                return false;
            return null != key.GetValue(propName, null);
        }
	}
}
