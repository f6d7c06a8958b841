/*
 * Supplies the designer UI texts as static properties. Each getter passes its own reflected getter
 * method and an English literal to StringsManager.GetString and returns whatever comes back.
 * Nested classes group the texts per dialog. StyleEditor reads its blend-panel tooltip from
 * DesignStrings.StyleEditor after localizing its controls.
 */
using System.Resources;
using C1.Win.Localization;
using System.Reflection;
using System;
using System.Drawing;
using System.Globalization;

namespace C1.Win.C1Sizer.Design
{
	/// <summary>
	/// Provides localized strings.
	/// </summary>
	static public class DesignStrings
	{
		/// <summary>
		/// Null until a caller assigns ResourceManager; nothing here reads it except that
		/// property's getter.
		/// </summary>
		static ResourceManager s_ResourceManager;

		/// <summary>
		/// Gets or sets the ResourceManager instance used by this class.
		/// </summary>
		static public ResourceManager ResourceManager
		{
			get { return s_ResourceManager; }
			set { s_ResourceManager = value; }
		}

		/// <summary>
		/// Reads CultureInfo.CurrentUICulture on every call, so a change to the thread's UI culture
		/// shows up on the next read without any caching here.
		/// </summary>
		static public CultureInfo UICulture
		{
			get { return CultureInfo.CurrentUICulture; }
		}

		static public string AboutSizer
		{
			// The text holds a {0} placeholder, so callers must format it with a value before
			// showing it.
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"About {0}"); }
		}
		static public string AutoGrid
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Auto Grid"); }
		}
		static public string ClearGrid
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Clear Grid"); }
		}
		static public string EditGrid
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Edit Grid..."); }
		}
		static public string EditGradient
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Edit Gradient..."); }
		}
		static public string Splitter
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Splitter"); }
		}
		static public string FixedSize
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Fixed Size"); }
		}
		/// <summary>
		/// Tooltip texts for the grid editor's buttons, kept apart from the top-level texts because
		/// the literal belongs to a different dialog.
		/// </summary>
		static public class GridEditor
		{
			static public string ToolTip_btnInsert
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Insert a new band at the selection"); }
			}
			static public string ToolTip_btnDelete
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Delete the selected bands"); }
			}
			static public string ToolTip_btnEven
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Make all bands the same size"); }
			}
			static public string ToolTip_btnClear
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Remove all bands"); }
			}
			static public string ToolTip_btnAuto
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Create bands based on child controls"); }
			}
			static public string ToolTip_btnAdd
			{
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Add a new band to the collection"); }
			}
		}
		static public class StyleEditor
		{
			static public string ToolTip_blendPanel
			{
				// StyleEditor's constructor assigns this to the blend panel tooltip, replacing the
				// English text set by InitializeComponent.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), @"Double-click to add a marker, drag markers to modify the Blend."); }
			}
		}
	}
}
