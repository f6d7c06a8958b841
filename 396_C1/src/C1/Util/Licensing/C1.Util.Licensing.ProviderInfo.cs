#define CODE_ANALYSIS
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace C1.Util.Licensing
{
	/// <summary>
	/// Provides licensing capabilities based on the standard LicenseProvider
	/// class.
	/// Like the standard LicenseProvider class, ProviderInfo checks whether the requested type
	/// may be used and returns the matching license information.
	/// </summary>
	internal class ProviderInfo : LicenseProvider
	{
		private const string PRODUCT_LICENSE = "Product License";
		private const string TRIAL_LICENSE = "Trial License";
		private const string CP1_VERSION = "c1v01";

		/// <summary>
		/// Gets the license for the requested type by validating it.
		/// </summary>
		/// <param name="context">A LicenseContext that indicates where you can use the licensed object.</param>
		/// <param name="type">A Type that represents the object to be licensed.</param>
		/// <param name="instance">An object of the specified type. This object is meant to be created only if a valid license is granted.</param>
		/// <param name="allowExceptions"><c>True</c> if a <see cref="LicenseException" /> should be thrown when the component cannot be granted a license; otherwise, false.</param>
		/// <returns>An instance of the License class.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		public override License GetLicense(LicenseContext context,
			Type type, object instance, bool allowExceptions)
		{
			return ProviderInfo.Validate(type, instance);
		}

		internal static LicenseInfo Validate(Type type, object instance)
		{
			return ProviderInfo.Validate(type, instance, true);
		}
		internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog)
		{
			return ProviderInfo.Validate(type, instance, showNagDialog, true);
		}

		/// <summary>
		/// Validate request for a license.
		/// </summary>
		/// <param name="type">Type of object being created.</param>
		/// <param name="instance">Instance object (depends on the way ProviderInfo is being used).</param>
		/// <param name="showNagDialog">Not used.</param>
		/// <param name="useAppDomainTest">Not used.</param>
		/// <returns>License status object.</returns>
		[SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"),
		SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog, bool useAppDomainTest)
		{
			// ret stays null when the key starts with neither prefix, and that null is returned
			// (and cached for a type from this assembly).
			LicenseInfo ret = null;
			// A type counts as a C1 assembly here only when it lives in this same assembly; the
			// cache below is read and written only for such types.
			bool isC1Assembly = type != null && type.Assembly.FullName == Assembly.GetExecutingAssembly().FullName;

			//if it's a C1 assembly and there's a cached licinfo, use it
			if (isC1Assembly && _gcLicenseInfo != null && _gcLicenseInfo.IsLicensed)
				return _gcLicenseInfo;

            // A caller matched on the stack by AllowedCallerAttribute gets a full license without
            // asking the checker, and this result is never cached.
            if (AllowedCallerAttribute.IsCallerAllowed())
            {
                return new LicenseInfo(type, LicenseLevel.Licensed);
            }
            else
            {
                LicenseContext ctx = LicenseManager.CurrentContext;

                string licenseKey = null;
                bool allowExceptions = true;

                // _gcLicenseKey is empty during the checker call and null after it; it keeps a key
                // only once a product license is found below.
                _gcLicenseKey = String.Empty;

                // A null result throws, so a missing license always ends in LicenseException
                // rather than a null return.
                License licq = gcLicProvider.GetLicense(LicenseManager.CurrentContext, type, instance, allowExceptions);

                _gcLicenseKey = null;

                if (licq != null)
                {
                    licenseKey = licq.LicenseKey;

                    // The prefix test is ordinal, so case matters; "Expired" is matched anywhere
                    // in the key.
                    if (licenseKey.StartsWith(ProviderInfo.PRODUCT_LICENSE, StringComparison.Ordinal))
                    {
                        _gcLicenseKey = licenseKey;

                        // An expired product license throws, while an expired trial returns a
                        // TrialExpired info instead.
                        if (licenseKey.Contains("Expired"))
                        {
                            //this is only thrown for licensed copy
                            throw new LicenseException(type);
                        }
                        else
                        {
                            ret = new LicenseInfo(type, LicenseLevel.Licensed);
                        }
                    }
                    else if (licenseKey.StartsWith(ProviderInfo.TRIAL_LICENSE, StringComparison.Ordinal))
                    {
                        if (licenseKey.Contains("Expired"))
                        {
                            ret = new LicenseInfo(type, LicenseLevel.TrialExpired);
                        }
                        else
                        {
                            ret = new LicenseInfo(type, LicenseLevel.Licensed);
                        }
                        // Assigning zero or less also drops the level to TrialExpired, so a trial
                        // key without "Expired" can still end up expired here.
                        ret.RemainingDays = gcLicProvider.GetRemainingDays();
                    }
                }
                else
                {
                    throw new LicenseException(type);
                }

                //save it just for C1 assemblies for later use
                if (isC1Assembly)
                {
                    // Any result is stored, but the shortcut at the top reuses it only while it is
                    // Licensed.
                    _gcLicenseInfo = ret;
                }

                return ret;
            }
		}

        private static string _gcLicenseKey = null;
        internal static LicenseInfo _gcLicenseInfo = null;

        private static LicenseChecker gcLicProvider = new LicenseChecker();
        internal static void _doBreak()
		{
		}

		/// <summary>
		/// Throws a license exception when the trial has run out.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="li">The license info.</param>
		/// <param name="designTime">Specifies whether it is a design-time alert.</param>
		internal static void Nag(Type type, LicenseInfo li, bool designTime)
		{
			LicenseInfo curLicenseInfo = li;
			int remainingDays = curLicenseInfo.RemainingDays;
			// && binds tighter than ||, so remainingDays <= 0 throws on its own, at run time as
			// well. RemainingDays is read before the null test, so li must not be null.
			if (designTime
				&& curLicenseInfo != null
				&& !curLicenseInfo.IsLicensed
				&& curLicenseInfo.IsExpired
				|| (remainingDays <= 0))
			{
				throw new System.ComponentModel.LicenseException(curLicenseInfo.TargetType);
			}
		}

		/// <summary>
		/// Validates a request that comes with a calling assembly and a run-time key.
		/// </summary>
		/// <returns>A LicenseInfo object.</returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters"),
		SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal static LicenseInfo Validate(Type type, object instance, Assembly callingAsm,
			string runtimeKey)
		{
			_doBreak();

			// The calling assembly must carry an attribute named C1ProductInfoAttribute and
			// runtimeKey must start with CP1_VERSION; otherwise nothing else is checked.
			// runtimeKey must not be null.
			if (!IsC1Assembly(callingAsm) || !runtimeKey.StartsWith(CP1_VERSION))
			{
				return new LicenseInfo(type, LicenseLevel.NeedToDownloadDistribution);
			}
			else
			{
				return ProviderInfo.Validate(type, instance);
			}
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Returns the given license info, or the cached one when none is given and a license key is supplied.
		/// </summary>
		internal static LicenseInfo newLicenseStatus(LicenseInfo licInfo, string licenseKey)
		{
			if (licInfo == null && licenseKey != null)
			{
				licInfo = _gcLicenseInfo;
			}


			return licInfo;
		}

		internal static void ShowAboutBox(object instance)
		{
            // At design time with no stored string, an instance from another assembly is forwarded
            // to ShowAboutBox in the assembly of its first C1 base type.
            if (gcLicProvider.GetC1String() == null && System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
            {
                if (Assembly.GetExecutingAssembly() != instance.GetType().Assembly)
                {
                    MethodInfo about = GetC1Type(instance).Assembly.
                        GetType("C1.Util.Licensing.ProviderInfo")
                        .GetMethod("ShowAboutBox",
                        BindingFlags.Static | BindingFlags.NonPublic, null, new Type[] { typeof(object) }, null);

                    about?.Invoke(null, new object[] { instance });

                    return;
                }

                if (gcLicProvider.GetC1String() == null && System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
                {
                    // Requests a license without exceptions before the box is shown.
                    gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
                }
            }
            gcLicProvider.ShowAboutBox(instance);
		}

		/// <summary>
		/// type needs a public parameterless constructor; licInfo is not read.
		/// </summary>
		private static void ShowAboutBox(Type type, LicenseInfo licInfo)
		{
			// invoke constructor
			object licInst = type.GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
			// show C1 AboutBox
			gcLicProvider.ShowAboutBox(licInst);
		}

		internal static void ShowAboutBox(Type type, LicenseInfo licInfo, bool designTime)
		{
			ShowAboutBox(type, null);
		}

		internal static Type GetC1Type(object instance)
		{
			// Walks from the instance's type up to, but not including, object; null when no type
			// in the chain comes from a C1 assembly.
			for (Type type = instance.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				if (IsC1Assembly(type.Assembly))
				{
					return type;
				}
			}
			return null;
		}

		private static bool IsC1Assembly(Assembly asm)
		{
			// Matches the attribute by simple type name, so an attribute of that name from any
			// namespace counts.
			object[] attrs = asm.GetCustomAttributes(false);
			foreach (var attr in attrs)
			{
				if (attr.GetType().Name == "C1ProductInfoAttribute")
				{
					return true;
				}
			}
			return false;
		}
	}
}
