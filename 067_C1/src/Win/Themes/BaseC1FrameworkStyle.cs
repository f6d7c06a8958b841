/*
 * Turns this style's themed properties into a C1.Framework.Style and loads them from a theme. The
 * first ApplyToStyle call with a non-null target walks Properties. For each name it recognizes, it
 * builds a setter, runs it on that target and caches it; later calls replay the cached setters on
 * whatever style is passed. BackColor also carries a private background brush with gradient data.
 * LoadTheme fills that brush from the theme's Background item, IsDefaultProperty compares it,
 * ResetProperty restores it from the default style, Copy clones it, and the protected
 * BackBrushProvider can fall back to the parent style's brush.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DotNet.DesignTools.Client;
using C1.Win.Themes.Shared;

namespace C1.Win.Themes
{
    /// <summary>
    /// Defines the base C1Framework style.
    /// </summary>
    public abstract class BaseC1FrameworkStyle : BaseStyle
    {
        /// <summary>
        /// Pairs one styled property with the lambda that writes it into a framework style. The
        /// lambdas call GetProperty when invoked, not when built, so replaying a cached setter
        /// copies the property's current value rather than the value it had when the cache was
        /// made.
        /// </summary>
        private class ApplyToStyleMethod
        {
            private StyledProperty _prop;
            private Action<C1.Framework.Style, StyledProperty> _method;

            public ApplyToStyleMethod(StyledProperty prop, Action<C1.Framework.Style, StyledProperty> method)
            {
                _prop = prop;
                _method = method;
            }

            public void ApplyToStyle(C1.Framework.Style style)
            {
                _method.Invoke(style, _prop);
            }
        }

        /// <summary>
        /// Stays null until ApplyToStyle first runs with a non-null target, and is set back to null
        /// by Dispose; while non-null it holds the complete list of setters that later ApplyToStyle
        /// calls replay.
        /// </summary>
        private ICollection<ApplyToStyleMethod> _applyToStyleMethods;
        /// <summary>
        /// s_bkColorName names the one property whose value comes with a background brush;
        /// s_backgroundPath is appended to Root to address the theme item holding that brush.
        /// </summary>
        private static string s_bkColorName = "BackColor";
        private static string s_backgroundPath = "\\Background";

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseC1FrameworkStyle"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="name">The style's name.</param>
        /// <param name="props">The properties collection.</param>
        protected BaseC1FrameworkStyle(BaseThemeProvider provider, string name = null, params StyledPropertyInfo[] props)
            : base(provider, name, props)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseC1FrameworkStyle"/> class.
        /// </summary>
        /// <param name="name">The style's name.</param>
        /// <param name="props">The properties collection.</param>
        protected BaseC1FrameworkStyle(string name, params StyledPropertyInfo[] props)
            : base(name, props)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseC1FrameworkStyle"/> class.
        /// </summary>
        protected BaseC1FrameworkStyle()
        {
        }

        #endregion

        #region Methods

        #region Exclude

        /// <summary>
        /// Returns the parent's brush only when this style has no brush of its own, declares a
        /// BackColor property and has never initialized it, and its parent is also a framework
        /// style. Because it calls the parent's getter, the lookup can climb several levels. For
        /// example, a child with no brush and an unset BackColor under a parent with a gradient
        /// brush renders with the parent's gradient.
        /// </summary>
        [ExcludeFromStyledProperty]
        // Overwrite BackBrushProvider property to inherit parent's style
        protected C1.Framework.BackgroundBrushProvider BackBrushProvider
        {
            get
            {
                if (BaseBackBrushProvider == null && HasProperty(s_bkColorName) && !IsInitialized(s_bkColorName) &&
                    Parent is BaseC1FrameworkStyle style)
                {
                    return style.BackBrushProvider;
                }
                return BaseBackBrushProvider;
            }
            set
            {
                // Writes only this style's own slot; inheritance from the parent happens solely on
                // the read side.
                BaseBackBrushProvider = value;
            }
        }

        /// <summary>
        /// This style's own brush, never inherited; the compare, reset, copy and load code below
        /// works on it directly so that a parent's brush is not altered through a child.
        /// </summary>
        [ExcludeFromStyledProperty]
        private C1.Framework.BackgroundBrushProvider BaseBackBrushProvider { get; set; }

        #endregion

        /// <summary>
        /// Create new C1Framework.Style and apply the style properties.
        /// </summary>
        /// <returns>The C1Framework.Style object that contains the style properties.</returns>
        public C1.Framework.Style GetStyle()
        {
            // A new framework style is built on every call. This class's ApplyToStyle reports
            // failure only for a null target, so null comes back here only if an override returns
            // false.
            C1.Framework.Style style = new C1.Framework.Style();
            if (ApplyToStyle(style))
            {
                return style;
            }
            return null;
        }

        #region Style Appliance
        /// <summary>
        /// Runs the setter on the current target right away so that the first call fills dst, then
        /// keeps it for replay.
        /// </summary>
        private void AddApplyToStyleMethod(C1.Framework.Style dst, StyledProperty prop, Action<C1.Framework.Style, StyledProperty> action)
        {
            ApplyToStyleMethod applyToStyleMethod = new ApplyToStyleMethod(prop, action);
            applyToStyleMethod.ApplyToStyle(dst);
            _applyToStyleMethods.Add(applyToStyleMethod);
        }

        /// <summary>
        /// Apply the style properties on the dst
        /// </summary>
        /// <param name="dst">The C1Framework Style object.</param>
        /// <returns></returns>
        public virtual bool ApplyToStyle(C1.Framework.Style dst)
        {
            // A null target builds no cache, so the next non-null call still goes through the full
            // walk.
            if (dst == null)
            {
                return false;
            }

            // Replays the cached setters; it reports true even when none of the property names
            // matched and the list is empty.
            if (_applyToStyleMethods != null)
            {
                foreach (ApplyToStyleMethod method in _applyToStyleMethods)
                {
                    method.ApplyToStyle(dst);
                }
                return true;
            }

            _applyToStyleMethods = new List<ApplyToStyleMethod>();
            // Property names not listed in the switch get no setter and are never copied into the
            // framework style.
            foreach (var pair in Properties)
            {
                string name = pair.Key;
                switch (name)
                {
                    // The casts assume the stored value already has the framework type; Padding,
                    // Margins and Border are all written as C1.Framework.Thickness.
                    case "Padding":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.Padding = (C1.Framework.Thickness)GetProperty(n));
                        break;

                    case "Margins":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.Margins = (C1.Framework.Thickness)GetProperty(n));
                        break;
                    case "Border":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.Border = (C1.Framework.Thickness)GetProperty(n));
                        break;
                    // Acts only if the target already owns a C1.Framework.BackgroundBrushProvider.
                    // The effective brush, possibly inherited, is copied into it; a null brush
                    // resets the target's brush fields to their empty values. The colour then
                    // comes from the brush when there is one. For example, a brush BackColor of
                    // Red beats a property value of Blue.
                    case "BackColor":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) =>
                            {
                                if (s.BackBrushProvider is C1.Framework.BackgroundBrushProvider provider)
                                {
                                    provider.Copy(BackBrushProvider);
                                    s.BackColor = BackBrushProvider != null ? BackBrushProvider.BackColor : (Color)GetProperty(n);
                                }
                            });
                        break;
                    case "ForeColor":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.ForeColor = (Color)GetProperty(n));
                        break;
                    case "BorderColor":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.BorderColor = (Color)GetProperty(n));
                        break;
                    case "Font":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.Font = (Font)GetProperty(n));
                        break;
                    case "HorizontalAlignment":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.HorizontalAlignment = (C1.Framework.Alignment)GetProperty(n));
                        break;
                    case "VerticalAlignment":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.VerticalAlignment = (C1.Framework.Alignment)GetProperty(n));
                        break;

                    //ImageElement
                    case "BackImage":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.BackImage = (Image)GetProperty(n));
                        break;
                    case "BackImageAlignment":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.BackImageAlignment = (C1.Framework.ImageAlignment)GetProperty(n));
                        break;
                    case "BackImageScaling":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.BackImageScaling = (C1.Framework.ImageScaling)GetProperty(n));
                        break;

                    //TextElemennt
                    case "Trimming":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.Trimming = (StringTrimming)GetProperty(n));
                        break;
                    case "WordWrap":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) => s.WordWrap = (bool)GetProperty(n));
                        break;

                    //BoarderElement
                    case "Corners":
                        AddApplyToStyleMethod(dst, Properties[name],
                            (s, n) =>
                            {
                                if (n.PropertyInfo.PropertyType == typeof(int))
                                    s.Corners = (C1.Framework.Corners)(int)GetProperty(n);
                                else
                                    s.Corners = (C1.Framework.Corners)GetProperty(n);
                            });
                        break;
                }
            }
            // The cache now exists, so every later call takes the replay path above.
            return true;
        }
        #endregion

        /// <summary>
        /// Determines whether the specified property is the default property.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <returns>
        /// 	<c>true</c> if is the default property; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsDefaultProperty(string name)
        {
            // For BackColor against a framework default style, the brushes decide. If either own
            // brush is null, the property counts as default only when both are null and the base
            // value check also passes. Otherwise only BackColor and GradientMode are compared, so
            // two brushes with the same colour and mode but different gradient colours still count
            // as default.
            if (name == "BackColor")
            {
                BaseC1FrameworkStyle defaultStyle = DefaultStyle as BaseC1FrameworkStyle;
                if (defaultStyle != null)
                {
                    if (BaseBackBrushProvider == null || defaultStyle.BaseBackBrushProvider == null)
                        return BaseBackBrushProvider == defaultStyle.BaseBackBrushProvider &&
                            base.IsDefaultProperty(name);
                    else
                        return BaseBackBrushProvider.BackColor == defaultStyle.BaseBackBrushProvider.BackColor &&
                            BaseBackBrushProvider.GradientMode == defaultStyle.BaseBackBrushProvider.GradientMode;
                }
            }
            // Any other name, or a default style that is not a framework style, uses the plain
            // value comparison.
            return base.IsDefaultProperty(name);
        }

        /// <summary>
        /// Resets the  property.
        /// </summary>
        /// <param name="name">The property name.</param>
        protected override void ResetProperty(string name)
        {
            // A BackColor reset first rebuilds the brush. Because the default's own brush is
            // non-null, its BackBrushProvider getter returns that same brush, so both branches
            // take the default's own brush. Cloning fills an empty slot, while Copy updates an
            // existing brush in place. Without a default brush the slot is cleared, so this style
            // inherits from its parent again.
            if (name == s_bkColorName)
            {
                if (!IsDisposed)
                {
                    BaseC1FrameworkStyle defaultStyle = DefaultStyle as BaseC1FrameworkStyle;
                    if (defaultStyle != null && defaultStyle.BaseBackBrushProvider != null)
                    {
                        if (BaseBackBrushProvider == null)
                        {
                            BaseBackBrushProvider = defaultStyle.BackBrushProvider.Clone();
                        }
                        else
                        {
                            BaseBackBrushProvider.Copy(defaultStyle.BaseBackBrushProvider);
                        }
                    }
                    else
                    {
                        BaseBackBrushProvider = null;
                    }
                }
            }
            // The stored value itself is always reset by the base, for BackColor and every other
            // name.
            base.ResetProperty(name);
        }

        /// <summary>
        /// Copies properties from a specified style.
        /// </summary>
        /// <param name="prototype">The style that is the source of the properties.</param>
        public override void Copy(BaseStyle prototype)
        {
            // The prototype is cast before the base method checks that the types match. The brush
            // is cloned rather than shared, or set to null when the prototype has none.
            BaseBackBrushProvider = (((BaseC1FrameworkStyle)prototype).BaseBackBrushProvider != null) ? ((BaseC1FrameworkStyle)prototype).BaseBackBrushProvider.Clone() : null;
            base.Copy(prototype);
        }

        /// <summary>
        /// Mirrors the base loader, with four differences: Padding reads a framework thickness,
        /// Corners is built from an int, the enums are the framework ones, and BackColor may be
        /// loaded from a full brush.
        /// </summary>
        internal override void LoadTheme(C1ThemeProxy tp)
        {
            if (tp != null)
            {
                //Get the valid types
                Type TPadding = typeof(C1.Framework.Thickness);
                Type TFont = typeof(Font);
                Type TColor = typeof(Color);
                Type TBool = typeof(bool);
                Type TInt = typeof(int);
                Type TDouble = typeof(double);
                Type TPicture = typeof(Image);
                Type TAlign = typeof(C1.Framework.Alignment);
                Type TImageAlign = typeof(C1.Framework.ImageAlignment);
                Type TImageScale = typeof(C1.Framework.ImageScaling);
                Type TStringTrimming = typeof(StringTrimming);
                Type TCorners = typeof(C1.Framework.Corners);

                // Brackets every SetProperty call in the loop; it must stay paired with the
                // EndUpdate after the loop.
                BeginUpdate();

                foreach (var pair in Properties)
                {
                    StyledProperty prop = pair.Value;
                    // A nested style loads itself; its Root is this Root followed by its own Name,
                    // so its theme paths nest under this one.
                    BaseStyle childStyle = prop.Value as BaseStyle;
                    if (childStyle != null)
                    {
                        childStyle.LoadTheme(tp);
                    }
                    else
                    {
                        // get theme item full name.
                        string propName = pair.Key;
                        // For example, Root "Grid\\Cell" and property "ForeColor" give the theme
                        // item "Grid\\Cell\\ForeColor".
                        string subStyleName = Root + "\\" + propName;

                        //Set value
                        Type propType = prop.PropertyInfo.PropertyType;
                        if (propType == TFont)
                        {
                            // The font is replaced only while it still matches the default and the
                            // owner control's ShouldSerializeFont reports false. When there is no
                            // provider or control, that check returns false and the theme font
                            // loads.
                            if (IsDefaultProperty(prop) && !ShouldSerializeControlFont(ThemeProvider?.Control))
                            {
                                if (tp.HasValue(subStyleName))
                                {
                                    SetProperty(tp.GetFont(subStyleName), prop);
                                }
                                else if (ThemeProvider != null)
                                {
                                    // Without a direct font item, the theme's partial font
                                    // settings are merged over the empty theme's font.
                                    Font emptyFont = (Font)EmptyStyle.GetProperty(propName);
                                    SetProperty(tp.GetMergedFont(subStyleName, emptyFont), prop);
                                }
                            }
                        }
                        else if (IsDefaultProperty(prop))
                        {
                            if (propType == TColor)
                            {
                                // A Background item takes precedence over a plain colour item. For
                                // example, Root "Grid" looks for "Grid\\Background". The brush is
                                // created on demand, filled from that item, and its BackColor is
                                // mirrored into the property so readers of BackColor see the same
                                // colour.
                                if (propName == s_bkColorName && tp.HasValue(Root + s_backgroundPath))
                                {
                                    if (BaseBackBrushProvider == null)
                                    {
                                        BaseBackBrushProvider = new C1.Framework.BackgroundBrushProvider();
                                    }
                                    tp.ApplyBrush(BaseBackBrushProvider, Root + s_backgroundPath);
                                    SetProperty(BaseBackBrushProvider.BackColor, prop);
                                }
                                else if (tp.HasValue(subStyleName))
                                {
                                    SetProperty(tp.GetColor(subStyleName), prop);
                                }
                            }
                            else
                            {
                                if (tp.HasValue(subStyleName))
                                {
                                    // Unlike the base loader, padding-typed properties here expect
                                    // C1.Framework.Thickness.
                                    if (propType == TPadding)
                                    {
                                        SetProperty(tp.GetFrameworkThickness(subStyleName), prop);
                                    }
                                    else if (propType == TInt)
                                    {
                                        SetProperty(tp.GetInt(subStyleName), prop);
                                    }
                                    else if (propType == TDouble)
                                    {
                                        SetProperty(tp.GetDouble(subStyleName), prop);
                                    }
                                    else if (TPicture.IsAssignableFrom(propType))
                                    {
                                        SetProperty(tp.GetImage(subStyleName), prop);
                                    }
                                    else if (propType == TBool)
                                    {
                                        SetProperty(tp.GetBool(subStyleName), prop);
                                    }
                                    else if (propType == TCorners)
                                    {
                                        // Corners are stored in the theme as an int and wrapped in
                                        // a new C1.Framework.Corners.
                                        SetProperty(new C1.Framework.Corners(tp.GetInt(subStyleName)), prop);
                                    }
                                    else if (propType.IsEnum)
                                    {
                                        // Each known enum is read with its own typed default
                                        // passed to GetEnum.
                                        if (propType == TAlign)
                                        {
                                            SetProperty(tp.GetEnum(subStyleName, default(C1.Framework.Alignment)), prop);
                                        }
                                        else if (propType == TImageAlign)
                                        {
                                            SetProperty(tp.GetEnum(subStyleName, default(C1.Framework.ImageAlignment)), prop);
                                        }
                                        else if (propType == TImageScale)
                                        {
                                            SetProperty(tp.GetEnum(subStyleName, default(C1.Framework.ImageScaling)), prop);
                                        }
                                        else if (propType == TStringTrimming)
                                        {
                                            SetProperty(tp.GetEnum(subStyleName, StringTrimming.None), prop);
                                        }
                                        else
                                        {
                                            // Any other enum is parsed by name from the theme
                                            // string; a value that does not parse is skipped and
                                            // the property keeps its current value.
                                            try
                                            {
                                                object propValue = Enum.Parse(prop.PropertyInfo.PropertyType, tp.GetEnum(subStyleName));
                                                SetProperty(propValue, prop);
                                            }
                                            catch
                                            {
                                                // ignored
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                EndUpdate();
            }
        }

        /// <summary>
        /// Releases the unmanaged resources and performs other cleanup operations before the
        /// <see cref="BaseC1FrameworkStyle"/> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing"><c>True</c> if dispose is calling.</param>
        protected override void Dispose(bool disposing)
        {
            // Drops the cached setters, whose lambdas hold references to this style.
            if (disposing && _applyToStyleMethods != null)
            {
                _applyToStyleMethods.Clear();
                _applyToStyleMethods = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cached once it is found; while the lookup returns null, each call searches again.
        /// </summary>
        private static MethodInfo _shouldSerializeFont = null;
        /// <summary>
        /// Calls the Control's own ShouldSerializeFont through reflection, so this is true when the
        /// control's font was set on the control itself. It returns false for a null control or
        /// when the method is not found.
        /// </summary>
        private static bool ShouldSerializeControlFont(Control control)
        {
            if (control == null)
            {
                return false;
            }
            if (_shouldSerializeFont == null)
            {
                _shouldSerializeFont = typeof(Control).GetMethod("ShouldSerializeFont", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return (_shouldSerializeFont != null) ? (bool)_shouldSerializeFont.Invoke(control, null) : false;
        }
        #endregion //Methods
    }
}
