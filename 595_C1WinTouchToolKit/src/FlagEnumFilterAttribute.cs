using System;

namespace C1.Win.TouchToolKit
{
#if !MOD_TOUCH_CONFIG
    internal class FlagEnumFilterAttribute : Attribute
    {
        private object _attr;

        public FlagEnumFilterAttribute(object enumValue)
        {
            _attr = (Enum)enumValue;
        }

        public object Value
        {
            get
            {
                return _attr;
            }
        }
    }
#endif
}
