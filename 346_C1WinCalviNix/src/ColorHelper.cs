using System;
namespace C1.Win.CalviNix
{
	internal class ColorHelper
	{
    /// <summary>
    /// Converts hue, saturation, and value (HSV) values into red, green, and blue (RGB)
    /// colors that can be used with Color.FromARGB.
    /// </summary>
    /// <param name="H">Hue ranges from 0-360</param>
    /// <param name="S">saturation from 0.0-1.0</param>
    /// <param name="V">value from 0.0-1.0</param>
    /// <param name="R">red value</param>
    /// <param name="G">green value</param>
    /// <param name="B">blue value</param>
    public static void HSVtoRGB(float H, float S, float V, out float R, out float G, out float B)
    {
      float Max, Min;
      // h is the sector of the hue, one per 60 degrees. For example, H=300 gives h=5.
      float h = H / 60;

      // Hues past 300 degrees are mapped to negative h. For example, H=330 gives h=5.5, which
      // becomes -0.5 and falls into the red-maximum branch.
      if (h > 5)
        h = -(1 + (5 - h));

      if (S == 0)
        R = G = B = V;
      else
      {
        //
        // Find minimum value
        //
        if (V <= 0.5)
          Min = V * (1 - S);
        else
          Min = V - S * (1 - V);

        Max = 2 * V - Min;

        if (h < 1)
        {
          R = Max; // Red is maximum
          if (h < 0)
          {
            G = Min;
            B = G - h * (Max - Min);
          }
          else
          {
            B = Min;
            G = (h * (Max - Min)) + B;
          }
        }
        else if (h < 3)
        {
          G = Max; // Green is maximum
          if (h < 2)
          {
            B = Min;
            R = B - (h - 2) * (Max - Min);
          }
          else
          {
            R = Min;
            B = (h - 2) * (Max - Min) + R;
          }
        }
        else
        {
          B = Max; // blue is maximum.
          if (h < 4)
          {
            R = Min;
            G = R - (h - 4) * (Max - Min);
          }
          else
          {
            G = Min;
            R = (h - 4) * (Max - Min) + G;
          }
        }
      }
      // The results are scaled from 0-1 to 0-255 and rounded, but stay floats; the caller converts
      // them to int.
      R = (float)Math.Round(R * 255);
      G = (float)Math.Round(G * 255);
      B = (float)Math.Round(B * 255);
    }
	}
}
