/*
 * Parses a semicolon-separated product descriptor into licensing fields and shows either a
 * beta-license dialog or a standard license dialog for it. AboutBoxLicensing keeps the parsed
 * text, and ShowDialog turns it into a C1Product and a LicenseData. LicenseData converts the state
 * text into an ActivationState and the day count into an int. GcNetFxLicenseProvider is a license
 * provider whose GetLicense returns null, plus a helper that starts gclm.exe from the common
 * application data folder when that file exists.
 */
using GrapeCity.Common.Activation;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;


namespace GrapeCity.Common
{
    internal class AboutBoxLicensing
    {
        private string _productName;
        private string _licenseName;
        /// <summary>
        /// This default is kept when the descriptor does not split into exactly four parts. The
        /// other fields then stay null.
        /// </summary>
        private string _state = "NoLicense";
        private string _leftDays;    
        private string _version;
        private bool _isBeta;        

        internal AboutBoxLicensing(string productName, string version)
        {            
            // Because the test is IndexOf > 0, the marker must follow at least one character. The
            // marker collapses to a single ';' so the rest still splits into four parts:
            // "P;BetaLicense;L;S;5" becomes "P;L;S;5".
            if (productName.IndexOf(";BetaLicense;") > 0)
            {
                productName = productName.Replace(";BetaLicense;", ";");
                _isBeta = true;
            }
            var values = productName.Split(';');
            // Any other part count leaves every field at its default.
            if (values.Length == 4)
            {
                _productName = values[0];
                _licenseName = values[1];
                _state = values[2];
                _leftDays = values[3];                
                _version = version;
            }
        }

        internal void ShowDialog()
        {
            // new Version needs a parsable version string. LicenseData then runs Enum.Parse on
            // _state and int.Parse on _leftDays, so both must hold valid text here or an exception
            // is thrown.
            var ver = new C1Product(_licenseName, _version);
            var data = new LicenseData<C1Product>(_state, _leftDays);
            if (_isBeta)
            {
                int L;
                if (int.TryParse(_leftDays, out L))
                {
                    new C1BetaLicenseDialog<C1Product>(ver, data, L, _productName).ShowDialog();
                    return; 
                }
            }
            else
            {
                new LicenseDialog<C1Product>(ver, data, null).ShowDialog();
            }
        }

        internal static void doCoreBreak()
        {
        } 
    }

    #region C1Product/LicenseData/GcNetFxLicenseProvider
    internal class C1Product : Product
    {
        public C1Product()
        {
        }

        public C1Product(string name, string version)
        {
            Name = name;
            Version = new Version(version);
        }

        public override string Name { get; protected set; }
        public override Version Version { get; protected set; }
    }

    internal class LicenseData<T> : ILicenseData<T> where T : Product, new()
    {
        private int _leftDays;

        public LicenseData(string state, string leftDays)
        {
            _leftDays = int.Parse(leftDays);
            // Enum.Parse here is case-sensitive and also accepts numeric text. An unknown name
            // throws ArgumentException.
            this.State = (ActivationState)Enum.Parse(typeof(ActivationState), state);
        }

        #region ILicenseData members
        public ActivationState State { get; private set; }
        public T Product { get { return default(T); } }        // We don't use it actually.
        public string SerialKey { get { return null; } }       // We don't use it actually.
        public string MachineName { get { return null; } }     // We don't use it actually.
        public bool IsRuntime { get { return false; } }        // We don't use it actually.
        public DateTime BaseDate { get { return DateTime.Today; } } // We don't use it actually.
        #endregion

        public int GetLeftDays()
        {
            return _leftDays;
        }
    }

    internal class GcNetFxLicenseProvider<T> : LicenseProvider where T : Product, new()
    {
        public sealed override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            return null;
        }
        
        internal static void RunActivateTool() // start the license manager from its default path.
        {
            // The path is <CommonApplicationData>\GrapeCity\gclm\gclm.exe. If that file is
            // missing, the method does nothing. UseShellExecute launches the file through the
            // shell.
            var toolPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GrapeCity", "gclm", "gclm.exe");
            if (File.Exists(toolPath))
                Process.Start(new ProcessStartInfo() { FileName = toolPath, UseShellExecute = true });
        }
    }
    #endregion C1Product/LicenseData/GcNetFxLicenseProvider
}
