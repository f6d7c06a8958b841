using System;

namespace GrapeCity.Common
{
    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1WinformProduct : C1Product
    {
        #region IProduct Members

        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            // This Guid must differ from C1WinformProductJP's, because equality rests on the Guid
            // alone.
            get { return new Guid("da3d5d14-691f-4908-aa3c-fd3239734232"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor WinForms Edition"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // C1WinformProductJP shares this code, so the code filter treats both editions alike.
            get { return "S8"; }
        }
    }
}
