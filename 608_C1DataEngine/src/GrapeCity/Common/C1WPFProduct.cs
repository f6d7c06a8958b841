using System;

namespace GrapeCity.Common
{
    /// <summary>
    /// Represents product for license manager.
    /// </summary>
    internal class C1WPFProduct : C1Product
    {
        #region IProduct Members
        /// <summary>
        /// Gets component identifier.
        /// </summary>
        public override Guid Guid
        {
            // Equality between products compares only this Guid, so it must stay unique across all
            // editions.
            get { return new Guid("c02c28b7-1c24-4109-8eb3-f99c3905f3f1"); }
        }

        /// <summary>
        /// Gets componet name.
        /// </summary>
        public override string Name
        {
            get { return "VelteNor WPF Edition"; }
        }
        #endregion
        /// <summary>
        /// Gets C1 code
        /// </summary>
        public override string C1Code
        {
            // C1WPFProductJP shares this code, so a code filter always admits or drops both
            // together.
            get { return "S6"; }
        }
    }
}
