using System;
using System.ComponentModel;

namespace C1.Util.Licensing
{
	using System.Security;
	using System.Security.Cryptography;

    // GrapeCity license infra is licenseKey based, so we need to store the licenseKey
    // in order to show why the runtime license fails to be validated in GrapeCity License Manager .
    internal class LicenseInfo : License
    {
        // For Trial
        internal const int EVAL_DURATION = 30;

        /// <summary>
        /// Int32.MaxValue means the elapsed days were never set; nothing here assigns them.
        /// </summary>
        internal int evalDaysElapsed = Int32.MaxValue;
        /// <summary>
        /// Int32.MinValue means no explicit value; the getter replaces it on first read.
        /// </summary>
        private int _explicitEvalDaysLeft = Int32.MinValue;

	    public override void Dispose()
		{
		}
		
        public override string LicenseKey
        {
            get
            {
                return Key;
            }
        }

        internal string Key { get; set; }

        internal LicenseInfo(Type type, LicenseStatus licenseStatus)
		{
			Type = type;
			LicenseStatus = licenseStatus;
		}

		// License Status
        internal LicenseStatus LicenseStatus { get; set; }

		internal Type Type { get; set; }	// Type of licensed object

		/// <summary>
		/// Unlicensed always reports -1, whatever the field holds.
		/// </summary>
		internal int EvaluationDaysElapsed
		{
			get
			{
                if (LicenseStatus != LicenseStatus.Unlicensed)
                    return evalDaysElapsed;
                else
                    return -1;
			}
		}

        internal bool ShouldNag { get; set; }

        internal bool IsValid
		{
			get
			{
				return LicenseStatus == LicenseStatus.Valid;
			}
		}

        internal bool IsExpired
        {
            get
            {
                return LicenseStatus == LicenseStatus.Expired;
            }
        }

        internal bool IsLocalHost { get; set; }

        internal int EvaluationDaysLeft
        {
            get
            {
                // Evaluation days are displayed in product About dialogs. Appalication authors chose to have their own logic to control the presence of the trial license. In that case, they may override the evaludation days.
                // Hence, this function allows explicit setting of a value.

                // evaluation days unavailable
                if (_explicitEvalDaysLeft == Int32.MinValue)
                    _explicitEvalDaysLeft = EVAL_DURATION - EvaluationDaysElapsed;

                return _explicitEvalDaysLeft;
            }
            set
            {
                _explicitEvalDaysLeft = value;
                // Any value of 0 or less marks the license Expired, and 0 itself is stored as -1.
                // Positive values leave the status as it was.
                if (_explicitEvalDaysLeft <= 0)
                {
                    if (_explicitEvalDaysLeft == 0)
                        _explicitEvalDaysLeft = -1;

                    this.LicenseStatus = LicenseStatus.Expired;
                }
            }
        }
    }
}
