/*
 * Abstract description of a product. Two instances are equal, and hash alike, exactly when their
 * ProductId values match, whatever their concrete types are.
 */
using System;

namespace GrapeCity.Common
{
	internal abstract class ProductInfo
	{
		public abstract Guid ProductId();

		public abstract string ProductName();

		public abstract Version ProductVersion();

		public virtual bool IsTrial()
		{
			return false;
		}

		public override bool Equals(object obj)
		{
			ProductInfo other = obj as ProductInfo;
			return other != null && this.ProductId() == other.ProductId();
		}

		public override int GetHashCode()
		{
			return this.ProductId().GetHashCode();
		}
	}
}
