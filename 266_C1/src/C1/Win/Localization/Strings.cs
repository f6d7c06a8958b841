using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Globalization;


namespace C1.Win.Localization
{
	// Strings for design time.
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		/// <summary>
		/// Settable so that a host can supply its own translations. StringsManager reads this
		/// through reflection by its exact name.
		/// </summary>
		private static System.Resources.ResourceManager _rm;
		public static System.Resources.ResourceManager ResourceManager
		{
			get { return DesignStrings._rm; }
			set { DesignStrings._rm = value; }
		}

		private static System.Globalization.CultureInfo _ci;
		/// <summary>
		/// The culture is captured on first read and cached, so later changes to CurrentUICulture
		/// are not seen. Its name must stay UICulture for StringsManager to find it.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture
		{
			get { 
				if(_ci == null)
				{
					_ci = System.Globalization.CultureInfo.CurrentUICulture;
				}
				return _ci; 
			}
		}

		/// <summary>
		/// Keys of members in this nested class are prefixed with "Floaties.", and they are still
		/// looked up against DesignStrings.
		/// </summary>
		public static class Floaties
		{
			/// <summary>
			/// Looks up a localized string similar to Reset properties to default.
			/// </summary>
			public static string LinkResetToDefaultText
			{
				get
				{
					// GetCurrentMethod gives the get_ accessor, whose name forms the resource key.
					// Renaming the property therefore changes the key.
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset properties to default", null);
				}
			}

			/// <summary>
			/// Looks up a localized string similar to Reset all properties shown in this window to their default values.
			/// </summary>
			public static string LinkResetToDefaultToolTip
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset all properties shown in this window to their default values", null);
				}
			}
		}

		public static string AboutVerbCaption
		{
			get
			{
				// +co:'{0}' is the name of the component.
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}", null);
			}
		}

		public static string PropertyGridResetMenu
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Reset", null);
			}
		}

		public static string PropertyGridDescriptionMenu
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Description", null);
			}
		}

		public static string EditImageCollection
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Image Collection", null);
			}
		}

		public static string NewImage
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "New Image...", null);
			}
		}

		public static string None
		{
			get
			{	// +co: '(None)' in drop-down list
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(None)", null);
			}
		}

		public static string ListInstances
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), " List Instances", null);
			}
		}

		public static string AddImage
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(Add image...)", null);
			}
		}

		public static string SuperErrorProviderHasNoTooltip
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Please associate a C1SuperTooltip with the C1SuperErrorProvider component before running the property editor.", null);
			}
		}

		/// <summary>
		/// The "All" label of visibility group box in padding page.
		/// </summary>
		public static string LabelTextAll
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&All", null);
			}
		}

		/// <summary>
		/// The "Left" label of visibility group box in padding page.
		/// </summary>
		public static string LabelTextLeft
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Left:", null);
			}
		}

		/// <summary>
		/// The "Bottom" label of visibility group box in padding page.
		/// </summary>
		public static string LabelTextBottom
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Bottom:", null);
			}
		}

		/// <summary>
		/// The "Top" label of visibility group box in padding page.
		/// </summary>
		public static string LabelTextTop
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Top:", null);
			}
		}

		/// <summary>
		/// The "Right" label of visibility group box in padding page.
		/// </summary>
		public static string LabelTextRight
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Right:", null);
			}
		}

	}

	/// <summary>
	/// Found by the StringsManager startup scan as the default strings type, because it is a class
	/// named Strings with readable static ResourceManager and UICulture properties.
	/// </summary>
	internal static class Strings
	{
		private static ResourceManager s_ResourceManager;

		public static ResourceManager ResourceManager
		{
			get
			{
				return s_ResourceManager;
			}
			set
			{
				s_ResourceManager = value;
			}
		}

		public static CultureInfo UICulture
		{
			get
			{
				// Unlike DesignStrings, this reads the current culture on every call.
				return CultureInfo.CurrentUICulture;
			}
		}

		/// <summary>
		/// Looks up a localized string similar to All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.ico;*.cur;*.wmf;*.emf|Bitmaps (*.bmp;*.dib)|*.bmp;*.dib|Icons & Cursors (*.ico;*.cur)|*.ico;*.cur|Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|Metafiles (*.wmf;*.emf)|*.wmf;*.emf|All Files (*.*)|*.*.
		/// </summary>
		public static string ImageFilter
		{
			get
			{
				// The pipe-separated pairs use the file-dialog filter format, so a translation
				// must keep the same number of description and pattern parts.
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.ico;*.cur;*.wmf;*.emf|Bitmaps (*.bmp;*.dib)|*.bmp;*.dib|Icons & Cursors (*.ico;*.cur)|*.ico;*.cur|Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|Metafiles (*.wmf;*.emf)|*.wmf;*.emf|All Files (*.*)|*.*", null);
			}
		}
		#region SpacListBox
		/// <summary>
		/// Looks up a localized string similar to String [{0}] does not represent an instance of type [{1}].
		/// </summary>
		public static string InvalidString
		{
			get
			{
				// Translations must keep both {0} and {1}, which are filled in by format calls.
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "String [{0}] does not represent an instance of type [{1}].", null);
			}
		}
		#endregion
		#region Scrolling
		//'Scrolling' is a kind of operation.
		/// <summary>
		/// Looks up a localized string similar to Scroll Here.
		/// </summary>
		public static string ScrollHere
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Scroll Here", null);
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Left Edge.
		/// </summary>
		public static string LeftEdge
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Left Edge", null);
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Top.
		/// </summary>
		public static string Top
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Top", null);
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Right Edge.
		/// </summary>
		public static string RightEdge
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Right Edge", null);
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Bottom.
		/// </summary>
		public static string Bottom
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bottom", null);
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Page Left.
		/// </summary>
		public static string PageLeft
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page Left", null);
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Page Up.
		/// </summary>
		public static string PageUp
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page Up", null);
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Page Right.
		/// </summary>
		public static string PageRight
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page Right", null);
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Page Down.
		/// </summary>
		public static string PageDown
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page Down", null);
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Scroll Left.
		/// </summary>
		public static string ScrollLeft
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Scroll Left", null);
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Scroll Up.
		/// </summary>
		public static string ScrollUp
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Scroll Up", null);
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Scroll Right.
		/// </summary>
		public static string ScrollRight
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Scroll Right", null);
			}
		}

		/// <summary>
		/// Looks up a localized string similar to Scroll Down.
		/// </summary>
		public static string ScrollDown
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Scroll Down", null);
			}
		}
		#endregion

	}
}
