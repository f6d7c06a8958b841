/*
 * Localizable design-time strings. Each property looks itself up through StringsManager, passing
 * its own getter, obtained from MethodBase.GetCurrentMethod, together with the English default
 * text. ResourceManager is a settable static, and UICulture is fixed on first read.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using C1.Win.Localization;

namespace C1.Win.C1SuperTooltip.Localization
{
	/// <summary>
	/// Contains the localizable strings used at design time.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		/// <summary>
		/// _rm stays null until it is set through ResourceManager; nothing in this class assigns
		/// it.
		/// </summary>
		static ResourceManager _rm;
		static CultureInfo _ci;

		/// <summary>
		/// Gets or sets the ResourceManager used to look up the strings.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get
			{
				return _rm;
			}
			set
			{
				_rm = value;
			}
		}

		/// <summary>
		/// Gets the culture used for resource lookups.
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
				// The culture is captured on first read and kept, so later changes to
				// CurrentUICulture do not affect this property.
				if (_ci == null)
					_ci = CultureInfo.CurrentUICulture;
				return _ci;
			}
		}

		public static string AboutLabel
		{
			// GetCurrentMethod returns this getter, so renaming the property changes the method
			// passed to StringsManager.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About C1SuperLabel"); }
		}

		public static string EditLabel
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit label..."); }
		}

		public static string AboutTooltip
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About C1SuperTooltip"); }
		}

		public static string IsBalloon
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Is Balloon"); }
		}

		public static string BackgroundGradient
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Background Gradient"); }
		}

		public static string AboutErrorProvider
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About C1SuperErrorProvider"); }
		}

		public static string BlinkStyle
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Blink Style"); }
		}

		public static string ChooseDataSource
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Choose Data Source"); }
		}

		public static string TooltipEditorCaption
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1SuperTooltip Editor"); }
		}

		public static string CannotModifyPropFmt
		{
			// {0} is a composite format placeholder for the property name.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unable to modify the {0} property while the debugger is running."); }
		}

		public static string ModifyPropTransNameFmt
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Modify {0}."); }
		}

		public static string ChooseC1SuperTooltip
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Choose C1SuperTooltip"); }
		}

		public static string SuperErrorProviderHasNoTooltip
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Please associate a C1SuperTooltip with the C1SuperErrorProvider component before running the property editor."); }
		}

		/// <summary>
		/// Error messages.
		/// </summary>
		public static class Errors
		{
			/// <summary>
			/// Messages for the blink settings: BlinkCount must be above zero, and BlinkRate must
			/// be zero or above.
			/// </summary>
			public static string BadBlinkCount
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "BlinkCount must be positive. Negative and zero values are not permitted."); }
			}

			public static string BadBlinkRate
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "BlinkRate must be zero or greater. Negative values are not permitted."); }
			}
		}
	}
}
