// Stand-in for 552_C1's C1.Xaml.BarCode.Strings, which BarCodeException (552_C1) calls: 552's copy
// reads the messages from Silverlight resources that no part holds, so this one gives back the key
// text ("Error_" and the code's name) that BarCodeException hands in.
using C1.BarCode;

namespace C1.Xaml.BarCode
{
    internal static class Strings
    {
        internal static string GetError(BarCodeException.EnumErrorCode code, string defaultVaue)
        {
            return defaultVaue;
        }
    }
}
