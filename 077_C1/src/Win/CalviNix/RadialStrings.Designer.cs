using System.Text;

namespace C1.Win.CalviNix
{
    using System.Reflection;

    public static class RadialStrings
    {
        private static System.Resources.ResourceManager _resourceMan;

        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                return _resourceMan;
            }
            set
            {
                _resourceMan = value;
            }
        }

        public static System.Globalization.CultureInfo UICulture
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentUICulture;
            }
        }

        public static class Errors
        {
            public static string CannotSetPosWhenMenuNotShown 
            { 
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), @"Cannot set menu position when it is not shown.");
                }
            }

            public static string NotRadialMenuItemBase 
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), @"Not a RadialMenuItemBase.");
                }
            }
        }
    }
}
