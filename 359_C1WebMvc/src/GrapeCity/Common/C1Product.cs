/*
 * Defines the product descriptors used for license lookup. The base C1Product gives an empty Guid
 * and name, the executing assembly's version and a null code. Each subclass overrides Guid, which
 * Product.Equals uses for identity, a display name, and C1Code: one or more comma-separated codes
 * matched against ValidProductCodes. Several pairs share a code but differ in Guid, so code
 * filtering treats them alike while equality keeps them apart. Every product reports the same
 * Version, taken from the assembly containing this code.
 */
using System;
using System.Reflection;

namespace GrapeCity.Common
{
	/// <summary>
	/// Base descriptor; C1GCLicenseManager discovers subclasses by reflection and instantiates them
	/// through their parameterless constructors.
	/// </summary>
	class C1Product : Product
	{
		/// <summary>
		/// Instances that keep this Guid.Empty compare equal to each other.
		/// </summary>
		public override Guid Guid
		{
			get { return Guid.Empty; }
		}

		public override string Name
		{
			get { return string.Empty; }
		}

		public override Version Version
		{
			// Uses the assembly that holds this code, not the caller's, so IsValidLicense compares
			// every product's Build against the same number.
			get { return Assembly.GetExecutingAssembly().GetName().Version; }
		}

		/// <summary>
		/// A product that keeps this null code makes the code lookups that split C1Code throw.
		/// </summary>
		public virtual string C1Code
		{
			get { return null; }
		}
	}

	/// <summary>
	/// Its code also appears on C1WPFProductJP, so both pass the same code filter but remain
	/// distinct by Guid.
	/// </summary>
	class C1WPFProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("c02c28b7-1c24-4109-8eb3-f99c3905f3f1"); }
		}
		public override string Name
		{
			get { return "VelteNor WPF Edition"; }
		}
		public override string C1Code
		{
			get { return "S6"; }
		}
	}

	class C1WinformProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("da3d5d14-691f-4908-aa3c-fd3239734232"); }
		}

		public override string Name
		{
			get { return "VelteNor WinForms Edition"; }
		}
		public override string C1Code
		{
			get { return "S8"; }
		}
	}

	/// <summary>
	/// Carries two codes; listing either code in ValidProductCodes admits this product.
	/// </summary>
	class C1SEProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("331cf6cd-b73c-429f-ba79-fa2f85eebd68"); }
		}

		public override string Name
		{
			get { return "VelteNor Studio Enterprise"; }
		}

		public override string C1Code
		{
			get { return "SE,SU"; }
		}
	}

	class C1IOSProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("c2e333e5-6dae-4aaf-8903-fa1dc779d32a"); }
		}

		public override string Name
		{
			get { return "VelteNor Xamarin.iOS Edition"; }
		}
		public override string C1Code
		{
			get { return "XI"; }
		}
	}

	class C1AndroidProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("18dbecd7-edc0-49d0-95d9-bdb9e5e4827f"); }
		}

		public override string Name
		{
			get { return "VelteNor Xamarin.Android Edition"; }
		}

		public override string C1Code
		{
			get { return "XA"; }
		}
	}

	class C1XamarinProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("de2b5824-e24d-4e7f-86d1-a87c1729993c"); }
		}

		public override string Name
		{
			get { return "VelteNor Studio for Xamarin"; }
		}
		public override string C1Code
		{
			get { return "XE"; }
		}
	}

	class C1BlazorProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("6631ee67-fec7-45b0-a771-4ec75cd748e3"); }
		}

		public override string Name
		{
			get { return "VelteNor Blazor Edition"; }
		}

		public override string C1Code
		{
			get { return "BZ"; }
		}
	}
	class C1UWPProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("9afa522c-ea0b-47fe-ae14-7d9225612767"); }
		}

		public override string Name
		{
			get { return "VelteNor UWP Edition"; }
		}
		public override string C1Code
		{
			get { return "AJ"; }
		}
	}

	class C1AspNetProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("839e1737-f256-46ea-b391-50da451c13a4"); }
		}

		public override string Name
		{
			get { return "VelteNor ASP.NET MVC Edition"; }
		}
		public override string C1Code
		{
			get { return "AH"; }
		}
	}

	/// <summary>
	/// Two codes, either of which admits the product, the same as its JP counterpart.
	/// </summary>
	class C1AspNetWebFormsProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("66129dc3-6206-4481-af49-00d38c22db2d"); }
		}

		public override string Name
		{
			get { return "VelteNor ASP.NET WebForms Edition"; }
		}

		public override string C1Code
		{
			get { return "S9,AW"; }
		}
	}

	class C1WinUIProduct : C1Product
	{
		public override Guid Guid
		{
			// Guid parsing ignores case, so upper-case literals compare by value like the
			// lower-case ones.
			get { return new Guid("2A3824B1-D97D-4084-9803-135F20AF54E6"); }
		}

		public override string Name
		{
			get { return "VelteNor WinUI Edition"; }
		}
		public override string C1Code
		{
			get { return "WU"; }
		}
	}

	class C1DataServicesProduct : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("C5BB0312-ACB6-46B4-9748-9C15CAD46228"); }
		}

		public override string Name
		{
			get { return "VelteNor Data Services Edition"; }
		}

		public override string C1Code
		{
			get { return "DS"; }
		}
	}

	/// <summary>
	/// Shares code S6 with C1WPFProduct but has its own Guid, so Equals keeps them apart.
	/// </summary>
	class C1WPFProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("4327EAF8-AA02-40A6-B9F6-3D007C039055"); }
		}

		public override string Name
		{
			get { return "VelteNor WPF Edition JP"; }
		}
		public override string C1Code
		{
			get { return "S6"; }
		}
	}

	class C1WinformProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("1E2DD705-CD7C-42CE-8098-C4717DF794B1"); }
		}

		public override string Name
		{
			get { return "VelteNor WinForms Edition JP"; }
		}
		public override string C1Code
		{
			get { return "S8"; }
		}
	}

	/// <summary>
	/// Same two codes as C1SEProduct with a different Guid.
	/// </summary>
	class C1SEProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("154B86E3-6B5B-4B2E-ACDC-91D24D249879"); }
		}

		public override string Name
		{
			get { return "VelteNor Studio Enterprise JP"; }
		}

		public override string C1Code
		{
			get { return "SE,SU"; }
		}
	}

	class C1IOSProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("c617bc79-c041-4111-b472-ad2c5a5ad5f2"); }
		}

		public override string Name
		{
			get { return "VelteNor Xamarin.iOS Edition JP"; }
		}
		public override string C1Code
		{
			get { return "XI"; }
		}
	}

	class C1AndroidProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("326784ea-3999-4598-9a3a-bd36ca1142fe"); }
		}

		public override string Name
		{
			get { return "VelteNor Xamarin.Android Edition JP"; }
		}

		public override string C1Code
		{
			get { return "XA"; }
		}
	}

	class C1XamarinProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("eb58417c-27bb-4f62-acfa-4d36582d2d0c"); }
		}

		public override string Name
		{
			get { return "VelteNor Studio for Xamarin JP"; }
		}
		public override string C1Code
		{
			get { return "XE"; }
		}
	}

	class C1BlazorProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("24D9C311-5D6C-4BA1-81E7-7F86B9495596"); }
		}

		public override string Name
		{
			get { return "VelteNor Blazor Edition JP"; }
		}

		public override string C1Code
		{
			get { return "BZ"; }
		}
	}
	class C1UWPProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("eaad5427-bbd9-4d82-801f-6f37fb4af9fe"); }
		}

		public override string Name
		{
			get { return "VelteNor UWP Edition JP"; }
		}
		public override string C1Code
		{
			get { return "AJ"; }
		}
	}

	class C1AspNetProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("b78fac6c-cc85-4a78-a08f-ff3556edfa97"); }
		}

		public override string Name
		{
			get { return "VelteNor ASP.NET MVC Edition JP"; }
		}
		public override string C1Code
		{
			get { return "AH"; }
		}
	}

	class C1WinUIProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("7F8926F2-7304-4284-8FE2-B0C0874BDD6B"); }
		}

		public override string Name
		{
			get { return "VelteNor WinUI Edition JP"; }
		}
		public override string C1Code
		{
			get { return "WU"; }
		}
	}

	class C1AspNetWebFormsProductJP : C1Product
	{
		public override Guid Guid
		{
			get { return new Guid("b874b8f2-1dae-4095-9c10-a4494c370216"); }
		}

		public override string Name
		{
			get { return "VelteNor ASP.NET Web Forms Edition JP"; }
		}

		public override string C1Code
		{
			get { return "S9,AW"; }
		}
	}
}
