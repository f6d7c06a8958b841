using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;


namespace C1.Silverlight.Olap.Resources
{
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[CompilerGenerated]
	[DebuggerNonUserCode]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new ResourceManager("C1.Silverlight.Olap.Resources.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		///   Overrides the current thread's CurrentUICulture property for all
		///   resource lookups using this strongly typed resource class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		/// <summary>
		///   Looks up a localized string similar to (All).
		/// </summary>
		internal static string All
		{
			get
			{
				return ResourceManager.GetString("All", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Avg: {0}\r\n.
		/// </summary>
		internal static string Avg
		{
			get
			{
				return ResourceManager.GetString("Avg", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Avg: ERR.
		/// </summary>
		internal static string AvgErr
		{
			get
			{
				return ResourceManager.GetString("AvgErr", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to -ERR-.
		/// </summary>
		internal static string ERR
		{
			get
			{
				return ResourceManager.GetString("ERR", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Key part: {1}, Value kind: {0}, Key: {2}, Orphan: {3}\r\n.
		/// </summary>
		internal static string KeyParts
		{
			get
			{
				return ResourceManager.GetString("KeyParts", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Max: {0}\r\n.
		/// </summary>
		internal static string Max
		{
			get
			{
				return ResourceManager.GetString("Max", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Max: ERR.
		/// </summary>
		internal static string MaxErr
		{
			get
			{
				return ResourceManager.GetString("MaxErr", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Min.
		/// </summary>
		internal static string Min
		{
			get
			{
				return ResourceManager.GetString("Min", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Min: ERR\r\n.
		/// </summary>
		internal static string MinErr
		{
			get
			{
				return ResourceManager.GetString("MinErr", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to OLAP View.
		/// </summary>
		internal static string OLAPView
		{
			get
			{
				return ResourceManager.GetString("OLAPView", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Orphan.
		/// </summary>
		internal static string Orphan
		{
			get
			{
				return ResourceManager.GetString("Orphan", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Subtotal.
		/// </summary>
		internal static string Subtotal
		{
			get
			{
				return ResourceManager.GetString("Subtotal", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Sum: {0}\r\n.
		/// </summary>
		internal static string Sum
		{
			get
			{
				return ResourceManager.GetString("Sum", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Sum: ERR.
		/// </summary>
		internal static string SumErr
		{
			get
			{
				return ResourceManager.GetString("SumErr", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Total.
		/// </summary>
		internal static string Total
		{
			get
			{
				return ResourceManager.GetString("Total", resourceCulture);
			}
		}

		internal static string RowIndicatorValueOff
		{
			get
			{
				return ResourceManager.GetString("RowIndicatorValueOff", resourceCulture);
			}
		}

		internal static string RowIndicatorValueOn
		{
			get
			{
				return ResourceManager.GetString("RowIndicatorValueOn", resourceCulture);
			}
		}

		internal static string RowIndicatorValueOff2
		{
			get
			{
				return ResourceManager.GetString("RowIndicatorValueOff2", resourceCulture);
			}
		}

		internal static string RowIndicatorValueOn2
		{
			get
			{
				return ResourceManager.GetString("RowIndicatorValueOn2", resourceCulture);
			}
		}

		internal static string RowIndicatorValueBar
		{
			get
			{
				return ResourceManager.GetString("RowIndicatorValueBar", resourceCulture);
			}
		}

		internal static string RowIndicatorValueText
		{
			get
			{
				return ResourceManager.GetString("RowIndicatorValueText", resourceCulture);
			}
		}

		internal static string RowIndicatorValueTextOn
		{
			get
			{
				return ResourceManager.GetString("RowIndicatorValueTextOn", resourceCulture);
			}
		}

		internal static string RowIndicatorValueTextOff
		{
			get
			{
				return ResourceManager.GetString("RowIndicatorValueTextOff", resourceCulture);
			}
		}

		internal static string RowIndicatorValueTextOn2
		{
			get
			{
				return ResourceManager.GetString("RowIndicatorValueTextOn2", resourceCulture);
			}
		}

		internal static string RowIndicatorValueTextOff2
		{
			get
			{
				return ResourceManager.GetString("RowIndicatorValueTextOff2", resourceCulture);
			}
		}

		internal static string DetailView
		{
			get
			{
				return ResourceManager.GetString("DetailView", resourceCulture);
			}
		}

		internal static string Items
		{
			get
			{
				return ResourceManager.GetString("Items", resourceCulture);
			}
		}

		internal static string Page
		{
			get
			{
				return ResourceManager.GetString("Page", resourceCulture);
			}
		}

		internal static string Of
		{
			get
			{
				return ResourceManager.GetString("Of", resourceCulture);
			}
		}

		internal static string DetailViewErr
		{
			get
			{
				return ResourceManager.GetString("DetailViewErr", resourceCulture);
			}
		}

		// the format editor's lists and message, and the subtotal names (one per C1.Olap.Subtotal value, in order)
		internal static string NumberFormats
		{
			get
			{
				return ResourceManager.GetString("NumberFormats", resourceCulture);
			}
		}

		internal static string DateFormats
		{
			get
			{
				return ResourceManager.GetString("DateFormats", resourceCulture);
			}
		}

		internal static string InvalidFormat
		{
			get
			{
				return ResourceManager.GetString("InvalidFormat", resourceCulture);
			}
		}

		internal static string SubtotalFuncs
		{
			get
			{
				return ResourceManager.GetString("SubtotalFuncs", resourceCulture);
			}
		}
	}
}
