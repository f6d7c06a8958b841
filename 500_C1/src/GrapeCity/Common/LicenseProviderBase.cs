/*
 * Implements the framework's LicenseProvider. GetLicense gets a license state from ResolveLicense,
 * evaluates its kind, saves the design-time context for valid licenses, and returns a
 * ProductLicense that carries the status message. Subclasses override the virtual getters and the
 * dialog and termination hooks. When exceptions are allowed, a license that is not Activated shows
 * a dialog at most once per T through the static dialogInvoker. A network license that is neither
 * Activated nor TrialActivated ends the process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using GrapeCity.Common.Resources;

namespace GrapeCity.Common
{
	internal class LicenseProviderBase<T> : LicenseProvider where T : ProductInfo, new()
	{
		/// <summary>
		/// Static for each closed generic type; once it is set, later calls do not show the dialog
		/// again.
		/// </summary>
		private static LicenseProviderBase<T>.DialogInvoker dialogInvoker;

		public sealed override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			ILicenseState<T> state = null;
			try
			{
				state = this.ResolveLicense(context, type, instance);
			}
			catch (Exception ex)
			{
				// When exceptions are not allowed, the failure is swallowed and state stays null,
				// so the method returns null.
				if (allowExceptions)
				{
					// IO and access errors are rethrown as new instances with no message or inner
					// exception; other errors are rethrown unchanged.
					if (ex is IOException)
					{
						throw new IOException();
					}
					if (ex is UnauthorizedAccessException)
					{
						throw new UnauthorizedAccessException();
					}
					throw;
				}
			}
			if (state == null)
			{
				if (allowExceptions)
				{
					throw new LicenseException(type);
				}
				return null;
			}
			else
			{
				T product = state.GetProductInfo();
				LicenseKind kind;
				string message;
				state.EvaluateStatus(out kind, out message);
				// Only a valid license is saved to the context at design time, so invalid or
				// expired ones are never written.
				if (context.UsageMode == LicenseUsageMode.Designtime)
				{
					if (kind == LicenseKind.Activated || kind == LicenseKind.TrialActivated)
					{
						this.SetLicenseContext(context);
					}
				}
				if (allowExceptions)
				{
					if (this.ShouldShowDialog(product, kind, state, instance))
					{
						this.ShowLicenseDialogOnce(product, kind, state, instance);
					}
					if (state.IsNetworkLicense() && this.ShouldTerminate(product, kind, state, instance))
					{
						this.TerminateApplication(product, kind, state, instance);
					}
				}
				// The returned license key is the status message, for example "Trial License,
				// Activated (12 days left)".
				return new ProductLicense(message);
			}
		}

		/// <summary>
		/// At run time, when there is no license or its kind is None, this falls back to the
		/// design-time license if full trust is granted and the host looks like a designer. A
		/// failed demand is ignored and the run-time result is returned.
		/// </summary>
		protected virtual ILicenseState<T> ResolveLicense(LicenseContext context, Type type, object instance)
		{
			if (context.UsageMode == LicenseUsageMode.Designtime)
			{
				return this.GetDesignTimeLicense();
			}
			ILicenseState<T> state = this.GetRunTimeLicense();
			if (state == null || state.GetLicenseKind() == LicenseKind.None)
			{
				try
				{
					new PermissionSet(PermissionState.Unrestricted).Demand();
					if (this.IsDesignEnvironment())
					{
						return this.GetDesignTimeLicense();
					}
				}
				catch
				{
				}
			}
			return state;
		}

		protected virtual ILicenseState<T> GetDesignTimeLicense()
		{
			return LicenseResolver<T>.DesignTimeLicense;
		}

		protected virtual ILicenseState<T> GetRunTimeLicense()
		{
			return LicenseResolver<T>.RunTimeLicense;
		}

		protected virtual void SetLicenseContext(LicenseContext context)
		{
			LicenseResolver<T>.SaveDesignTimeLicense(context);
		}

		public virtual void ShowLicenseDialogOnce(T product, LicenseKind kind, ILicenseState<T> state, object instance)
		{
			if (LicenseProviderBase<T>.dialogInvoker == null)
			{
				LicenseProviderBase<T>.dialogInvoker = new LicenseProviderBase<T>.DialogInvoker(this, product, kind, state, instance);
			}
		}

		/// <summary>
		/// Every kind except Activated shows the dialog, including TrialActivated.
		/// </summary>
		protected virtual bool ShouldShowDialog(T product, LicenseKind kind, ILicenseState<T> state, object instance)
		{
			return kind != LicenseKind.Activated;
		}

		protected virtual void ShowLicenseDialog(T product, LicenseKind kind, ILicenseState<T> state, object instance)
		{
		}

		/// <summary>
		/// Returns the title, the status and a body made of the summary, detail, support text, a
		/// dashed rule and the license info. With NewLine as {4}, blank lines separate the first
		/// three parts.
		/// </summary>
		protected Tuple<string, LicenseStatus, string> BuildLicenseMessage(T product, LicenseKind kind, ILicenseState<T> state)
		{
			bool isNetwork = state.IsNetworkLicense();
			int days = state.GetDaysLeft();
			string item = LicenseText.GetTitle();
			LicenseStatus item2 = LicenseText.GetStatus(kind);
			string summary = LicenseText.GetSummary(product, isNetwork, kind, days);
			LinkKind link;
			string detail = LicenseText.GetDetail(product, isNetwork, kind, days, out link);
			string item3 = LicenseText.GetSupportText();
			string info = LicenseText.GetLicenseInfo(product, isNetwork, kind, new DateTime?(state.GetLicenseDate()), state.GetMachineName(), state.GetLicenseKey());
			string item4 = string.Format(CultureInfo.InvariantCulture, "{0}{4}{4}{1}{4}{4}{2}{4}--------------------------------------------------------------{4}{3}", new object[]
			{
				summary,
				detail,
				item3,
				info,
				Environment.NewLine
			});
			return new Tuple<string, LicenseStatus, string>(item, item2, item4);
		}

		protected virtual bool ShouldTerminate(T product, LicenseKind kind, ILicenseState<T> state, object instance)
		{
			return kind != LicenseKind.Activated && kind != LicenseKind.TrialActivated;
		}

		protected virtual void TerminateApplication(T product, LicenseKind kind, ILicenseState<T> state, object instance)
		{
			Environment.Exit(0);
		}

		/// <summary>
		/// True when the domain manager's type name matches a fixed name, or when the entry
		/// assembly's full name starts with a fixed prefix.
		/// </summary>
		protected virtual bool IsDesignEnvironment()
		{
			AppDomainManager domainManager = AppDomain.CurrentDomain.DomainManager;
			if (domainManager != null && string.CompareOrdinal(domainManager.GetType().Name, "VsAppDomainManager") == 0)
			{
				return true;
			}
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			return entryAssembly != null && entryAssembly.FullName.StartsWith("UserControlTestContainer", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Starts the license manager executable from the common application data folder only when
		/// that file exists; otherwise it does nothing.
		/// </summary>
		internal static void LaunchLicenseManager()
		{
			string text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GrapeCity", "gclm", "gclm.exe");
			if (File.Exists(text))
			{
				Process.Start(new ProcessStartInfo
				{
					FileName = text,
					UseShellExecute = true
				});
			}
		}

		/// <summary>
		/// Creating an instance shows the dialog, so ShowLicenseDialogOnce displays the dialog
		/// simply by creating one.
		/// </summary>
		private class DialogInvoker
		{
			public DialogInvoker(LicenseProviderBase<T> provider, T product, LicenseKind kind, ILicenseState<T> state, object instance)
			{
				provider.ShowLicenseDialog(product, kind, state, instance);
			}
		}
	}
}
