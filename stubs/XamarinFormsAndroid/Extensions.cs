// A plain stand-in for the conversions of Xamarin.Forms.Platform.Android that the input renderers (206) call: a
// Forms colour as an Android colour (ColorExtensions.ToAndroid) and a Forms keyboard as the Android input type
// (KeyboardExtensions.ToInputType). Called members only.
using Android.Text;

namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        /// <summary>The colour's ARGB channels; Color.Default gives black, as on the device.</summary>
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            if (self.IsDefault)
                return global::Android.Graphics.Color.Argb(255, 0, 0, 0);
            return global::Android.Graphics.Color.Argb((int)(self.A * 255), (int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255));
        }
    }

    public static class KeyboardExtensions
    {
        /// <summary>Numeric and telephone keyboards give the number and phone classes, e-mail its text variation,
        /// any other the text class.</summary>
        public static InputTypes ToInputType(this Keyboard self)
        {
            if (self == Keyboard.Numeric)
                return InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
            if (self == Keyboard.Telephone)
                return InputTypes.ClassPhone;
            if (self == Keyboard.Email)
                return InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            if (self == Keyboard.Url)
                return InputTypes.ClassText | InputTypes.TextVariationUri;
            return InputTypes.ClassText;
        }
    }
}
