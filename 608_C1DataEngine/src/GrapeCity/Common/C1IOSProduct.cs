using System;

namespace GrapeCity.Common
{
    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1IOSProduct : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            // This Guid is distinct from C1IOSProductJP's, which keeps the two editions unequal.
            get { return new Guid("c2e333e5-6dae-4aaf-8903-fa1dc779d32a"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor Xamarin.iOS Edition"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // Each edition in this file carries one code; C1IOSProductJP shares XI.
            get { return "XI"; }
        }
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1AndroidProduct : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            // This Guid is distinct from C1AndroidProductJP's, so the two editions never compare
            // equal.
            get { return new Guid("18dbecd7-edc0-49d0-95d9-bdb9e5e4827f"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor Xamarin.Android Edition"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // C1AndroidProductJP uses the same code, XA.
            get { return "XA"; }
        }
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1XamarinProduct : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("de2b5824-e24d-4e7f-86d1-a87c1729993c"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor Studio for Xamarin"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // XE is shared with C1XamarinProductJP, so both pass or fail the filter together.
            get { return "XE"; }
        }
    }
}
