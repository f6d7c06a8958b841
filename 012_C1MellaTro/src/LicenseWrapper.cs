/*
 * Validates the design-time license once, at construction, and derives trial state from the
 * evaluation days already elapsed. The properties only return those cached results, so they do not
 * change for the life of the instance.
 */
using C1.MellaTro;
using C1.Util.Licensing;

namespace C1.MellaTro
{
	//----------------------------------------------------------------
	//	MellaTro License Wrapper
	internal class LicenseWrapper
	{
		private C1.Util.Licensing.LicenseInfo _licInfo = null;
		private bool _isTrialExpired = false;
		private bool _showNag = false;
		private int	_trialDaysLeft = -1;

		internal LicenseWrapper()
		{
			// Validate license:
			_licInfo = C1.Util.Licensing.ProviderInfo.ValidateDesigntime(typeof(MellaTro), null);
		    // With a valid license the defaults stay: -1 days left, not expired, no nag. With 45
		    // days elapsed, 15 are left and the nag shows. At 60 elapsed, 0 are left and it is not
		    // yet expired. At 61 elapsed, -1 is left and it is expired.
		    if (!_licInfo.IsValid)
            {
                _trialDaysLeft = 60 - _licInfo.EvaluationDaysElapsed;
                _isTrialExpired = (_trialDaysLeft < 0);
                _showNag = (!_isTrialExpired && _trialDaysLeft < 30);
            }
		}

		internal bool IsTrialExpired
		{
			get
			{
				return _isTrialExpired;
			}
		}

		internal int TrialDaysLeft
		{
			get
			{
				return _trialDaysLeft;
			}
		}

		internal bool ShowNag
		{
			get
			{
				return _showNag;
			}
		}

		internal C1.Util.Licensing.LicenseInfo LicInfo
		{
			get
			{
				return _licInfo;
			}
		}
	}
}
