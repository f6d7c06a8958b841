using System;

namespace GrapeCity.Common
{
    /// <summary>
    /// Represents component product class.
    /// </summary>
    internal abstract class Product
    {
        #region Object model
        /// <summary>
        /// Represents component identifier.
        /// </summary>
        public abstract Guid Guid { get; }

        /// <summary>
        /// Represents component name.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Represents component version.
        /// </summary>
        public abstract Version Version { get; }

        /// <summary>
        /// Gets whether the test license is available in library
        /// </summary>
        public virtual bool AllowLicenseInLibrary
        {
            get
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Represents his object without global unique identifier.
        /// </summary>
        /// <param name="obj">The specifide <see cref="System.Object"/> instance.</param>
        /// <returns>True if elements of objects are equal, otherwise return value is false.</returns>
        public override bool Equals(object obj)
        {
            Product product = obj as Product;
            if (product != null)
            {
                // Equality uses only the Guid; two base C1Product instances, both with an empty
                // Guid, compare equal.
                return Guid == product.Guid;
            }
            return false;
        }

        /// <summary>
        /// Returns a hash code for this instance. 
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // The hash is derived from the Guid alone, which keeps it consistent with Equals.
            return Guid.GetHashCode();
        }
    }
}
