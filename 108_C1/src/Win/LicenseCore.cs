// Written from its callers in z.cs (the report component's licence provider): the licence core `x` that
// ComponentLicenseProvider asks, the edition type of LicenseInfo (z.cs named it `a2`, the component's
// constructors call it LicenseStatus), and the salt EncryptedValue derives its key from. The core and its
// licence store stand in no part and no licence can be had here: this core holds none and grants none, so the
// component's licence check refuses (LicenseException); the salt is hidden and is not made up, so
// encrypting a stored value fails (decrypting gives an empty string, as z.cs's Decrypt does on any failure).
using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win
{
	/// <summary>The licence edition a check found.</summary>
	internal enum LicenseStatus
	{
		None,
		Design,
		Licensed
	}

	/// <summary>The licence core: no licence is held here.</summary>
	internal static class x
	{
		/// <summary>The provider's licence for a type: none.</summary>
		internal static License a(Assembly assembly, LicenseContext context, Type type, object instance, string key)
		{
			return null;
		}

		/// <summary>Whether the product counts as at design time whatever the context: no.</summary>
		internal static bool a(Assembly assembly, LicenseContext context, C1ProductInfoAttribute info)
		{
			return false;
		}

		/// <summary>The product's licence: not valid, no edition.</summary>
		internal static LicenseInfo a(string productCode, Assembly assembly, object instance, bool alwaysDesignTime)
		{
			LicenseInfo info = new LicenseInfo();
			info.IsValid = false;
			info.Edition = LicenseStatus.None;
			info.IsDesignTime = alwaysDesignTime;
			return info;
		}

		/// <summary>The check a component's constructor makes: it refuses, with or without a key.</summary>
		internal static LicenseInfo a(Type type, object instance, string key)
		{
			throw new LicenseException(type, instance);
		}

		/// <summary>Validates an instance: it refuses.</summary>
		internal static void a(object instance)
		{
			throw new LicenseException(instance == null ? typeof(object) : instance.GetType(), instance);
		}
	}

	internal partial class EncryptedValue
	{
		/// <summary>The salt of the stored values' key: hidden, not made up here.</summary>
		private byte[] a()
		{
			throw new NotSupportedException("The licence store's key salt is not available.");
		}
	}
}
