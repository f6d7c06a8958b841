using System;

namespace GrapeCity.Common
{
	sealed class ExNoLicenseData<T> : ILicenseData<T> where T : Product, new()
	{
		private T product;
		private bool isRuntime;
		/// <summary>
		/// The product is kept so callers can still identify which product has no license.
		/// </summary>
		public ExNoLicenseData(T prod, bool runtime = false)
		{
			product = prod;
			isRuntime = runtime;
		}

		public T Product { get { return product; } }

		public ActivationState State { get { return ActivationState.NoLicense; } }
		public string LicenseText { get { return "No License"; } }
		public bool Trial { get { return false; } }

		public string Edition { get { return null; } }

		public string Features { get { return null; } }

		public string Domains { get { return null; } }

		public string SerialKey { get { return null; } }

		public string MachineName { get { return null; } }

		public bool IsRuntime { get { return false; } }

		/// <summary>
		/// Assignments are ignored, so ShouldNag always reads true.
		/// </summary>
		public bool ShouldNag { get { return true; } set { } }
		public bool IsValid { get { return false; } }
		public DateTime BaseDate
		{
			get { return DateTime.MinValue; }
		}

		public void VerifyLicense(out ActivationState state, out string licenseText)
		{
			state = State;
			licenseText = LicenseText;
		}

		/// <summary>
		/// Reports zero days left.
		/// </summary>
		public int GetLeftDays()
		{
			return 0;
		}
	}
}
