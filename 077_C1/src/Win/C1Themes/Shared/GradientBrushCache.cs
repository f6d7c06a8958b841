using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using C1.Win.C1Themes.Shared.Utils;

namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// Caches one brush for a brush definition or a caller-supplied brush, rebuilding a dynamic
    /// definition's brush only when the bounds change.
    /// </summary>
    internal class GradientBrushCache : IDisposable
    {
        #region Constants

        // Style parts of the style definition
        private const string _stlBackColor = "BackColor";
        private const string _stlGradientMode = "GradientMode";
        private const string _stlBackColor2 = "BackColor2";
        private const string _stlBlend = "Blend";
        private const string _stlInterpolationColors = "InterpolationColors";
        private const string _stlGradientCenter = "GradientCenter";
        private const string _stlGammaCorrection = "GammaCorrection";
        private const string _stlBackImage = "BackImage";
        private const string _stlBackImageAlignment = "BackImageAlignment";
        private const string _stlBackImageScaling = "BackImageScaling";

        #endregion//Constants


        #region Fields

        private IBrushSource _def;
        private Rectangle _lastBounds;
        private Brush _brush;
        /// <summary>
        /// False means the next GetBrush call must build a brush even if the bounds equal the last
        /// ones.
        /// </summary>
        private bool _isChecked;
        /// <summary>
        /// True when the brush came from BrushValue; such a brush belongs to the caller and is
        /// never disposed here.
        /// </summary>
        private bool _isForeign;

        #endregion//Fields

        #region Destructor

        ~GradientBrushCache()
        {
            FreeResources();
        }

        #endregion//Destructor

        #region Dispose

        // Frees all allocated resources
        private void FreeResources()
        {
            // A foreign brush is only dropped, not disposed, because the caller that set it still
            // owns it.
            if (_brush != null)
            {
                if (!_isForeign)
                {
                    _brush.Dispose();
                }
                else
                {
                    _isForeign = false;
                }
                _brush = null;
            }
        }

        #endregion//Dispose

        #region IDisposable members

        /// <summary>
        /// Frees all allocated resources.
        /// </summary>
        /// <seealso cref="FreeResources"/>
        /// <seealso cref="IDisposable.Dispose"/>
        public void Dispose()
        {
            FreeResources();
        }

        #endregion//IDisposable members

        #region Public methods

        /// <summary>
        /// Returns <see cref="Brush"/> object depending on the <paramref name="bounds"/> for gradient brushes and fixed <see cref="Brush"/> object for <see cref="SolidBrush"/>
        /// </summary>
        /// <param name="bounds">Bound rectangle for gradient brushes.</param>
        /// <returns>
        /// <see cref="Brush"/> object
        /// </returns>
        public Brush GetBrush(Rectangle bounds)
        {
            // Reuse the cached brush when there is no definition, the definition is not dynamic,
            // or the bounds match the last call; a dynamic definition gets a new brush for every
            // new rectangle.
            if (_isChecked)
            {
                if (_def == null || !_def.Dynamic || _lastBounds == bounds)
                {
                    return _brush;
                }
            }
            if (_def == null)
            {
                _brush = null;
            }
            else
            {
                // The previous brush is released before the new one is built.
                FreeResources();
                _brush = _def.CreateBrush(bounds);
            }
            _lastBounds = bounds;
            _isChecked = true;
            return _brush;
        }

        /// <summary>
        /// Returns <see cref="Brush"/> object depending on the (<paramref name="x, y, width, height"/>) for gradient brushes and fixed <see cref="Brush"/> object for <see cref="SolidBrush"/>
        /// </summary>
        /// <param name="x">The x-coordinate of the upper-left corner of the bounding rectangle.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the bounding rectangle.</param>
        /// <param name="width">The width of the bounding rectangle.</param>
        /// <param name="height">The height of the bounding rectangle.</param>
        /// <returns>
        /// <see cref="Brush"/> object
        /// </returns>
        public Brush GetBrush(int x, int y, int width, int height)
        {
            return GetBrush(new Rectangle(x, y, width, height));
        }

        /// <summary>
        /// Definition of a gradient brush
        /// </summary>
        public IBrushSource BrushDefinition
        {
            [DebuggerStepThrough()]
            get
            {
                return _def;
            }
            [DebuggerStepThrough()]
            set
            {
                // Assigning the same definition again keeps the cached brush instead of freeing
                // and rebuilding it.
                if (object.ReferenceEquals(_def, value))
                {
                    return;
                }
                FreeResources();
                _def = value;
                // With no definition there is nothing to build, so the cache counts as checked and
                // GetBrush returns the null brush at once.
                _isChecked = (_def == null) ? true : false;
                _isForeign = false;
            }
        }

        /// <summary>
        /// Gets the brush defined by this helper.
        /// </summary>
        public Brush BrushValue
        {
            [DebuggerStepThrough()]
            get
            {
                // Only a brush set through BrushValue is returned; a brush built from a definition
                // gives null here.
                return (_isForeign) ? _brush : null;
            }
            [DebuggerStepThrough()]
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Foreign brush cannot be null");
                }
                // Clearing the definition first frees any owned brush and resets the flags before
                // the foreign brush is stored.
                BrushDefinition = null;
                _brush = value;
                _isForeign = true;
                _isChecked = true;
            }
        }

        #endregion//Public methods

        #region Style parsers

        /// <summary>
        /// Style format is from 1.0 until C1 2.0.20133.12
        /// </summary>
        private static IBrushSource CreateOldGradientBrushDef(IStyleStore styleDictionary, string root)
        {
            // A plain BackColor wins; otherwise the first interpolation color stands in as a solid
            // fill, and an empty blend yields null.
            if (styleDictionary.HasKey(root + _stlBackColor))
            {
                // solid brush
                SolidBrushSource solid = new SolidBrushSource();
                solid.Color = styleDictionary.GetColor(root + _stlBackColor);
                return solid;
            }
            else if (styleDictionary.HasKey(root + _stlInterpolationColors))
            {
                // solid brush
                ColorBlend bl = styleDictionary.GetColorBlend(root + _stlInterpolationColors);
                if (bl != null && bl.Colors.Length > 0)
                {
                    SolidBrushSource solid = new SolidBrushSource();
                    solid.Color = bl.Colors[0];
                    return solid;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Reads the key-per-property format, where each fill property is a separate key under the
        /// root, such as root\BackColor.
        /// </summary>
        private static IBrushSource CreateGradientBrushDef(IStyleStore styleDictionary, string root)
        {
            // Keys are built by appending names, so the root must end with a backslash; "Button"
            // becomes "Button\".
            if (!root.EndsWith(@"\"))
            {
                root += @"\";
            }
            // Without a GradientMode key the style is in the old format, which only knows solid
            // fills.
            if (!styleDictionary.IsEmpty(root + _stlGradientMode))
            {
                GradientMode gradientMode = styleDictionary.GetEnum<GradientMode>(root + _stlGradientMode, GradientMode.None);
                switch (gradientMode)
                {
                    case GradientMode.None:
                        return CreateOldGradientBrushDef(styleDictionary, root);
                    case GradientMode.Radial:
                        {
                            // radial gradient
                            ColorBlend cb = styleDictionary.GetColorBlend(root + _stlInterpolationColors, null);
                            // The blend is used only when the key is also non-empty; otherwise the
                            // two-color branch runs.
                            if ((cb != null) &&
                                !styleDictionary.IsEmpty(root + _stlInterpolationColors))
                            {
                                //radial, multiple colors
                                Point gradientCenter = styleDictionary.GetPoint(root + _stlGradientCenter, new Point(50, 50));
                                BlendedRadialGradient brush = new BlendedRadialGradient();
                                brush.SetGradientColors(cb);
                                brush.SetGradientCenter(gradientCenter);
                                return brush;
                            }
                            else
                            {
                                //radial, 2 colors
                                Color color, color2;
                                // Both BackColor and BackColor2 are needed; with only one of them
                                // the first and last interpolation colors are used instead.
                                if (styleDictionary.HasKey(root + _stlBackColor) &&
                                    styleDictionary.HasKey(root + _stlBackColor2))
                                {
                                    color = styleDictionary.GetColor(root + _stlBackColor);
                                    color2 = styleDictionary.GetColor(root + _stlBackColor2);
                                }
                                else
                                {
                                    if (cb == null)
                                    {
                                        return null;
                                    }
                                    color = cb.Colors[0];
                                    color2 = cb.Colors[cb.Colors.Length - 1];
                                }
                                Blend blend = styleDictionary.GetBlend(root + _stlBlend, null);
                                Point gradientCenter = styleDictionary.GetPoint(root + _stlGradientCenter, new Point(50, 50));
                                RadialGradient brush = new RadialGradient();
                                brush.SetGradientColor(color);
                                brush.SetGradientColor2(color2);
                                brush.SetGradientCenter(gradientCenter);
                                brush.SetBlend(blend);
                                return brush;
                            }
                        }
                    default:
                        {
                            ColorBlend cb = styleDictionary.GetColorBlend(root + _stlInterpolationColors, null);
                            if ((cb != null) && !styleDictionary.IsEmpty(root + _stlInterpolationColors))
                            {
                                //linear,multiple colors
                                float angle = GradientUtils.GradientModeToAngle(gradientMode);
                                // Gamma correction is on unless the style turns it off.
                                bool gamma = styleDictionary.GetBool(root + _stlGammaCorrection, true);
                                BlendedLinearGradient brush = new BlendedLinearGradient();
                                brush.SetGradientAngle(angle);
                                brush.SetGammaCorrection(gamma);
                                brush.SetGradientColors(cb);
                                return brush;
                            }
                            else
                            {
                                //linear,2 colors
                                Color color, color2;
                                if (styleDictionary.HasKey(root + _stlBackColor) &&
                                    styleDictionary.HasKey(root + _stlBackColor2))
                                {
                                    color = styleDictionary.GetColor(root + _stlBackColor);
                                    color2 = styleDictionary.GetColor(root + _stlBackColor2);
                                }
                                else
                                {
                                    if (cb == null)
                                    {
                                        return null;
                                    }
                                    color = cb.Colors[0];
                                    color2 = cb.Colors[cb.Colors.Length - 1];
                                }
                                Blend blend = styleDictionary.GetBlend(root + _stlBlend, null);
                                float angle = GradientUtils.GradientModeToAngle(gradientMode);
                                bool gamma = styleDictionary.GetBool(root + _stlGammaCorrection, true);
                                LinearGradient brush = new LinearGradient();
                                brush.SetGradientAngle(angle);
                                brush.SetBlend(blend);
                                brush.SetGradientColor(color);
                                brush.SetGradientColor2(color2);
                                brush.SetGammaCorrection(gamma);
                                return brush;
                            }
                        }
                }
            }
            else
            {
                //old format
                return CreateOldGradientBrushDef(styleDictionary, root);
            }
        }

        /// <summary>
        /// Reads the newer format, where the whole brush is one value stored at the root key, so a
        /// trailing backslash is removed: "Button\" becomes "Button".
        /// </summary>
        private static IBrushSource CreateGradientBrushDefV2(IStyleStore styleDictionary, string root)
        {
            if (root.EndsWith(@"\"))
            {
                root = root.Substring(0, root.Length - 1);
            }
            return styleDictionary.GetValue(root, (IBrushSource)null);
        }

        /// <summary>
        /// Parse a gradient brush style which has yet been defined by a element. 
        /// <param name="styleDictionary">
        /// Dictionary which contains the definition of the brushes.
        /// </param>
        /// <param name="root">Root of the brush definition.</param>
        /// </summary>
        /// <returns>
        /// <see cref="IBrushSource"/> for the definition.
        /// </returns>
        public static IBrushSource LoadGradient(IStyleStore styleDictionary, string root)
        {
            // Styles below format 1.1 use separate keys per property; 1.1 and later store one
            // brush value.
            if (styleDictionary.FormatVersion < ThemeVersions.Version11Value)
            {
                return CreateGradientBrushDef(styleDictionary, root);
            }
            else
            {
                return CreateGradientBrushDefV2(styleDictionary, root);
            }
        }

        /// <summary>
        /// Parse a gradient brush style which has yet been defined by a element. 
        /// <param name="styleDictionary">
        /// Dictionary which contains the definition of the brushes.
        /// </param>
        /// <param name="root">Root of the brush definition.</param>
        /// <param name="defaultBrush">Default value if no brush has been found.</param>
        /// </summary>
        /// <returns>
        /// <see cref="IBrushSource"/> for the definition or defaultValue if no gradient brush has been found.
        /// </returns>
        public static IBrushSource LoadGradientOrDefault(IStyleStore styleDictionary, string root, IBrushSource defaultBrush)
        {
            // A missing or unreadable definition gives defaultBrush; defaultBrush may itself be
            // null.
            IBrushSource gb = LoadGradient(styleDictionary, root);
            if (gb == null)
            {
                return defaultBrush;
            }
            return gb;
        }

        /// <summary>
        /// Parse a gradient brush style which has yet been defined by a element. 
        /// <param name="styleDictionary">
        /// Dictionary which contains the definition of the brushes.
        /// </param>
        /// <param name="root">Root of the brush definition.</param>
        /// <param name="defaultBrush">Default value if no brush has been found or the solid brush has a transparent or empty color.</param>
        /// </summary>
        /// <returns>
        /// <see cref="IBrushSource"/> for the definition or defaultValue if no visible brush has been found.
        /// </returns>
        public static IBrushSource LoadGradientIfVisible(IStyleStore styleDictionary, string root, IBrushSource defaultBrush)
        {
            IBrushSource gb = LoadGradient(styleDictionary, root);
            if (gb == null)
            {
                return defaultBrush;
            }
            SolidBrushSource sgb = gb as SolidBrushSource;
            if (sgb == null)
            {
                return gb;
            }
            else
            {
                // A solid fill with a transparent or empty color draws nothing, so the default is
                // used; gradients are always kept.
                if ((sgb.Color == Color.Transparent) || (sgb.Color.IsEmpty))
                {
                    return defaultBrush;
                }
                return gb;
            }
        }


        #endregion//Style parsers
    }
}
