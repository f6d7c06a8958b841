using System;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Resources;
using System.Text;
using System.Collections.Generic;
using System.Net;

namespace C1.Util.Licensing
{
	internal class ProviderInfo : LicenseProvider
	{
		// Internal property to display license dialog once per VS session
		private static bool NagDesigner = false;
		// key of the product license reported by the core provider
		private static string _C1LicensedProductInfo = null;
		private static LicenseInfo DefLic = null;

		private static bool useAppDomainTest = false;

		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return Validate(type, instance);
		}

		#region ** header construction.
		private class PersistentNagFlag
		{
			private const string NagRegistryKey = @"Software\VelteNor\UsageData";
			private bool alreadyNagged;
			private bool alreadyNaggedFlagAssigned;
			private string registryValueName;
			private string registryValueData;
			private string cacheKey;

			internal PersistentNagFlag(Type type, string unique = null)
			{
				registryValueName = ProviderInfo.GetHashCode(string.Format(CultureInfo.InvariantCulture, "nag_{0}", type.AssemblyQualifiedName) + (unique != null ? unique : "")).ToString(CultureInfo.InvariantCulture);
				registryValueData = ProviderInfo.GetHashCode(DateTime.Today.ToBinary().ToString(CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
				cacheKey = registryValueName + registryValueData;
			}
			#region ** Internal methods
			internal bool AlreadyNaggedToday()
			{
				var result = false;
				try
				{
					alreadyNagged = result = !string.IsNullOrEmpty(string.IsInterned(cacheKey));
					if (!result)
					{
						using (var licenseNag = Registry.CurrentUser.OpenSubKey(NagRegistryKey, false))
						{
							if (licenseNag != null)
							{
								var flag = licenseNag.GetValue(registryValueName) as string;
								alreadyNaggedFlagAssigned = result = (flag == registryValueData);
							}
						}
					}
				}
				catch { }
				return result;
			}
			#endregion

			#region ** Helper methods
			internal void SetNagFlag()
			{
				if (!alreadyNagged)
				{
					string.Intern(cacheKey);
					if (!alreadyNaggedFlagAssigned)
					{
						try
						{
							using (RegistryKey nagsubkey = Registry.CurrentUser.CreateSubKey(NagRegistryKey))
								if ((nagsubkey.GetValue(registryValueName) as string) != registryValueData)
									nagsubkey.SetValue(registryValueName, registryValueData);
							alreadyNaggedFlagAssigned = true;
						}
						catch { }
					}
				}
			}
			#endregion
		}
		#endregion
		#region ** type validation

		internal static LicenseInfo Validate(Type type, object instance)
		{
			return Validate(type, instance, true);
		}

		// standard validation
		internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog)
		{
			return Validate(type, instance, showNagDialog, true);
		}

		internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog, bool useAppDomainTest)
		{
			// check Allowed classes
			if (C1AllowedCallerAttribute.IsAllowedAssembly())
			{
				return new LicenseInfo(type, LicenseStatus.Valid);
			}

			// get validation context
			LicenseContext context = LicenseManager.CurrentContext;

			string licSavedKey = null;

			#region ** new agreement support
			// ask Core Package provider
			var gcProductLicenseProvider = new GrapeCity.Common.C1GCWFLicenseProvider();
			_C1LicensedProductInfo = string.Empty;
			gcProductLicenseProvider.SetAboutBox(() => { ShowAboutBox(type, null); });
			var api = gcProductLicenseProvider.GetLicense(LicenseManager.CurrentContext, type, instance, false);

			_C1LicensedProductInfo = null;

			if (api != null)
			{
				licSavedKey = api.LicenseKey;
				if (licSavedKey.StartsWith("Product License, Activated", StringComparison.Ordinal))
				{
					_C1LicensedProductInfo = licSavedKey;  
					DefLic = new LicenseInfo(type, LicenseStatus.Valid, new ProductLicense{ UserName="", CompanyName = gcProductLicenseProvider.GetLicensedProduct()?.Name});
					return DefLic;
				}
				else if (licSavedKey.StartsWith("Trial License", StringComparison.Ordinal))
				{
					var licInfo = new LicenseInfo(type, LicenseStatus.Valid, new ProductLicense{ UserName=string.Empty, CompanyName = licSavedKey });
					licInfo.EvaluationDaysLeft = gcProductLicenseProvider.GetTrialDaysRemaining();
					licInfo.GetStop = true;
					DefLic = licInfo;
				}
			}
			ProviderInfo.useAppDomainTest = !useAppDomainTest;
			#endregion

			bool runtime = ProviderInfo.IsDesignMode(context);
			LicenseInfo licinfo = runtime ? ValidateDesigntime(type, context) : ValidateRuntime(type, context);

			#region ** look in registry
			if (!licinfo.IsValid)
			{
				// designer detected although the context reports runtime usage
				if (runtime && context.UsageMode == LicenseUsageMode.Runtime)
				{
					NagDesigner = true;
				}

				// JTS-90 postpone the license test for web projects hosted on localhost
				if (!runtime && IsRunningOnLocalhost(instance))
				{
					NagDesigner = true;
					licinfo.IsLocalHost = true;
				}
				if (!runtime)
				{
					if (!NagDesigner)
					{
						try
						{
							string SubKeyString = @"Software\VelteNor\RuntimeLicenseCheck";
							using (RegistryKey RuntimeLcChk = Registry.LocalMachine.OpenSubKey(SubKeyString, false))
							{
								if (RuntimeLcChk != null)
								{
									var designLicInfo = ValidateDesigntime(type, context);
									if (designLicInfo.IsValid)
									{
										NagDesigner = true;
									}
								}
							}
						}
						catch
						{
						}
					}
				}
			}

			// if signed, return
			if (licinfo.IsValid)
				return licinfo;

			// if invalid and we have a trial simulation, use it
			if (!licinfo.IsValid && !string.IsNullOrEmpty(licSavedKey) && licSavedKey.StartsWith("Trial License", StringComparison.Ordinal))
			{
				_C1LicensedProductInfo = licSavedKey;
				licinfo = DefLic;
			}

			if (!licinfo.IsValid || !string.IsNullOrEmpty(licSavedKey))
			{
				if (!NagDesigner)
				{
					// show the nag dialog once per session
					if (showNagDialog && Environment.UserInteractive == true)
					{
						try
						{
							NagDesigner = true;
							Nag(type, licinfo, runtime);
						}
						catch (Exception ex)
						{
							if (licinfo.GetStop && ex is LicenseException)
							{
								NagDesigner = false;		// reevaluate when LicenseException is thrown at runtime
								throw;
							}
							else
							{
								NagDesigner = false;		// reevaluate when LicenseException is thrown at runtime
							}
						}
					}

					if (!NagDesigner)
					{
						licinfo.ShouldNag = true;
						NagDesigner = true; // show only once per session
						if (runtime)
						{
							// save runtime information if we can
							if (licinfo.EvaluationDaysLeft < 0 || licinfo.GetStop)
							{
								if (licinfo.GetStop) licinfo.SaveEvalRuntimeLicense(type);

							}
						}

						// runtime expired (user Cancelled)
						if (!runtime && licinfo.EvaluationDaysLeft < 0 && licinfo.GetStop)
							throw new LicenseException(licinfo.Type);
					}
				}
				else
				{
					if (licinfo.EvaluationDaysLeft < 0 || licinfo.GetStop)
					{
						if (runtime && licinfo.GetStop)
						{
							// save runtime information if we can
							if (string.IsNullOrEmpty(_C1LicensedProductInfo)) // Make sure we have no C1LicensedProduct license
								licinfo.SaveEvalRuntimeLicense(type);

						}
						// runtime expired (1st or later time)
						if (licinfo.EvaluationDaysLeft < 0 && licinfo.GetStop)
							throw new LicenseException(licinfo.Type);

					}
				}
			}
			#endregion

			return licinfo;
		}

		internal static void _doBreak()
		{ }

		internal static void Nag(Type type, LicenseInfo li, bool designTime)
		{
			// Check if the nag screen has already been shown today,
			// unless the evaluation ends in 5 days or less
			int daysLeft = li.EvaluationDaysLeft;
			var limit = li.GetStop ? 5 : 0;

			// limit nagging subsequent design session licensed controls
			var nagFlag = new PersistentNagFlag(type);
			if ( daysLeft > limit && nagFlag.AlreadyNaggedToday() )
				return;

			// Nag!
			ShowAboutBox(type, li, designTime);

			// invalid license: create a LicenseException if the message box was cancelled
			if (li != null && !li.IsValid && li.GetStop)
			{
				// invalid licenses and cancelled dialogs 
				if (designTime)
				{
					// save runtime information if we can
					li.SaveEvalRuntimeLicense(type);

					// exception for runtime usage
					if (li.IsExpired || li.EvaluationDaysLeft <= 0)
						throw new LicenseException(li.Type);
				}
				else
				{
					// exception for runtime usage
					if (li.EvaluationDaysLeft <= 0)
						throw new LicenseException(li.Type);
				}
			}

			// remember that we already nagged today
			if (designTime) nagFlag.SetNagFlag();
		}
		#endregion

		#region ** license validation
		// validate a C1 license given the runtime key; no AboutBox is displayed
		internal static LicenseInfo Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
		{
			if (!IsC1Assembly(callingAsm))
				return new LicenseInfo(type, LicenseStatus.Unlicensed);

			// look for provided license
			try
			{
				var license = new ProductLicense();
				license.RuntimeKey = runtimeKey;
				var typeAssembly = type.Assembly; // #221882
				var attributesEnumerator = typeAssembly.GetCustomAttributes(typeof(C1ProductInfoAttribute), true).GetEnumerator();
				while (attributesEnumerator.MoveNext())
				{
					var attr = (C1ProductInfoAttribute)attributesEnumerator.Current;
					if (attr.ProductCode == license.ProductCode)
					{
						return new LicenseInfo(type, LicenseStatus.Valid, license);
					}
				}
			}
			catch { }

			return new LicenseInfo(type, LicenseStatus.Unlicensed);
		}

		// validate design-time license (registry)
		internal static LicenseInfo ValidateDesigntime(Type type, LicenseContext context)
		{
			// get installed registry license
			var license = ProductLicense.GetInstalledLicense(type);
			if (license == null)
				return new LicenseInfo(type, LicenseStatus.Unlicensed);

			// check for expiration
			if (license.IsExpired)
				return new LicenseInfo(type, LicenseStatus.Expired, license);

			// save key on the context
			if (context != null)
				context.SetSavedLicenseKey(type, license.RuntimeKey);

			// return valid license
			return new LicenseInfo(type, LicenseStatus.Valid, license);
		}

		// validate runtime license (context and executing assembly *.exe.licenses)
		internal static LicenseInfo ValidateRuntime(Type type, LicenseContext context)
		{
			Assembly resAsm = Assembly.GetEntryAssembly();
			string savedLicenseKey = SafeLicenseContext.GetSavedLicenseKey(context, type, resAsm);
			if (savedLicenseKey == null)
			{
				// not valid on main assembly; search all assemblies (expensive)
				Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
				Array.Reverse(asms); // #221882
				foreach (Assembly asm in asms)
				{
					if (!ProviderInfo.IsDynamicAssembly(asm))
					{
						savedLicenseKey = SafeLicenseContext.GetSavedLicenseKey(context, type, asm);
						if (savedLicenseKey != null)
							break;
					}
				}
			}

			// license not found
			if (savedLicenseKey == null)
			{
				// unlicensed
				LicenseInfo li = new LicenseInfo(type, LicenseStatus.Unlicensed);

				// check for evaluation time (we don't store DTs any more)
				if (resAsm != null)
				{
					try
					{
						if (resAsm.Location != null && File.Exists(resAsm.Location))
						{
							DateTime exeDT = File.GetLastWriteTimeUtc(resAsm.Location);
							DateTime now = DateTime.UtcNow;
							TimeSpan ts = now.Subtract(exeDT).Duration();
							li.evalDaysElapsed = ts.Days;
							if (li.EvaluationDaysLeft < 0)
								li.GetStop = true; // expired
						}
					}
					catch { }
				}

				// return unlicensed
				return li;
			}

			// try to decode saved key
			try
			{
				ProductLicense license = new ProductLicense();
				license.RuntimeKey = savedLicenseKey;
				return new LicenseInfo(type, LicenseStatus.Valid, license);
			}
			catch { }

			// unlicensed, possibly trial key
			LicenseInfo lix = new LicenseInfo(type, LicenseStatus.Unlicensed);
			if (savedLicenseKey.StartsWith(lix.ToString(), StringComparison.Ordinal))
			{
				// trial, compute days left
				lix.GetStop = true;
				lix.evalDaysElapsed = int.MaxValue; // before parsing the key
				string sticks = savedLicenseKey.Substring(lix.ToString().Length);
				Int64 ticks = 0;
				if (Int64.TryParse(sticks, out ticks))
				{
					DateTime now = DateTime.UtcNow;
					TimeSpan ts = now.Subtract(DateTime.FromBinary(ticks));
					lix.evalDaysElapsed = ts.Duration().Days;
				}
			}
			return lix;
		}
		#endregion


		#region  ** mix GC-TRIAL By DevDiv and Infra to make Evaluzation integrated correct
		private static LicenseInfo _AdjustEvluationDaysLeft(LicenseInfo _Licinfo, string _LicenseKey)
		{
			if (_Licinfo == null && _LicenseKey != null)
				_Licinfo = DefLic;

			return _Licinfo;
		}


		#endregion

		#region ** nag
		// show the embedded nag dialog
		internal static void ShowAboutBox(object instance)
		{
			// get instance type
			Type type = GetC1Type(instance);
			LicenseInfo li = null;
			if (DefLic == null)
			{
				li = ProviderInfo.Validate(type, instance);
				if (li.License == null || !string.IsNullOrEmpty(li.License.UserName))
					li = null;
			}
			if (type != null)
				ShowAboutBox(type, li);
		}

		private static void ShowAboutBox(Type type, LicenseInfo licInfo)
		{
			// #18562 For VS2010 "About" dialog doesn't show EvaluationDaysLeft but only "days left".
			licInfo = _AdjustEvluationDaysLeft(licInfo, _C1LicensedProductInfo);

			var aboutBoxForm = new AboutForm(type, licInfo);

			using (aboutBoxForm)
			{
				aboutBoxForm.ShowDialog();
			}
		}

		internal static void ShowAboutBox(Type type, LicenseInfo licInfo, bool designTime)
		{
			// #18562 For VS2010 "About" dialog doesn't show EvaluationDaysLeft but only "days left".
			licInfo = _AdjustEvluationDaysLeft(licInfo, _C1LicensedProductInfo);

			var aboutBoxForm = new AboutForm(type, licInfo, designTime);

			using (aboutBoxForm)
			{
				aboutBoxForm.ShowDialog();
			}
		}

		// determine whether we're at design/run time.
		private static bool IsDesignMode(LicenseContext context)
		{
			// check usage context (this usually works)
			if (context.UsageMode == LicenseUsageMode.Designtime)
				return true;

			// check for design mode in VS environment (this usually fails, used to be done check by
			// AppDomain.FriendlyName, Environment.CommandLine.Contains("IEWatson") but is not reliable)
			if (!useAppDomainTest)
			{
				try
				{
					return IsDesignModeEx();
				}
				catch
				{
					// so it won't happen again
					useAppDomainTest = true;
				}
			}

			// default
			return false;
		}

		private static bool IsDesignModeEx()
		{
			// this is new since .NET 2
			if (Environment.Version.Major >= 2)
			{
				// A designer exists if AppDomain.CurrentDomain.DomainManager.ToString() returns "Microsoft.VisualStudio.Debugger.VsAppDomainManager".
				// http://msdn.microsoft.com/library/system.appdomain.domainmanager.aspx
				// http://msdn.microsoft.com/library/system.appdomainmanager.aspx
				// We were using FriendlyName to check for VS debugging but this is not always reliable (e.g. "[application].vshost.exe")
				// Furthermore, the DomainManager is the ideal place to keep track of debugged domains.
				AppDomainManager domainManager = AppDomain.CurrentDomain.DomainManager;
				if (domainManager != null)
				{
					string name = domainManager.ToString();
					return name.StartsWith("Microsoft.VisualStudio.", StringComparison.OrdinalIgnoreCase)
						&& name.EndsWith(".VsAppDomainManager", StringComparison.OrdinalIgnoreCase)
						|| (name == "Microsoft.Expression.DesignHost.Isolation.Primitives.ProcessAppDomainManager");
				}
			}
			return false;
		}

		internal static bool IsDynamicAssembly(Assembly asm)
		{
			if (asm is System.Reflection.Emit.AssemblyBuilder)
				return true;
			if (asm.GetType().FullName == "System.Reflection.Emit.InternalAssemblyBuilder")
				return true;
			return false;
		}


		#endregion

		#region ** utils
		internal static Type GetC1Type(object instance)
		{
			Type baseType = instance.GetType();
			while (baseType != null && baseType != typeof(object))
			{
				if (IsC1Assembly(baseType.Assembly))
					return baseType;
				baseType = baseType.BaseType;
			}
			return null; // unexpected; will never happen
		}
		static bool IsC1Assembly(Assembly asm)
		{
			var attributesEnumerator = asm.GetCustomAttributes(false).GetEnumerator();
			while (attributesEnumerator.MoveNext())
			{
				var attr = attributesEnumerator.Current;
				if (attr.GetType().Name == "C1ProductInfoAttribute")
					return true;
			}
			return false;
		}
		// check if the calling instance serves a request to localhost
		static bool IsRunningOnLocalhost(object instance)
		{
			try
			{
				var bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				string[] props = "Context.Request.Url".Split('.');
				foreach (var prop in props)
				{
					if (instance != null)
					{
						var pi = instance.GetType().GetProperty(prop, bindingFlags);
						if (pi != null)
							instance = pi.GetValue(instance, null);
					}
				}

				if (instance != null)
				{
					return instance.ToString().StartsWith("http://localhost", StringComparison.OrdinalIgnoreCase);
				}
			}
			catch { }
			return false;
		}

		#endregion

		#region ** hash
		private static int GetHashCode(string s)
		{
			if (string.IsNullOrEmpty(s))
				return 0;
			return GetHashCode(Encoding.UTF8.GetBytes(s));
		}
		// Jenkins one-at-a-time hash
		private static int GetHashCode(byte[] bb)
		{
			uint hash = 0;
			foreach (byte b in bb)
			{
				hash += b;
				hash += (hash << 10);
				hash ^= (hash >> 6);
			}
			hash += (hash << 3);
			hash ^= (hash << 11);
			hash += (hash << 15);
			return (int)hash;
		}
		#endregion
	}

	internal class LicenseInfo : License
	{
		internal const int EVAL_DURATION = 30; 	// evaluation period

		#region ** fields
		private LicenseStatus status;
		private ProductLicense license;
		private Type type;

		internal int evalDaysElapsed = int.MaxValue;
		private int getStop = -1;
		private int evaluationDaysLeft = int.MinValue;
        #endregion

        #region ** object lifetime

        // ctor
        internal LicenseInfo(Type type, LicenseStatus licenseStatus, ProductLicense license)
		{
			this.Type = type;
			this.LicenseStatus = licenseStatus;
			this.License = license;
		}
        internal LicenseInfo(Type type, LicenseStatus licenseStatus) : this(type, licenseStatus, null)
        { }  

		public override void Dispose()
		{
		}

		public override string LicenseKey
		{
			get
			{
				if (License == null)
					return null;
				return License.Key;
			}
		}

        #endregion

        #region ** properties
        internal LicenseStatus LicenseStatus
		{
			get { return status; }
			set { status = value; }
		}
		internal ProductLicense License
		{
			get { return license; }
			set { license = value; }
		}
		internal Type Type
		{
			get { return type; }
			set { type = value; }
		}

		// evaluation days elapsed
		internal int EvaluationDaysElapsed
		{
			get
			{
				if (LicenseStatus == LicenseStatus.Valid)
					return -1;

				#region ** Calculation when days and cp license
				bool hasCpLicense = GetStop;
				DateTime now = DateTime.Today;
				DateTime persist = DateTime.MinValue;

				if (hasCpLicense || getStop < 0)
				{
					if (evalDaysElapsed != int.MaxValue)
					{
						return evalDaysElapsed;
					}
					GetStop = false;
					persist = DateTime.MinValue;
					bool hasToday = false;
					string productPattern = null;

					var attrs = C1ProductInfoAttribute.GetProductInfoAttributes(Type);
					if (attrs != null && attrs.Length > 0)
					{
						// Get the most recently activated product
						DateTime today = DateTime.MinValue;
						string lastProductAttr = null;

						foreach (var att in attrs)
						{
							if (!att.Primary)
							{
								string productAndGUID = att.ProductGUID.ToUpper(CultureInfo.InvariantCulture);
								DateTime productActivated;
								// test product specific trial purpose
								if (DTStorage.GetUtcDateTime(productAndGUID, out productActivated))
								{
									if (productActivated > today)
									{
										today = productActivated;
										lastProductAttr = productAndGUID;
									}
								}
								else if (!hasToday && DTStorage.GetUtcDateTime("today" + productAndGUID, out productActivated))
									hasToday = true;
							}
						}

						if (lastProductAttr != null)
						{
							// product specific trial
							productPattern = lastProductAttr;
							persist = today;
							GetStop = true;
						}
						else
						{
							C1ProductInfoAttribute att = C1ProductInfoAttribute.GetPrimary(attrs);
							if (att != null)
							{
								lastProductAttr = att.ProductGUID.ToUpper(CultureInfo.InvariantCulture);
								getStop = DTStorage.GetUtcDateTime(lastProductAttr, out persist) ? 1 : 0;
								if (GetStop)
									productPattern = lastProductAttr;
								if (!GetStop && !hasToday) // make sure Today exist
									hasToday = DTStorage.GetUtcDateTime("today" + lastProductAttr, out today);
							}
						}
						GetStop = true;
					}

					if (GetStop)
					{
						now = productPattern == null ? DateTime.MaxValue : DTStorage.GetCurrentUtcDateTime("today" + productPattern, DateTime.MaxValue);
					}
				}
				#endregion

				#region ** Trial for the unexpected situation.
				
				if (!GetStop)
				{
					persist = DateTime.Today;
					try
					{
						RegistryKey usageKey = Registry.CurrentUser.CreateSubKey(@"Software\VelteNor\UsageData");
						if (usageKey != null)
						{
							int typeHashCode = Type.ToString().GetHashCode();
							string typeHash = typeHashCode.ToString(CultureInfo.InvariantCulture);
							var usage = usageKey.GetValue(typeHash);
							// create the first one .. we don't care about changing system date.
							if (usage == null)
								usageKey.SetValue(typeHash,
									DateTime.Today.ToBinary().ToString(CultureInfo.InvariantCulture));
							else if (usage is string)
								persist = DateTime.FromBinary(Int64.Parse((string)usage, CultureInfo.InvariantCulture));
						}
					}
					catch { }
					now = DateTime.Today;
				}
				evalDaysElapsed = (int)(now.Subtract(persist).TotalDays);

				return evalDaysElapsed;
				#endregion
			}

		}
		internal void SaveEvalRuntimeLicense(Type type)
		{
			// get ticks as string
			DateTime now = DateTime.UtcNow;
			if (EvaluationDaysLeft < 0) now = now.AddDays(-60);
			string sticks = this.ToString() + now.Ticks.ToString(CultureInfo.InvariantCulture);

			// save key on the context
			var ctx = LicenseManager.CurrentContext;
			ctx.SetSavedLicenseKey(type, sticks);
		}

		// evaluation days left
		internal int EvaluationDaysLeft
		{
			get
			{
				if (evaluationDaysLeft == int.MinValue) evaluationDaysLeft = EVAL_DURATION - EvaluationDaysElapsed;
				return evaluationDaysLeft;
			}
			set
			{
				evaluationDaysLeft = value;
				if (evaluationDaysLeft <= 0)
				{
					if (evaluationDaysLeft == 0) evaluationDaysLeft = -1;
					this.LicenseStatus = LicenseStatus.Expired;
				}
			}
		}

		// attributes of license error
		private bool should_nag;
		internal bool ShouldNag
		{
			get { return should_nag; }
			set { should_nag = value; }
		}

		// convenience
		internal bool IsValid
		{
			get { return this.LicenseStatus == LicenseStatus.Valid; }
		}
		internal bool IsExpired
		{
			get { return this.LicenseStatus == LicenseStatus.Expired; }
		}

		internal bool GetStop
		{
			get { return getStop > 0; }
			set { getStop = value ? 1 : 0; }
		}

		private bool isLocalhost;
		internal bool IsLocalHost
		{
			get { return isLocalhost; }
			set { isLocalhost = value; }
		}
		#endregion
	}

	// LicenseContext wrapper that doesn't throw exceptions when a satellite .licenses file cannot be located,
	// and handles *.exe.licenses specifically (if resAsm is null).
	// This is done to comply with .NET license resolution specifications, which weren't
	// implemented completely in .NET 2.
	internal static class SafeLicenseContext
	{
		// license keys found so far, by assembly qualified type name
		private static Hashtable licensedDesigners = new Hashtable();
		// assemblies whose context read has already thrown
		private static Dictionary<Assembly, bool> exceptionAssemblies = new Dictionary<Assembly, bool>();

		#region ** Using the Satellite Resource Licenses
		// invoke the context's GetSavedLicenseKey swallowing Exceptions
		// when the license file can't be found or read
		internal static string GetSavedLicenseKey(LicenseContext context, Type type, Assembly resAsm)
		{
			// return a cached key if there is one
			string key = (string)licensedDesigners[type.AssemblyQualifiedName];
			if (key != null)
				return key;

			// Check if this assembly has already caused a context-read exception
			bool alreadyTriedContextKeyFile;
			if (resAsm == null || !exceptionAssemblies.TryGetValue(resAsm, out alreadyTriedContextKeyFile))
			{
				// Attempt to read the key from the context default directory
				try
				{
					key = context.GetSavedLicenseKey(type, resAsm);	// this probes the assemblies...
					if (!string.IsNullOrEmpty(key))
					{
						licensedDesigners[type.AssemblyQualifiedName] = key;    // cache it for later.
						return key;
					}
				}
				catch (Exception)
				{
					// Record asm names because if one throws an exception, 
					// it is copied to all (license keys are merged).
					if (resAsm != null)
						exceptionAssemblies[resAsm] = true;
				}
			}

			#region ** Some other places to look
			// Attempt to read the key from some "satellite" *.licenses resource.
			// http://msdn.microsoft.com/library/system.componentmodel.licensemanager.currentcontext.aspx
			// from the above page:
			// "The resource must be embedded in the main assembly. For example, if your main assembly is MyApp.exe, 
			//	the resource files should be named MyApp.licenses, MyApp.exe.licenses, or MyApp.dll.licenses.
			//	If referencing user control assembly, the resource files should be named MyUserControl.licenses, 
			//	MyUserControl.exe.licenses, or MyUserControl.dll.licenses."
			try
			{
				key = GetSavedLicenseKeyEx2(context, type, resAsm);	// this probes the assemblies...
				if (!string.IsNullOrEmpty(key))
				{
					licensedDesigners[type.AssemblyQualifiedName] = key;    // cache it for later.
					return key;
				}
			}
			catch (Exception)
			{
				// Ignore exceptions from all *.licenses readings.
			}
			#endregion

			// If we get here, license was not found
			return null;
		}

		private static string GetSavedLicenseKeyEx2(LicenseContext context, Type type, Assembly resAsm)
		{
			Uri fileUri = null;

			// Try the license file of the application domain
			if (resAsm == null) // for the web or for the root
			{
				// Try to find a license file that matches the current license context
				AppDomainSetup info = AppDomain.CurrentDomain.SetupInformation;
				string LicenseFile = info.LicenseFile;				// Licenses.licx at runtime
				string ApplicationBase = info.ApplicationBase;
				if (LicenseFile != null && ApplicationBase != null)	// license for root page(?)
					fileUri = new Uri(new Uri(ApplicationBase), LicenseFile);
			}

			// go for Licenses.licenses file
			if (fileUri == null)
			{
				// fall-back on the fact that runtime clients must have a res file
				if (resAsm == null)
					resAsm = Assembly.GetEntryAssembly();

				// try entry assembly (runtime exe)
				if (resAsm == null)
				{
					// search all loaded assemblies for the ".exe.licenses" file;
					// we don't want to use Assembly.GetCallingAssembly, because that
					// only goes one level up.
					Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
					Array.Reverse(asms);
					foreach (Assembly asm in asms)
					{
						if (!ProviderInfo.IsDynamicAssembly(asm))
						{
							// search for "app.exe.licenses", "lib.dll.licenses"
							try
							{
								string lib = GetLocalPathEscaped(asm.EscapedCodeBase);
								lib = new FileInfo(lib).Name;
								Stream streamx = GetResource(asm, lib + ".licenses");
								if (streamx != null)
								{
									GetLicenses(streamx, lib);
									break; // found it
								}
							}
							catch { }
						}
					}
				}
				else if (!ProviderInfo.IsDynamicAssembly(resAsm))
				{
					// get resource name
					Stream str = null;

					string resName = resAsm.ManifestModule.Name;

					string exe = resName + ".licenses";
					str = GetResource(resAsm, exe);

					if (str != null)
						GetLicenses(str, resName);
				}
			}
			else
			{
				// get file from URI
				Stream str = GetStream(fileUri);
				if (str != null)
				{
					// read license file
					string[] seg = fileUri.Segments;
					string fileName = seg[seg.Length - 1];
					string licname = fileName.Substring(0, fileName.LastIndexOf(".", StringComparison.Ordinal));
					GetLicenses(str, licname);
				}
			}

			// return the key if one was read
			return (string)licensedDesigners[type.AssemblyQualifiedName];
		}

		private static string GetLocalPathEscaped(string uriString)
		{
			// escaping is OK when reading/writing file, but fails to retrieve the stream
			Uri uri = new Uri(uriString);
			return uri.LocalPath + uri.Fragment;
		}

		private static Stream GetResource(Assembly asm, string s)
		{
			string asmName = asm.FullName.Split(',')[0];
			foreach (string resName in asm.GetManifestResourceNames())
			{
				if (string.Compare(resName, s, StringComparison.OrdinalIgnoreCase) == 0 ||
					string.Compare(resName, asmName + ".exe.licenses", StringComparison.OrdinalIgnoreCase) == 0 ||
					string.Compare(resName, asmName + ".dll.licenses", StringComparison.OrdinalIgnoreCase) == 0)
				{
					s = resName;
					break;
				}
			}
			return asm.GetManifestResourceStream(s);
		}

		private static void GetLicenses(Stream stream, string asmLib)
		{
			// read
			var reader = new LicensesFileReader(stream);
			// copy to the key cache
			if (reader != null && reader.IsValid)
			{
				Hashtable hashtable = reader.GetHashtable();
				foreach (string key in hashtable.Keys)
				{
					licensedDesigners[key] = hashtable[key];
				}
			}
		}
		#endregion

		#region ** Stream retrieval

		// NOTE: We require a stream, because Assembly.GetFile(name) returns a Stream, and we use WebClient to download from the web.

		// retrieves Stream from file uri
		private static Stream GetStream(Uri uri)
		{
			WebClient wc = new WebClient();
			wc.Credentials = CredentialCache.DefaultCredentials;
			return wc.OpenRead(uri.ToString());
		}

		#endregion

		class LicensesFileReader
		{
			#region ** fields
			private string[] keys;
			private string[] values;
			private string _targetname;
			private byte[] _rawdata;
			private int _rawsize;
			private int _pos;
			private bool _valid = true;
			private Dictionary<int, object> _typedefs = new Dictionary<int, object>();
			#endregion

			#region ** readers
			private string[] _ReadArray()
			{
				_ReadNullTag("10");
				int refId = _ReadInt32();
				int size = _ReadInt32();
				List<string> list = new List<string>();
				for (int i = 0; i < size; ++i)
				{
					String str = _ReadString();
					list.Add(str);
				}

				var array = list.ToArray();
				_AddTypeDef(refId, (object)array);
				return array;
			}
			private void _Read()
			{
				_ReadNullTag("");

				_ReadNullTag("00100100 00000200 0000             ");
				_targetname = _ReadString();

				_ReadNullTag("");
				_ReadNullTag("");
				_ReadNullTag("");
				_ReadNullTag("");
				_ReadNullTag("");
				_ReadNullTag("");
				_ReadNullTag("");
				_ReadNullTag("");
				_ReadNullTag("");
				_ReadNullTag("");

				_ReadNullTag("");
				_ReadNullTag("");

				_ReadNullTag("");

				_ReadNullTag("00090500 0000");
				keys = _ReadArray();
				values = _ReadArray();

				_ReadNullTag("0b");
				if (_pos != _rawsize)
					throw new Exception("LicenseFileReader5");
			}
			#endregion

			#region ** stream readers
			private void _ReadNullTag(string tag)
			{
				tag = tag.Replace(" ", string.Empty);

				for (int i = 0; i < tag.Length / 2; i++)
				{
					string stag = tag.Substring(i * 2, 2);
					if (stag != "??")
					{
						byte.Parse(stag, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
						byte btag64 = _rawdata[_pos + i];
					}
				}
				_pos += tag.Length / 2;
			}
			private int _ReadInt7Bit()
			{
				int b = _ReadByte();

				if (b > 127)
				{
					int c = _ReadByte();
					b |= (c << 7);

					if (c > 127)
					{
						int d = _ReadByte();
						b |= (d << 14);
					}
				}
				return b;
			}
			private byte _ReadByte()
			{
				byte result = _rawdata[_pos];
				_pos++;
				return result;
			}
			private int _ReadInt32()
			{
				int result = (_rawdata[_pos + 0] | (_rawdata[_pos + 1] << 8) | (_rawdata[_pos + 2] << 16) | (_rawdata[_pos + 3] << 24));
				_pos += 4;
				return result;
			}

			#endregion

			#region ** typedef reader

			private void _AddTypeDef(int id, object o)
			{
				_typedefs[id] = o;
			}
			private object _GetTypeDef(int id)
			{
				return _typedefs[id];
			}
			private string _ReadString()
			{
				// The byte 06 indicates a new string instance.
				// The byte 09 indicates a reference to a string, which has already been read.
				byte got = _ReadByte();
				int refId = _ReadInt32();

				if (got == 9)
				{
					return (string)_GetTypeDef(refId);
				}

				if (got == 6)
				{
					int size = _ReadInt7Bit();
					string str = new string(Encoding.UTF8.GetChars(_rawdata, _pos, size));
					_pos += size;
					_AddTypeDef(refId, str);
					return str;
				}

				throw new Exception("invalid license file" + (_targetname != null ? " for" + _targetname : ""));
			}
			#endregion

			#region ** constructor
			public LicensesFileReader(Stream stream)
			{
				int size = (int)stream.Length;
				_rawdata = new byte[size];
				_rawsize = stream.Read(_rawdata, 0, _rawdata.Length);
				_Read();
				_rawdata = null;
			}
			public bool IsValid
			{
				get { return _valid; }
			}
			public Hashtable GetHashtable()
			{
				Hashtable table = null;
				if (_valid)
				{
					table = new Hashtable();
					for (int i = 0; i < keys.Length; ++i)
					{
						table.Add(keys[i], values[i]);
					}
				}
				return table;
			}
			#endregion
		}
	}
}
