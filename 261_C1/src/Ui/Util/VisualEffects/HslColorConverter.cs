/*
 * Converts a hue in degrees, with saturation and lightness on a 0 to 1 scale, into an opaque RGB
 * Color through one static method.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Ui.Util.VisualEffects
{
	internal class HslColorConverter
	{
		public static Color HslToColor(double hue, double saturation, double lightness)
		{
			double red = 0.0;
			double green = 0.0;
			double blue = 0.0;
			hue /= 360.0;
			if (lightness == 0.0)
			{
				double value = 0.0;
				blue = value;
				green = value;
				red = value;
			}
			else
			{
				if (saturation == 0.0)
				{
					double value = lightness;
					blue = value;
					green = value;
					red = value;
				}
				else
				{
					// Each channel lies between upper and lower; e.g. hue 120, saturation 1,
					// lightness 0.5 gives upper 1, lower 0 and channel positions 2/3, 1/3, 0, so
					// the result is (0, 255, 0).
					double upper = (lightness <= 0.5) ? (lightness * (1.0 + saturation)) : (lightness + saturation - lightness * saturation);
					double lower = 2.0 * lightness - upper;
					double[] channels = new double[]
					{
						hue + 0.33333333333333331,
						hue,
						hue - 0.33333333333333331
					};
					double[] values = new double[3];
					for (int i = 0; i < 3; i++)
					{
						// Each position is wrapped into 0..1 once; the four bands then ramp up
						// from lower, hold upper, ramp back down, then hold lower.
						if (channels[i] < 0.0)
						{
							channels[i] += 1.0;
						}
						if (channels[i] > 1.0)
						{
							channels[i] -= 1.0;
						}
						if (6.0 * channels[i] < 1.0)
						{
							values[i] = lower + (upper - lower) * channels[i] * 6.0;
						}
						else
						{
							if (2.0 * channels[i] < 1.0)
							{
								values[i] = upper;
							}
							else
							{
								if (3.0 * channels[i] < 2.0)
								{
									values[i] = lower + (upper - lower) * (0.66666666666666663 - channels[i]) * 6.0;
								}
								else
								{
									values[i] = lower;
								}
							}
						}
					}
					red = values[0];
					green = values[1];
					blue = values[2];
				}
			}
			// Casting truncates, so lightness 0.5 grey gives 127; inputs outside 0..1 can produce
			// components that FromArgb rejects.
			return Color.FromArgb((int)(255.0 * red), (int)(255.0 * green), (int)(255.0 * blue));
		}
	}
}
