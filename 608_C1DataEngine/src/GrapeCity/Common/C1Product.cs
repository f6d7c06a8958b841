using System;
using System.Reflection;

namespace GrapeCity.Common
{
    /// <summary>
    /// Represents product of veltenor group.
    /// </summary>
    internal class C1Product : Product
    {
        #region Object model
        /// <summary>
        /// Represents component identifier.
        /// </summary>
        public override Guid Guid
        {
            // The base product returns the empty Guid; subclasses must override it to be told
            // apart.
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Represents component name.
        /// </summary>
        public override string Name
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// Represents component version.
        /// </summary>
        public override Version Version
        {
            // The version is that of the assembly containing this code, so every edition reports
            // the same Build.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Represents C1 code
        /// </summary>
        public virtual string C1Code
        {
            // The base class returns null, and splitting a null code throws, so every scanned
            // subclass must override it.
            get { return null; }
        }
        #endregion
    }
}
