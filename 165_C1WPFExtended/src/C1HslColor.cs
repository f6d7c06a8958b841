// Joined into C1.WPF.Extended from UWP's copy (392_C1Xaml/src/C1HslColor.cs): the spectrum pad's colour, which no WPF part
// holds. WPF's Color for UWP's.
using System;
using System.Windows.Media;

namespace C1.WPF.Extended
{
    /// <summary>
    /// Represents a color in the HSL (Hue, Saturation, Luminance) color space.
    /// </summary>
    public struct C1HslColor
    {
        private float _h;
        private float _s;
        private float _l;
        private byte _a;

        private const float half = 0.5f;
        /// <summary>
        /// These fractions split the hue circle into the thirds and sixths used by the RGB
        /// conversion.
        /// </summary>
        private const float oneThird = ((float)1 / 3f);
        private const float twoThirds = ((float)2 / 3f);
        private const float oneSixth = ((float)1 / 6f);
        private const float one255th = ((float)1 / (float)255);

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HslColor"/> struct.
        /// </summary>
        /// <param name="h">The hue.</param>
        /// <param name="s">The saturation.</param>
        /// <param name="l">The luminance.</param>
        public C1HslColor(float h, float s, float l)
        {
            _h = h;
            _s = s;
            _l = l;
            _a = 255;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HslColor"/> struct.
        /// </summary>
        /// <param name="a">The alpha.</param>
        /// <param name="h">The hue.</param>
        /// <param name="s">The saturation.</param>
        /// <param name="l">The luminance.</param>
        public C1HslColor(byte a, float h, float s, float l)
        {
            _h = h;
            _s = s;
            _l = l;
            _a = a;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HslColor"/> struct.
        /// </summary>
        /// <param name="rgbColor">Color to be converted to HSL format.</param>
        public C1HslColor(Color rgbColor)
        {
            byte _red = rgbColor.R;
            byte _green = rgbColor.G;
            byte _blue = rgbColor.B;

            float fR = ((float)_red) * one255th;
            float fB = ((float)_blue) * one255th;
            float fG = ((float)_green) * one255th;

            _a = (rgbColor.A);

            byte _min = ((_red < _green) ? ((_red < _blue) ? _red : _blue) : ((_green < _blue) ? _green : _blue));
            byte _max = ((_red > _green) ? ((_red > _blue) ? _red : _blue) : ((_green > _blue) ? _green : _blue));
            // Despite the names, _fmax holds the smallest channel and _fmin the largest, both
            // scaled to 0..1. The hue, luminance and saturation formulas below rely on this
            // ordering.
            float _fmax = ((float)_min) * one255th;
            float _fmin = ((float)_max) * one255th;
            // A grey color (all channels equal) keeps NaN as its hue. NaN fails the < 0 test and
            // stays NaN after scaling.
            _h = float.NaN;

            if (_max != _min)
            {
                if (_max == _red)
                {
                    // Hue is first computed in sixths, from 0 to 6. For example, pure blue
                    // (0,0,255) gives 4 + 0, which becomes 4/6 ≈ 0.667 after scaling.
                    _h = (fG - fB) / (_fmin - _fmax);
                }
                else
                {
                    if (_max == _green)
                    {
                        _h = 2.0f + (fB - fR) / (_fmin - _fmax);
                    }
                    else
                    {
                        if (_max == _blue)
                        {
                            _h = 4.0f + (fR - fG) / (_fmin - _fmax);
                        }
                    }
                }
            }

            // The red sector can give a negative value such as -1 for (255,0,255). Adding 6 wraps
            // it into 0..6, so that color ends at 5/6.
            if (_h < 0.0f)
                _h = _h + 6.0f;

            _h *= oneSixth;
            // Luminance is the midpoint of the smallest and largest channels. For (255,0,0) this
            // is 0.5.
            _l = (_fmax + _fmin) * half;

            if (_max == _min)
            {
                _s = 0.0f;
            }
            else if (_l <= half)
            {
                _s = (_fmin - _fmax) / (_fmin + _fmax);
            }
            else
            {
                _s = (_fmin - _fmax) / (2f - _fmin - _fmax);
            }
        }

        /// <summary>
        /// Gets or sets the hue.
        /// </summary>
        /// <value>The hue must be in the range of 0.0f..1.0f or the special value of float.NaN.</value>
        public float Hue
        {
            get { return _h; }

            set
            {
                // NaN is let through unclamped because it marks a grey color with no hue.
                _h = float.IsNaN(value) ? value : Math.Max(0.0f, Math.Min(1.0f, value));
            }
        }

        /// <summary>
        /// Gets or sets the saturation.
        /// </summary>
        /// <value>The saturation must be in the range of 0.0f..1.0f.</value>
        public float Saturation
        {
            get { return _s; }

            set
            {
                _s = Math.Max(0.0f, Math.Min(1.0f, value));
            }
        }

        /// <summary>
        /// Gets or sets the luminance.
        /// </summary>
        /// <value>The luminance must be in the range of 0.0f..1.0f.</value>
        public float Luminance
        {
            get { return _l; }

            set
            {
                _l = Math.Max(0.0f, Math.Min(1.0f, value));
            }
        }

        /// <summary>
        /// Gets or sets the alpha color component value.
        /// </summary>
        public byte Alpha
        {
            get { return _a; }
            set { _a = value; }
        }

        /// <summary>
        /// Creates a color that is a lighter version of this color.
        /// </summary>
        /// <param name="percent">The amount by which to brighten the color.</param>
        /// <returns>A Color that is a lighter version of this color.</returns>
        internal C1HslColor Lighter(int percent)
        {
            // A positive percent moves luminance toward 1 and a negative one toward 0, in
            // proportion to the remaining distance. With l = 0.4, a value of 50 gives 0.7 and -50
            // gives 0.2.
            float luminance = _l;

            if (percent < 0)
            {
                luminance = luminance + ((float)luminance * (float)percent * 0.01f);
            }
            else
            {
                luminance = luminance + ((1f - luminance) * (float)percent * 0.01f);
            }

            // Built with the three-argument constructor, so the result's alpha is 255 whatever
            // this color's alpha is.
            return new C1HslColor(this._h, this._s, luminance);
        }

        /// <summary>
        /// Creates a color that is a darker version of this color.
        /// </summary>
        /// <param name="percent">The amount by which to darken the color.</param>
        /// <returns>A Color that is a darker version of this color.</returns>
        internal C1HslColor Darker(int percent)
        {
            // This mirrors Lighter. With l = 0.4, a value of 50 gives 0.2 and -50 gives 0.7.
            float luminance = _l;

            if (percent < 0)
            {
                luminance = luminance - ((1f - luminance) * (float)percent * 0.01f);
            }
            else
            {
                luminance = luminance - ((float)luminance * (float)percent * 0.01f);
            }

            return new C1HslColor(this._h, this._s, luminance);
        }

        /// <summary>
        /// Creates a color that is a lighter or darker version of this color.
        /// </summary>
        /// <param name="percent">The amount and direction to change the luminance, -1 to 1</param>
        /// <returns>A Color that is a lighter or darker version of this color.</returns>
        internal C1HslColor ModifyLuminance(float percent)
        {
            // A fraction from -1 to 1 rather than a whole percent. With l = 0.4, a value of 0.5
            // gives 0.7. Unlike Lighter and Darker, this method keeps the alpha.
            if (percent < -1 || percent > 1)
                throw new ArgumentException("The percent parameter must be between -1 and 1");

            float luminance = _l;

            if (percent > 0)
            {
                luminance = luminance + ((1f - luminance) * percent);
            }
            else
            {
                luminance = luminance + ((float)luminance * percent);
            }

            return new C1HslColor(this._a, this._h, this._s, luminance);
        }

        /// <summary>
        /// Creates a color that has a higher or lower saturation than this color.
        /// </summary>
        /// <param name="percent">The amount and direction to change the saturation, -1 to 1</param>
        /// <returns>A C1HslColor with the modified saturation.</returns>
        internal C1HslColor ModifySaturation(float percent)
        {
            if (percent < -1 || percent > 1)
                throw new ArgumentException("The percent parameter must be between -1 and 1");

            float saturation = _s;

            // Same proportional rule as ModifyLuminance. With s = 0.2, a value of 0.5 gives 0.6
            // and -0.5 gives 0.1.
            if (percent > 0)
            {
                saturation = saturation + ((1f - saturation) * percent);
            }
            else
            {
                saturation = saturation + ((float)saturation * percent);
            }

            return new C1HslColor(this._a, this._h, saturation, this._l);
        }

        /// <summary>
        /// Creates a color that has changed its hue by the specified percentage.
        /// </summary>
        /// <param name="percent">The amount and direction to change the hue, -1 to 1</param>
        /// <returns>A C1HslColor with the modified hue.</returns>
        internal C1HslColor ModifyHue(float percent)
        {
            if (percent < -1 || percent > 1)
                throw new ArgumentException("The percent parameter must be between -1 and 1");

            float hue = _h;

            // Moves hue toward 1 or toward 0 in proportion, rather than rotating around the
            // circle. A NaN hue stays NaN.
            if (percent > 0)
            {
                hue = hue + ((1f - hue) * percent);
            }
            else
            {
                hue = hue + ((float)hue * percent);
            }

            return new C1HslColor(this._a, hue, this._s, this._l);
        }

        /// <summary>
        /// Converts from HSL values to a new Color.
        /// </summary>
        /// <returns>Color.</returns>
        internal Color ToColor()
        {
            return ToColor(this.Alpha);
        }

        /// <summary>
        /// Converts from HSL values to a new Color.
        /// </summary>
        /// <param name="alpha">The alpha.</param>
        /// <returns>Color.</returns>
        internal Color ToColor(byte alpha)
        {
            float fMax, fMid, fMin;

            // fMax and fMin are the largest and smallest output channels. For h = 0, s = 1, l =
            // 0.5 they are 1 and 0.
            if (_l < half)
            {
                fMax = _l * (1f + _s);
            }
            else
            {
                fMax = (_l + _s) - (_l * _s);
            }

            fMin = _l + _l - fMax;

            // A grey color with a NaN hue is converted as hue 0. With saturation 0, fMax equals
            // fMin, so all three channels come out equal anyway.
            float dHue = (float.IsNaN(_h)) ? 0f : _h;

            // Red, green and blue read the same piecewise ramp at the hue offset by +1/3, 0 and
            // -1/3, each wrapped into 0..1. For hue 0, red reads at 1/3 and gets fMax, green reads
            // at 0 and gets fMin, and blue reads at 2/3 and gets fMin, which gives (255,0,0).
            float fHue1 = dHue + oneThird;
            if (fHue1 > 1f)
                fHue1 -= 1f;
            float fHue2 = dHue;
            float fHue3 = dHue - oneThird;
            if (fHue3 < 0f)
                fHue3 += 1f;

            if (fHue1 < oneSixth)
            {
                fMid = (fMax - fMin) * (fHue1) * 6f + fMin;
            }
            else if (fHue1 < half)
            {
                fMid = fMax;
            }
            else if (fHue1 < twoThirds)
            {
                fMid = (fMax - fMin) * (twoThirds - fHue1) * 6f + fMin;
            }
            else
            {
                fMid = fMin;
            }
            fHue1 = fMid;

            if (fHue2 < oneSixth)
            {
                fMid = (fMax - fMin) * (fHue2) * 6f + fMin;
            }
            else if (fHue2 < half)
            {
                fMid = fMax;
            }
            else if (fHue2 < twoThirds)
            {
                fMid = (fMax - fMin) * (twoThirds - fHue2) * 6f + fMin;
            }
            else
            {
                fMid = fMin;
            }
            fHue2 = fMid;

            if (fHue3 < oneSixth)
            {
                fMid = (fMax - fMin) * (fHue3) * 6f + fMin;
            }
            else if (fHue3 < half)
            {
                fMid = fMax;
            }
            else if (fHue3 < twoThirds)
            {
                fMid = (fMax - fMin) * (twoThirds - fHue3) * 6f + fMin;
            }
            else
            {
                fMid = fMin;
            }

            fHue3 = fMid;

            // Convert.ToByte rounds and throws OverflowException outside 0..255. The constructors
            // do not clamp their arguments, so out-of-range saturation or luminance values can
            // fail here.
            byte r = Convert.ToByte(fHue1 * 255);
            byte g = Convert.ToByte(fHue2 * 255);
            byte b = Convert.ToByte(fHue3 * 255);

            return Color.FromArgb(alpha, r, g, b);
        }

        /// <summary>
        /// Converts from HSL values to a new Color.
        /// </summary>
        /// <param name="h">The hue.</param>
        /// <param name="s">The saturation.</param>
        /// <param name="l">The luminance.</param>
        /// <returns>Color.</returns>
        internal static Color ToColor(float h, float s, float l)
        {
            var hslColor = new C1HslColor(
                h, s, l
            );
            return hslColor.ToColor(255);
        }
    }
}
