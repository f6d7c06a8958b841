extern alias wpf4;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;


namespace C1.Silverlight.Docking.Resources {

	#region C1_Silverlight_Docking
	/// <summary>
	/// Resources contains the strings used in this DLLs.
	/// </summary>
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	public class C1_Silverlight_Docking : wpf4::C1.Silverlight.Resources.Common<C1_Silverlight_Docking> {
		private static CultureInfo resourceCulture;

		/// <summary>
		/// Overrides the current thread's CurrentUICulture property for all 
		/// resource lookups using this strongly typed resource class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static CultureInfo Culture {
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}
	
		public static string Docked {
			get { return ResourceManager.GetString("Docked", resourceCulture); }
		}

		public static string Floating {
			get { return ResourceManager.GetString("Floating", resourceCulture); }
		}

		public static string Hidden {
			get { return ResourceManager.GetString("Hidden", resourceCulture); }
		}

		public static string MakeDocked {
			get { return ResourceManager.GetString("MakeDocked", resourceCulture); }
		}

		public static string MakeHidden {
			get { return ResourceManager.GetString("MakeHidden", resourceCulture); }
		}

		public static string MakeSliding {
			get { return ResourceManager.GetString("MakeSliding", resourceCulture); }
		}

		public static string Sliding {
			get { return ResourceManager.GetString("Sliding", resourceCulture); }
		}
	}
	#endregion
}
