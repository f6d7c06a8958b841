// Stand-in for the maker's design-time licence result (C1.Util.Licensing.LicenseInfo) that ProviderInfo.ValidateDesigntime
// hands back to the Visual Studio extension. No licence can be had here: it is never valid, carries no installed
// licence, and no evaluation has been recorded, so the elapsed evaluation days are past any trial.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

// internal, so that the assemblies with a LicenseInfo of their own do not meet this one: only the extension sees it
[assembly: InternalsVisibleTo("C1.VisualStudio.WindowsForms.LandeRoChecker")]
// the Wijmo grid's export service (307) reads its licence state (its LicenseDetector)
[assembly: InternalsVisibleTo("C1.Web.Wijmo.ExportService")]

namespace C1.Util.Licensing
{
	internal class LicenseInfo : License
	{
		private readonly Type _type;

		internal LicenseInfo(Type type)
		{
			_type = type;
		}

		internal LicenseInfo(Type type, LicenseStatus status) : this(type)
		{
			LicenseStatus = status;
		}

		/// <summary>No licence is installed here.</summary>
		public LicenseStatus LicenseStatus { get; private set; }

		/// <summary>No licence, so none has expired.</summary>
		public bool IsExpired { get { return false; } }

		/// <summary>No evaluation start is recorded: no evaluation days are left.</summary>
		public int EvaluationDaysLeft { get { return -1; } }

		/// <summary>Always false: this stand-in holds no licence.</summary>
		public bool IsValid { get { return false; } }

		/// <summary>No evaluation start is recorded, so all the evaluation time counts as spent.</summary>
		public int EvaluationDaysElapsed { get { return int.MaxValue; } }

		/// <summary>The installed licence: none.</summary>
		public InstalledLicense License { get { return null; } }

		public override string LicenseKey { get { return null; } }

		public override void Dispose()
		{
		}
	}

	/// <summary>The state of a runtime licence (this stand-in's are always Unlicensed).</summary>
	internal enum LicenseStatus
	{
		Unlicensed,
		Valid,
		Expired,
	}

	/// <summary>The owner of an installed licence, as the about boxes show it.</summary>
	internal class InstalledLicense
	{
		public string UserName { get; set; }
		public string CompanyName { get; set; }
	}
}
