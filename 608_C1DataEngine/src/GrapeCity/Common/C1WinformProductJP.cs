using System;

namespace GrapeCity.Common
{
    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1WinformProductJP : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("1E2DD705-CD7C-42CE-8098-C4717DF794B1"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor WinForms Edition JP"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // This code matches C1WinformProduct, so only the Guid distinguishes them.
            get { return "S8"; }
        }
    }
}
