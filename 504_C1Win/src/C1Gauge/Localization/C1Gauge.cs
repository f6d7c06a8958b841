using System.Reflection;

namespace C1.Win.C1Gauge.Localization
{
	/// <summary>
	/// Passes typeof(Strings) with the key and the English description to the shared base
	/// attribute, so every description in this library is keyed against Strings.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description)
			: base(typeof(Strings), key, description)
		{
		}
	}

	[System.AttributeUsage(System.AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// The key defaults to the category name itself; the two-argument form lets the key and the
		/// shown name differ.
		/// </summary>
		public C1CategoryAttribute(string categoryName)
			: base(typeof(Strings), categoryName)
		{
		}
		public C1CategoryAttribute(string key, string categoryName)
			: base(typeof(Strings), key, categoryName)
		{

		}
	}

    /// <summary>
    /// Represents a Class of the system resourses in C1Gauge
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	public static class Strings
	{
        /// <summary>
        /// This stays null until assigned through ResourceManager; nothing in this class creates
        /// it.
        /// </summary>
        private static System.Resources.ResourceManager _rm;
        private static System.Globalization.CultureInfo _ci;

        /// <summary>
        /// Managed resource file
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager { get { return _rm; } set { _rm = value; } }

        /// <summary>
        /// CultureInfo that is used to get culture-specific resourses
        /// </summary>
        public static System.Globalization.CultureInfo UICulture 
        {
            get
            {
                // The culture is captured on the first read and kept. There is no setter, so later
                // changes to CurrentUICulture are not picked up.
                if (_ci == null) 
                {
                    _ci = System.Globalization.CultureInfo.CurrentUICulture;
                }
                return _ci;
            }
        }

        /// <summary>
        /// Represent Strings used by all assemblies
        /// </summary>
		public static class Common
		{
            /// <summary>
            ///  Invalid parameter.
            /// </summary>
            public static string ArgumentException
            {
                get
                {
                    // Each getter passes its own MethodInfo rather than a string key, so renaming
                    // a property changes the entry it identifies. The second argument is the
                    // English text.
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid parameter.");
                }
            }


            /// <summary>
            ///  Can't increment Value of an orphan C1GaugePointer.
            /// </summary>
            public static string CanNotIncrementValue
            {
				get
				{
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Can't increment Value of an orphan C1GaugePointer.");
				}
			}

			/// <summary>
			///  Can't update Value of an orphan C1GaugePointer.
			/// </summary>
			public static string CanNotUpdateValue
			{
				get
				{
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Can't update Value of an orphan C1GaugePointer.");
				}
			}

			/// <summary>
			///  Definition of {0} is not found.
			/// </summary>
			public static string DefinitionOfGaugeNotFound
			{
				get
				{
                    // {0} is a format placeholder; the caller must fill it with string.Format.
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Definition of {0} is not found.");
				}
			}

			/// <summary>
			///  Definition of {0} view is not found.
			/// </summary>
			public static string DefinitionOfViewNotFound
			{
				get
				{
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Definition of {0} view is not found.");
				}
			}

			/// <summary>
			///  Definition of a Gauge Container is not found.
			/// </summary>
			public static string DefinitionOfContainerNotFound
			{
				get
				{
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Definition of a Gauge Container is not found.");
				}
			}

			/// <summary>
			///  Definition of a View for the Gauge Container is not found.
			/// </summary>
			public static string ContainerViewNotFound
			{
				get
				{
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Definition of a View for the Gauge Container is not found.");
				}
			}

			/// <summary>
			///  Item does not derive from '{0}'.
			/// </summary>
			public static string NotDerivedFromX
			{
				get
				{
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Item does not derive from '{0}'.");
				}
			}
					
			/// <summary>
			///  The Gauge has already been added to some container.
			/// </summary>
			public static string GaugeAlreadyAdded
			{
				get
				{
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The Gauge has already been added to some container.");
				}
			}

			/// <summary>
			///  The type of the given value is not '{0}'.
			/// </summary>
			public static string WrongTypeOfValue
			{
				get
				{
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The type of the given value is not '{0}'.");
				}
			}
			
			/// <summary>
			///  This {0} has already been added to another collection.
			/// </summary>
			public static string ItemAlreadyAdded
			{
				get
				{
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This {0} has already been added to another collection.");
				}
			}

            /// <summary>
            ///  This C1GaugePointer is already used in some Gauge.
            /// </summary>
            public static string PointerAlreadyUsed
            {
				get
				{
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This C1GaugePointer is already used in some Gauge.");
				}
			}

			/// <summary>
			///  This View was created for the other instance of {0}.
			/// </summary>
			public static string ViewCreatedForOtherGauge
			{
				get
				{
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This View was created for the other instance of {0}.");
				}
			}

			/// <summary>
			///  This View was created for the other instance of the Gauge Container.
			/// </summary>
			public static string ViewCreatedForOtherContainer
			{
				get
				{
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This View was created for the other instance of the Gauge Container.");
				}
			}
		}
	}
}
