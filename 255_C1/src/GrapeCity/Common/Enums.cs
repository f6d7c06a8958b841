/*
 * Declares small internal types that have no behaviour of their own. They are a generic interface
 * whose property-like accessors are methods marked SpecialName, a sort-order enum, a
 * license-edition enum, product name constants and two resource-classification enums. Enum members
 * take values from 0 in declaration order.
 */
using System;
using GrapeCity.Common;
using GrapeCity.Common.Resources;

namespace GrapeCity.Common
{
	//marker interface for generic restriction
	internal interface IRecord<out T>
		where T : ProductInfo, new()
	{
		[System.Runtime.CompilerServices.SpecialName] string Name();
		[System.Runtime.CompilerServices.SpecialName] bool IsActive();
		[System.Runtime.CompilerServices.SpecialName] string LicensingVersion();
		[System.Runtime.CompilerServices.SpecialName] string Summary();
		[System.Runtime.CompilerServices.SpecialName] bool IsVisible();
		[System.Runtime.CompilerServices.SpecialName] System.DateTime Created();

		 //non-property method must not be [SpecialName]
		int Count();
		void Resolve(out SortOrder licensetype, out string targetFramework);
	}

	/// <summary>
	/// Resolve hands back one of these values through its first out parameter.
	/// </summary>
	internal enum SortOrder
	{
		Unspecified,
		Ascending,
		Descending,
		ByName,
		ByValue,
		Custom,
	}
}
  namespace C1.Util.Licensing
{
	/// <summary>
	/// Trial is 0, the default value of an uninitialized LicenseEdition field.
	/// </summary>
	internal enum LicenseEdition
	{
		Trial,
		Standard,
		Professional,
	}
}
  namespace C1.Util.Licensing
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	internal static class ProductInfo
	{
		/// <summary>
		/// These are compile-time constants, so their text is copied into each assembly that reads
		/// them.
		/// </summary>
		public const string ProductName = "C1.Win.C1Sizer";
		public const string ProductDescription = "Sizer for .NET";
	}
}

namespace GrapeCity.Common.Resources
{
	internal enum ResourceType
	{
		Default,
		Text2,
		Binary,
	}
	internal enum ResourceFormat
	{
		Unknown,
		Image,
		Icon,
		Localized,
	}
}
