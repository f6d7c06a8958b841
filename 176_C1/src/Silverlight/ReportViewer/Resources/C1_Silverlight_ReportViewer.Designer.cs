namespace C1.Silverlight.ReportViewer.Resources {
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public class C1_Silverlight_ReportViewer : C1.Silverlight.Resources.Common<C1_Silverlight_ReportViewer> {
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		public static string Copy {
			get {
				return ResourceManager.GetString("Copy", resourceCulture);
			}
		}
		
		public static string FindNextTooltip {
			get {
				return ResourceManager.GetString("FindNextTooltip", resourceCulture);
			}
		}
		
		public static string FindPreviousTooltip {
			get {
				return ResourceManager.GetString("FindPreviousTooltip", resourceCulture);
			}
		}
		
		public static string FindResults {
			get {
				return ResourceManager.GetString("FindResults", resourceCulture);
			}
		}
		
		public static string FindWatermark {
			get {
				return ResourceManager.GetString("FindWatermark", resourceCulture);
			}
		}
		
		public static string FirstPageTooltip {
			get {
				return ResourceManager.GetString("FirstPageTooltip", resourceCulture);
			}
		}
		
		public static string FitWidthTooltip {
			get {
				return ResourceManager.GetString("FitWidthTooltip", resourceCulture);
			}
		}
		
		public static string LastPageTooltip {
			get {
				return ResourceManager.GetString("LastPageTooltip", resourceCulture);
			}
		}
		
		public static string NextPageTooltip {
			get {
				return ResourceManager.GetString("NextPageTooltip", resourceCulture);
			}
		}
		
		public static string OnePageTooltip {
			get {
				return ResourceManager.GetString("OnePageTooltip", resourceCulture);
			}
		}
		
		public static string PageLabel {
			get {
				return ResourceManager.GetString("PageLabel", resourceCulture);
			}
		}
		
		public static string PreviousPageTooltip {
			get {
				return ResourceManager.GetString("PreviousPageTooltip", resourceCulture);
			}
		}
		
		public static string PrintTooltip {
			get {
				return ResourceManager.GetString("PrintTooltip", resourceCulture);
			}
		}
		
		public static string SaveTooltip {
			get {
				return ResourceManager.GetString("SaveTooltip", resourceCulture);
			}
		}
		
		public static string TwoPagesTooltip {
			get {
				return ResourceManager.GetString("TwoPagesTooltip", resourceCulture);
			}
		}
		
		public static string ViewMode_FitWidth {
			get {
				return ResourceManager.GetString("ViewMode_FitWidth", resourceCulture);
			}
		}
		
		public static string ViewMode_Normal {
			get {
				return ResourceManager.GetString("ViewMode_Normal", resourceCulture);
			}
		}
		
		public static string ViewMode_OnePage {
			get {
				return ResourceManager.GetString("ViewMode_OnePage", resourceCulture);
			}
		}
		
		public static string ViewMode_TwoPages {
			get {
				return ResourceManager.GetString("ViewMode_TwoPages", resourceCulture);
			}
		}
		
		public static string ZoomInTooltip {
			get {
				return ResourceManager.GetString("ZoomInTooltip", resourceCulture);
			}
		}
		
		public static string ZoomOutTooltip {
			get {
				return ResourceManager.GetString("ZoomOutTooltip", resourceCulture);
			}
		}
		
	}
}
