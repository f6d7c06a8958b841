/*
 * Converts hue in degrees, saturation and lightness to red, green and blue, each scaled by 255 and
 * rounded. Zero saturation gives a gray equal to the lightness.
 */
using System;
using System.Windows.Forms;

internal class HslToRgbConverter
{
	public static void HslToRgb(float hls_h, float hls_s, float hls_l, out float rgb_r, out float rgb_g, out float rgb_b)
	{
		float xh, xm;

		hls_h /= 60.0f;
		// Hue past the sixth sector wraps to a negative value so the red branch covers it. For
		// example, 330 degrees gives 5.5, then -0.5, and full saturation at half lightness yields
		// blue 0.5 before scaling.
		if (hls_h > 5.0f)
			hls_h = -(1.0f + (5.0f - hls_h));
		if (hls_s == 0.0f)
			rgb_r = rgb_g = rgb_b = hls_l;
		else {
			// xm becomes the smallest channel and xh the largest.
			if (hls_l <= 0.5f)
				xm = hls_l * (1.0f - hls_s);
			else
				xm = hls_l - hls_s * (1.0f - hls_l);
			xh = 2.0f * hls_l - xm;
			if (hls_h < 1.0f) {
				rgb_r = xh;
				if (hls_h < 0.0f) {
					rgb_g = xm;
					rgb_b = rgb_g - hls_h * (xh - xm);
				} else {
					rgb_b = xm;
					rgb_g = hls_h * (xh - xm) + rgb_b;
				}
			} else if (hls_h < 3.0f) {
				rgb_g = xh;
				if (hls_h < 2.0f) {
					rgb_b = xm;
					rgb_r = rgb_b - (hls_h - 2.0f) * (xh - xm);
				} else {
					rgb_r = xm;
					rgb_b = (hls_h - 2.0f) * (xh - xm) + rgb_r;
				}
			}
			else {
				rgb_b = xh;
				if (hls_h < 4.0f) {
					rgb_r = xm;
					rgb_g = rgb_r - (hls_h - 4.0f) * (xh - xm);
				}
				else {
					rgb_g = xm;
					rgb_r = (hls_h - 4.0f) * (xh - xm) + rgb_g;
				}
			}
		}

		rgb_r = (float)Math.Round(rgb_r * 255.0f);
		rgb_g = (float)Math.Round(rgb_g * 255.0f);
		rgb_b = (float)Math.Round(rgb_b * 255.0f);
	}

}
