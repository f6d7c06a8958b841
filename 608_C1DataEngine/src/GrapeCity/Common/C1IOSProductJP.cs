using System;

namespace GrapeCity.Common
{
    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1IOSProductJP : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("C617BC79-C041-4111-B472-AD2C5A5AD5F2"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor Xamarin.iOS Edition JP"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // XI is shared with C1IOSProduct, so the two editions are told apart only by Guid.
            get { return "XI"; }
        }
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1AndroidProductJP : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("326784EA-3999-4598-9A3A-BD36CA1142FE"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor Xamarin.Android Edition JP"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // XA is shared with C1AndroidProduct, so the two editions are told apart only by Guid.
            get { return "XA"; }
        }
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1XamarinProductJP : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("EB58417C-27BB-4F62-ACFA-4D36582D2D0C"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor Studio for Xamarin JP"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // XE is shared with C1XamarinProduct, so the two editions are told apart only by Guid.
            get { return "XE"; }
        }
    }
}
