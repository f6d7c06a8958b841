/*
 * Keeps the licence state of a component: it is evaluation until ValidateLicense succeeds with a
 * valid LicenseInfo. Callers validate first, then read IsEvaluation and IsLimited, and call
 * ReleaseLicense to dispose the held licence.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;

namespace C1.Win.DorviRoBase
{
    internal class LicenseGuard
    {
		#region fields
        /// <summary>
        /// Returned by GetRuntimeInfo; stays "none" unless the string constructor set it.
        /// </summary>
        private string						_eRunTimeInfo = "none";
        private License						_license = null;
        private bool						_bIsEval = true;
        /// <summary>
        /// Set only when ValidateLicense gets a licence, so IsLimited is false before validation.
        /// </summary>
        private bool						_bWantsBranding = false;
		#endregion

		#region ctor
        internal LicenseGuard()
        {
        }
        internal LicenseGuard(bool iseval)
        {
            _bIsEval = iseval;
        }
        internal LicenseGuard(string RunTimeInfo)
        {
            _eRunTimeInfo = RunTimeInfo;
        }
		#endregion

		#region internal
        internal bool IsEvaluation
        {
            get { return _bIsEval; }
        }
        internal bool IsLimited
        {
            get { return _bWantsBranding; }
        }
		#endregion

		#region methods
        internal void ValidateLicense(Type t, object inst)
        {
            ReflectionPermission perm = new ReflectionPermission(PermissionState.Unrestricted);
            // The assert lets licence validation use reflection even when callers up the stack
            // lack that permission.
            perm.Assert();
            // Validate throws LicenseException when no licence can be granted, and the fields are
            // left unchanged then.
            _license = LicenseManager.Validate(t, inst);

            if (_license != null)
            {
                // The assembly's licence provider gives a LicenseInfo: only a valid one runs unbranded.
                var pinfo = _license as C1.Util.Licensing.LicenseInfo;
                // Any other License type, or a LicenseInfo that is not valid, turns both
                // evaluation and branding on.
                _bIsEval = pinfo == null || !pinfo.IsValid;
                _bWantsBranding = _bIsEval;
            }
            else
            {
                _bIsEval = true;
            }
        }
        internal string GetRuntimeInfo()
        {
            return _eRunTimeInfo;
        }
        /// <summary>
        /// Safe to call twice: the field is nulled, so the second call does nothing.
        /// </summary>
        internal void ReleaseLicense()
        {
            if (_license != null)
            {
                _license.Dispose();
                _license = null;
            }
        }
		#endregion
    }
}
