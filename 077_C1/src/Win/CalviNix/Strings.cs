/*
 * Supplies localized error messages: each Errors property passes its own getter and an English
 * default text to StringsManager.GetString, while a settable ResourceManager and the current
 * thread's UI culture are exposed alongside.
 */
using System.Resources;
using System.Globalization;
using System.Threading;

namespace C1.Win.CalviNix
{
  static public class Strings
  {
    static ResourceManager _manager;
    static public ResourceManager ResourceManager { get { return _manager; } set { _manager = value; } }

    static public CultureInfo UICulture { get { return Thread.CurrentThread.CurrentUICulture; } }

    static public class Errors
    {
      /// <summary>
      /// GetCurrentMethod yields this property's getter, identifying the message without a
      /// hard-coded key.
      /// </summary>
      static public string CannotSetPosWhenMenuNotShown { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cannot set menu position when it is not shown."); } }
      static public string NotRadialMenuItemBase { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Not a RadialMenuItemBase."); } }
    }
  }
}
