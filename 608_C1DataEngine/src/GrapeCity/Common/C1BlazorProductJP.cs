using System;

namespace GrapeCity.Common
{
    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1BlazorProductJP : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            // This Guid must stay distinct from C1BlazorProduct's for equality to separate the
            // editions.
            get { return new Guid("24D9C311-5D6C-4BA1-81E7-7F86B9495596"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor Blazor Edition JP"; }
        }
        #endregion

        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // BZ is shared with C1BlazorProduct.
            get { return "BZ"; }
        }
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1UWPProductJP : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            // This Guid is distinct from C1UWPProduct's.
            get { return new Guid("EAAD5427-BBD9-4D82-801F-6F37FB4AF9FE"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor UWP Edition JP"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // AJ is shared with C1UWPProduct.
            get { return "AJ"; }
        }
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1AspNetProductJP : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("B78FAC6C-CC85-4A78-A08F-FF3556EDFA97"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor ASP.NET MVC Edition JP"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // AH is shared with C1AspNetProduct.
            get { return "AH"; }
        }
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1WinUIProductJP : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            // This Guid is lower-case, but Guid parsing ignores case, so equality is unaffected.
            get { return new Guid("7f8926f2-7304-4284-8fe2-b0c0874bdd6b"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor WinUI Edition JP"; }
        }
        #endregion
        /// <summary>
        /// WU is shared with C1WinUIProduct.
        /// </summary>
        public override string C1Code
        {
            get { return "WU"; }
        }
    }
    /// <summary>
    /// This class has no XML summary, unlike the other editions, but it is listed in studioProducts
    /// like them.
    /// </summary>
    internal class C1AspNetWebFormsProductJP : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("b874b8f2-1dae-4095-9c10-a4494c370216"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor ASP.NET Web Forms Edition JP"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // Either S9 or AW admits this edition, the same as C1AspNetWebFormsProduct.
            get { return "S9,AW"; }
        }
    }

}
