namespace C1.Win.Chart.Localization {
	using System.Reflection;
	using DorviRo;
	using C1.Win;


	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	public static class Strings {

		
		private static System.Resources.ResourceManager s_ResourceManager;
		
		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		public static System.Resources.ResourceManager ResourceManager {
			get {
				return s_ResourceManager;
			}
			set {
				s_ResourceManager = value;
			}
		}
		
		/// <summary>
		///   Gets the current thread's CurrentUICulture used for resource lookups.
		/// </summary>
		public static global::System.Globalization.CultureInfo UICulture {
			get {
				return System.Globalization.CultureInfo.CurrentUICulture;
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Chart cannot be null..
		/// </summary>
		public static string ChartNull {
			get {
				return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Chart cannot be null.");
			}
		}

		/// <summary>
		///   Strings used in exceptions in this namespace.
		/// </summary>
		public static class MathUtilsExceptions {
			/// <summary>
			///   Looks up a localized string similar to Both lines overlap vertically, ambiguous intersection points..
			/// </summary>
			public static string AmbiguousVerticalIntersection {
				get {
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Both lines overlap vertically, ambiguous intersection points.");
				}
			}

			/// <summary>
			///   Looks up a localized string similar to Both lines overlap horizontally, ambiguous intersection points..
			/// </summary>
			public static string AmbiguousHorizontalIntersection {
				get {
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Both lines overlap horizontally, ambiguous intersection points.");
				}
			}

			/// <summary>
			///   Looks up a localized string similar to Incompatible data: x values should be positive..
			/// </summary>
			public static string XNegative {
				get {
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: x values should be positive.");
				}
			}

			/// <summary>
			///   Looks up a localized string similar to Incompatible data: y values must all have the same sign..
			/// </summary>
			public static string YMultipleSigns {
				get {
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: y values must all have the same sign.");
				}
			}

			/// <summary>
			///   Looks up a localized string similar to Incompatible data: for expo fit all Y values must have the same sign..
			/// </summary>
			public static string ExpoYMultipleSigns {
				get {
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: for expo fit all Y values must have the same sign.");
				}
			}

			/// <summary>
			///   Looks up a localized string similar to Incompatible data: for log fit all Y values must have the same sign..
			/// </summary>
			public static string LogYMultipleSigns {
				get {
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: for log fit all Y values must have the same sign.");
				}
			}

			/// <summary>
			///   Looks up a localized string similar to Incompatible data: Less than 2 data points..
			/// </summary>
			public static string TooFewPoints {
				get {
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: Less than 2 data points.");
				}
			}

			/// <summary>
			///   Looks up a localized string similar to Incompatible data: Less than 1 coefficient in the fit..
			/// </summary>
			public static string TooFewCoefficients {
				get {
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: Less than 1 coefficient in the fit.");
				}
			}

			/// <summary>
			///   Looks up a localized string similar to Incompatible data: Number of data points less than number of terms.
			/// </summary>
			public static string FewerPointsThanTerms {
				get {
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Incompatible data: Number of data points less than number of terms");
				}
			}

			/// <summary>
			///   Looks up a localized string similar to Dimension of matrix is not correct..
			/// </summary>
			public static string MatrixDimension {
				get {
					return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dimension of matrix is not correct.");
				}
			}
		}
	}
}
