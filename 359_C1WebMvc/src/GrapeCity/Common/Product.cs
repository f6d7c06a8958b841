/*
 * Abstract product identity: Equals and GetHashCode both use only Guid, so instances of different
 * subclasses with the same Guid compare equal.
 */
using System;

namespace GrapeCity.Common
{
    abstract class Product
    {
        public abstract Guid Guid { get; }
        public abstract string Name { get; }
        public abstract Version Version { get; }

		public virtual bool AllowLicenseInLibrary
		{
			get { return false; }
		}

		public override bool Equals(object obj)
        {
            var prod = obj as Product;
            return prod != null && this.Guid == prod.Guid;
        }

        public override int GetHashCode()
        {
            return this.Guid.GetHashCode();
        }
    }
}
