/*
 * Converts System.Drawing colors to hue, saturation and brightness values in the range 0 to 1 and
 * back, so that one component can be set or scaled before the color is rebuilt. Each Set and Scale
 * helper runs ToHsl, changes one property of the nested HslColor, whose setters clamp to 0..1, and
 * then calls ToColor. Color.GetBrightness gives HSL lightness, so the round trip follows the HSL
 * model; alpha is not carried over, and the result always has alpha 255.
 */
using System.Drawing;


internal class ColorAdjuster 
{
    public ColorAdjuster()
     {

     }

     public class HslColor
     {
         private double hue;
         private double saturation;
         private double brightness;

         public HslColor()
         {
             this.hue = 0.0;
             this.saturation = 0.0;
             this.brightness = 0.0;
         }

         public double Brightness
         {
             set
             {
                 this.brightness = value;
                 // Clamps into 0..1, so 1.3 is stored as 1.0 and -0.2 as 0.0.
                 this.brightness = (this.brightness > 1.0 ? 1.0 : this.brightness);
                 this.brightness = (this.brightness < 0.0 ? 0.0 : this.brightness);
             }
             get
             {
                 return this.brightness;
             }
         }

         public double Saturation
         {
             set
             {
                 this.saturation = value;
                 this.saturation = (this.saturation > 1.0 ? 1.0 : this.saturation);
                 this.saturation = (this.saturation < 0.0 ? 0.0 : this.saturation);
             }
             get
             {
                 return this.saturation;
             }
         }

         public double Hue
         {
             set
             {
                 this.hue = value;
                 // Hue is clamped, not wrapped: 1.2 becomes 1.0 rather than 0.2, and 1.0 yields
                 // red just as 0.0 does.
                 this.hue = (this.hue > 1.0 ? 1.0 : this.hue);
                 this.hue = (this.hue < 0.0 ? 0.0 : this.hue);
             }
             get
             {
                 return this.hue;
             }
         }
     }

     public static Color SetBrightness(Color color, double brightness)
     {
         ColorAdjuster.HslColor hsl = ColorAdjuster.ToHsl(color);
         hsl.Brightness = brightness;
         return ColorAdjuster.ToColor(hsl);
     }

     public static Color ScaleBrightness(Color color, double factor)
     {
         ColorAdjuster.HslColor hsl = ColorAdjuster.ToHsl(color);
         // Scaling can saturate: 0.5 times 1.5 gives 0.75, but 0.8 times 1.5 is clamped to 1.0,
         // which is white.
         hsl.Brightness = hsl.Brightness * factor;
         return ColorAdjuster.ToColor(hsl);
     }

     public static Color SetSaturation(Color color, double saturation)
     {
         ColorAdjuster.HslColor hsl = ColorAdjuster.ToHsl(color);
         hsl.Saturation = saturation;
         return ColorAdjuster.ToColor(hsl);
     }

     public static Color ScaleSaturation(Color color, double factor)
     {
         ColorAdjuster.HslColor hsl = ColorAdjuster.ToHsl(color);
         hsl.Saturation = hsl.Saturation * factor;
         return ColorAdjuster.ToColor(hsl);
     }

     public static Color SetHue(Color color, double hue)
     {
         ColorAdjuster.HslColor hsl = ColorAdjuster.ToHsl(color);
         hsl.Hue = hue;
         return ColorAdjuster.ToColor(hsl);
     }

     public static Color ScaleHue(Color color, double factor)
     {
         ColorAdjuster.HslColor hsl = ColorAdjuster.ToHsl(color);
         // Hue 0.6 scaled by 2 clamps to 1.0, so every large factor ends at red.
         hsl.Hue = hsl.Hue * factor;
         return ColorAdjuster.ToColor(hsl);
     }

     public static Color ToColor(ColorAdjuster.HslColor hsl)
     {
         double red = 0.0;
         double green = 0.0;
         double blue = 0.0;
         // Zero brightness gives black whatever the hue and saturation.
         if (hsl.Brightness == 0.0)
         {
             blue = (green = (red = 0.0));
         }
         else if (hsl.Saturation == 0.0)
         {
             // Zero saturation gives a gray whose channels equal the brightness, e.g. 0.5 becomes
             // 127 for each channel.
             blue = (green = (red = hsl.Brightness));
         }
         else
         {
             // High and low bound every channel: brightness 0.5 with saturation 1 gives high 1.0
             // and low 0.0.
             double high = (hsl.Brightness <= 0.5) ? (hsl.Brightness * (1.0 + hsl.Saturation)) : (hsl.Brightness + hsl.Saturation - hsl.Brightness * hsl.Saturation);
             double low = 2.0 * hsl.Brightness - high;
             // Red reads the hue shifted by +1/3 and blue by -1/3.
             double[] hues = new double[3]
             {
                 hsl.Hue + 0.33333333333333331,
                 hsl.Hue,
                 hsl.Hue - 0.33333333333333331
             };
             double[] channels = new double[3];
             for (int i = 0; i < 3; i++)
             {
                 // Hue is within 0..1 and the offsets are ±1/3, so one wrap brings each value back
                 // into 0..1.
                 if (hues[i] < 0.0)
                 {
                     hues[i]++;
                 }
                 if (hues[i] > 1.0)
                 {
                     hues[i]--;
                 }
                 // Piecewise ramp: rising below 1/6, high up to 1/2, falling until 2/3, then low.
                 // For hue 0 at brightness 0.5 and saturation 1, red reads 1/3 and gets high
                 // (1.0), green reads 0 and gets low (0.0), and blue wraps to 2/3 and gets low,
                 // giving pure red.
                 if (6.0 * hues[i] < 1.0)
                 {
                     channels[i] = low + (high - low) * hues[i] * 6.0;
                 }
                 else if (2.0 * hues[i] < 1.0)
                 {
                     channels[i] = high;
                 }
                 else if (3.0 * hues[i] < 2.0)
                 {
                     channels[i] = low + (high - low) * (0.66666666666666663 - hues[i]) * 6.0;
                 }
                 else
                 {
                     channels[i] = low;
                 }
             }
             red = channels[0];
             green = channels[1];
             blue = channels[2];
         }
         // Truncates rather than rounds, so 0.999 becomes 254.
         return Color.FromArgb((int)(255.0 * red), (int)(255.0 * green), (int)(255.0 * blue));
     }

     public static ColorAdjuster.HslColor ToHsl(Color color)
     {
         ColorAdjuster.HslColor hsl = new ColorAdjuster.HslColor();
         // GetHue returns degrees from 0 up to 360, scaled here to 0..1.
         hsl.Hue = (double)color.GetHue() / 360.0;
         hsl.Brightness = color.GetBrightness();
         hsl.Saturation = color.GetSaturation();
         return hsl;
     }
}
