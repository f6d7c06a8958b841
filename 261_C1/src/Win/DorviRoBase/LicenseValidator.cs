/*
 * Caches the outcome of a component license check: Validate calls Lc.CheckLicense, choosing the
 * named overload only when a license name and an assembly are both supplied, and stores two flags
 * from the result that IsLicensed and RunsWithoutEntryAssembly report afterwards.
 */
using System;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Resources;
using System.Reflection;
using System.Runtime.ConstrainedExecution;
using C1.Util.Licensing;

namespace C1.Win.DorviRoBase
{
    /// <summary>
    /// Suppors component licensing.
    /// </summary>
    internal class LicenseValidator
    {
        private License _license;
        private bool _runtime;
        private string _licenseName = "none";
        /// <summary>
        /// Starts true, so IsLicensed reports true before Validate runs.
        /// </summary>
        private bool _valid = true;

        internal LicenseValidator()
        {
        }

        internal LicenseValidator(bool valid)
        {
            _valid = valid;
        }

        internal LicenseValidator(string name)
        {
            _licenseName = name;
        }

        internal bool IsLicensed
        {
            get { return _valid; }
        }

        internal bool RunsWithoutEntryAssembly
        {
            get { return _runtime; }
        }

        internal void Validate(Type t, object instance)
        {
            Validate(t, instance, null);
        }

        internal void Validate(Type t, object instance, Assembly cl)
        {
            LK l = null;
            if (_licenseName == "none" || cl == null)
            {
                l = Lc.CheckLicense(t, instance);
            }
            else
            {
                l = Lc.CheckLicense(t, instance, cl, _licenseName);
            }
            if (l != null)
            {
                // False only when Evaluation is true and Valid is false; any other pair counts as
                // licensed.
                _valid = !l.Evaluation || l.Valid;
                // True only with no entry assembly and a usage mode other than design time.
                _runtime = Assembly.GetEntryAssembly() == null && LicenseManager.UsageMode != LicenseUsageMode.Designtime;
            }
            else
            {
                // A null result leaves RunsWithoutEntryAssembly at its previous value.
                _valid = true;
            }
        }

        internal string LicenseKey()
        {
            return _licenseName;
        }

        internal void ReleaseLicense()
        {
            if (_license != null)
            {
                // Nulling the field after disposal makes a repeated call do nothing.
                _license.Dispose();
                _license = null;
            }
        }
    }
}
