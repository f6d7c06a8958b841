using System;

namespace GrapeCity.Common
{
    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1BlazorProduct : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            // This Guid is distinct from C1BlazorProductJP's; equality between products uses
            // nothing else.
            get { return new Guid("6631ee67-fec7-45b0-a771-4ec75cd748e3"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor Blazor Edition"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // The code filter compares this code exactly and is case-sensitive; see
            // C1GCLicenseManager.
            get { return "BZ"; }
        }
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1UWPProduct : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            // This Guid is distinct from C1UWPProductJP's.
            get { return new Guid("9afa522c-ea0b-47fe-ae14-7d9225612767"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor UWP Edition"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // AJ is shared with C1UWPProductJP.
            get { return "AJ"; }
        }
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1AspNetProduct : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("839e1737-f256-46ea-b391-50da451c13a4"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor ASP.NET MVC Edition"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // AH is shared with C1AspNetProductJP, so both editions are admitted by the same code.
            get { return "AH"; }
        }
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1AspNetWebFormsProduct : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("66129dc3-6206-4481-af49-00d38c22db2d"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor ASP.NET WebForms Edition"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // Either S9 or AW in the valid code list admits this product, because the value is
            // split on commas.
            get { return "S9,AW"; }
        }
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1WinUIProduct : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("2a3824b1-d97d-4084-9803-135f20af54e6"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor WinUI Edition"; }
        }

        /// <summary>
        /// This override sits inside the IProduct region, unlike most editions, but it behaves the
        /// same way.
        /// </summary>
        public override string C1Code
        {
            get { return "WU"; }
        }
        #endregion
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1DataServicesProduct : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("c5bb0312-acb6-46b4-9748-9c15cad46228"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor Data Services Edition"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // DS and WD below are separate codes, so the two data-service editions are filtered
            // independently.
            get { return "DS"; }
        }
    }

    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1WinFormsDataServices : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            get { return new Guid("44f06ce6-f604-4c52-9e69-a00cf1af27fb"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor WinForms Data Services Edition"; }
        }
        /// <summary>
        /// This class has no JP counterpart among the studio products.
        /// </summary>
        public override string C1Code
        {
            get { return "WD"; }
        }
        #endregion
    }
}
