using System;

namespace GrapeCity.Common
{
    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1WPFProductJP : C1Product
    {
        #region IProduct Members
        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("4327EAF8-AA02-40A6-B9F6-3D007C039055"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor WPF Edition JP"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // This code matches C1WPFProduct, so only the Guid tells the two editions apart.
            get { return "S6"; }
        }
    }
}
