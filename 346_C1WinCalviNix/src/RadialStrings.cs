/*
 * Exposes localizable strings for a radial menu: a settable static ResourceManager, the current UI
 * culture, and nested error messages. Each error property asks StringsManager for its text,
 * identified by the calling getter's method info, along with English text.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// String resource definitions.
	/// </summary>
	public static class RadialStrings
	{
		/// <summary>
		/// One static field shared by all callers; it stays null until a caller assigns
		/// ResourceManager.
		/// </summary>
		static ResourceManager _resmgr;

		/// <summary>
		/// Global resource manager.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get { return _resmgr; }
			set 
			{ 
				_resmgr = value; 
			}
		}

		/// <summary>
		/// Global resource manager culture info.
		/// </summary>
		public static CultureInfo UICulture
		{
			get { return CultureInfo.CurrentUICulture; }
		}

        public static class Errors
        {
            public static string CannotSetPosWhenMenuNotShown
            {
                // GetCurrentMethod returns this property's getter, so each property identifies its
                // own string.
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot set menu position when it is not shown."); }
            }
            
            public static string NotRadialMenuItemBase
            {
                get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Not a RadialMenuItemBase."); }
            }
        }
	}
}
