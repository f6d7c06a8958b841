/*
 * Turns a themed style into C1.Framework.Style objects and loads its values from a theme's
 * SettingsStore node. ApplyToStyle builds an ApplyAction for each recognised property on its first
 * call, applying it at once, and later calls replay that cached list on each new Style. The
 * background is kept apart from the plain BackColor value in a BackgroundBrushProvider, which may
 * come from the parent style. LoadTheme fills that provider from a "\Background" node, and
 * ResetProperty, Copy and IsDefaultProperty keep it in step with DefaultStyle. Dispose drops the
 * cached actions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Themes.Shared;

namespace C1.Win.Themes
{
    /// <summary>
    /// Base class for <see cref="BaseStyle"/> with Control-specific geometry and drawing properties of <see cref="C1.Framework.Style"/>.
    /// </summary>
    public abstract class BaseC1FrameworkStyle : BaseStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseC1FrameworkStyle"/> class.
        /// </summary>
        /// <param name="provider">An instance of the class inheriting <see cref="BaseThemeProvider"/> that the custom theme uses.</param>
        /// <param name="name">Style name. If not specified, a class name is used.</param>
        /// <param name="props">List of the class properties and default values. Optional.</param>
        protected BaseC1FrameworkStyle(BaseThemeProvider provider, string name = null, params StyledPropertyInfo[] props) : base(provider, name, props)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseC1FrameworkStyle"/> class.
        /// </summary>
        /// <param name="name">Style name. If not specified, a class name is used.</param>
        /// <param name="props">List of the class properties and default values. Optional.</param>
        protected BaseC1FrameworkStyle(string name, params StyledPropertyInfo[] props) : base(name, props)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseC1FrameworkStyle"/> class.
        /// </summary>
        protected BaseC1FrameworkStyle()
        {
        }

        /// <summary>
        /// Gets or sets the background brush provider. If it is not set, the one of the parent style is used.
        /// </summary>
        [ExcludeFromStyledProperty]
        protected BackgroundBrushProvider BackBrushProvider
        {
            get
            {
                // Falls back to the parent only when this style has no provider of its own,
                // declares BackColor, and IsInitialized reports BackColor as unset. The lookup
                // repeats up the Parent chain and gives null once a parent is not a
                // BaseC1FrameworkStyle.
                if (OwnBackBrushProvider == null && HasProperty(BackColorName) && !IsInitialized(BackColorName))
                {
                    var ds = Parent as BaseC1FrameworkStyle;
                    return ds?.BackBrushProvider;
                }
                // Here the own provider is returned even when it is null, so a style with an
                // initialized BackColor never inherits a brush.
                return OwnBackBrushProvider;
            }

            set
            {
                // Only the own provider is set; assigning null turns the parent fallback back on.
                OwnBackBrushProvider = value;
            }
        }

        /// <summary>
        /// Holds the brush that belongs to this style alone; IsDefaultProperty, ResetProperty and
        /// Copy compare, reset and clone this field rather than the inherited value.
        /// </summary>
        [ExcludeFromStyledProperty]
        private BackgroundBrushProvider OwnBackBrushProvider { get; set;}

        /// <summary>
        /// Gets <see cref="C1.Framework.Style"/> object.
        /// </summary>
        /// <remarks>Use this method to get an instance of <see cref="C1.Framework.Style"/> from the theme.</remarks>
        /// <returns>A <see cref="C1.Framework.Style"/> instance.</returns>
        public Framework.Style GetStyle()
        {
            // A new Style is built on every call, so callers never share the returned instance.
            Framework.Style ret = new Framework.Style();

            // The base ApplyToStyle returns false only for a null argument, so with it this method
            // always returns the new style.
            if (ApplyToStyle(ret))
                return ret;

            return null;
        }

        private void AddApplyAction(Framework.Style style, StyledPropertyCollection.b property, Action<Framework.Style, StyledPropertyCollection.b> action)
        {
            // The action runs on the style being built right away and is also kept, so the first
            // ApplyToStyle both fills its argument and builds the cache.
            ApplyAction applyAction = new ApplyAction(property, action);
            applyAction.Apply(style);
            applyActions.Add(applyAction);
        }

        /// <summary>
        /// Stays null until the first ApplyToStyle with a non-null style; Dispose sets it back to
        /// null.
        /// </summary>
        private ICollection<ApplyAction> applyActions;
        /// <summary>
        /// Applies the settings from the style to <see cref="C1.Framework.Style"/> instance.
        /// </summary>
        /// <param name="dst">An instance of <see cref="C1.Framework.Style"/> class to apply the settings to.</param>
        /// <returns></returns>
        public virtual bool ApplyToStyle(Framework.Style dst)
        {
            if (dst == null)
                return false;

            // Once the cache exists, p_a is not scanned again; the lambdas call m_c(v) each time
            // they run, so they do not hold a value fixed at first use.
            if (applyActions != null)
            {
                foreach (ApplyAction style in applyActions)
                    style.Apply(dst);
                return true;
            }

            applyActions = new List<ApplyAction>();

            // Keys not named in the switch get no action and are never applied to a Style.
            foreach (var pair in p_a)
            {
                var key = pair.Key;

                switch(key)
                {
                    case "Padding":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.Padding = (Framework.Thickness)m_c(v);
                        });
                        break;
                    case "Margins":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.Margins = (Framework.Thickness)m_c(v);
                        });
                        break;
                    case "Border":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.Border = (Framework.Thickness)m_c(v);
                        });
                        break;
                    case "BackColor":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            // Only a Style whose BackBrushProvider is a BackgroundBrushProvider is
                            // touched; otherwise neither the brush nor BackColor is set.
                            if (s.BackBrushProvider is BackgroundBrushProvider brush)
                            {
                                // When this style and its parents have no provider, Copy receives
                                // null and resets the brush to empty values, Point.Empty center,
                                // GradientMode.None and Color.Empty.
                                brush.Copy(BackBrushProvider);
                                // The provider's BackColor takes precedence; the property value is
                                // used only when no provider is found.
                                s.BackColor = BackBrushProvider?.BackColor ?? (Color)m_c(v);
                            }
                        });
                        break;
                    case "ForeColor":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.ForeColor = (Color)m_c(v);
                        });
                        break;
                    case "BorderColor":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.BorderColor = (Color)m_c(v);
                        });
                        break;
                    case "Font":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.Font = (Font)m_c(v);
                        });
                        break;
                    case "HorizontalAlignment":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.HorizontalAlignment = (Framework.Alignment)m_c(v);
                        });
                        break;
                    case "VerticalAlignment":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.VerticalAlignment = (Framework.Alignment)m_c(v);
                        });
                        break;
                    case "BackImage":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.BackImage = (System.Drawing.Image)m_c(v);
                        });
                        break;
                    case "BackImageAlignment":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.BackImageAlignment = (Framework.ImageAlignment)m_c(v);
                        });
                        break;
                    case "BackImageScaling":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.BackImageScaling = (Framework.ImageScaling)m_c(v);
                        });
                        break;
                    case "Trimming":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.Trimming = (System.Drawing.StringTrimming)m_c(v);
                        });
                        break;
                    case "WordWrap":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            s.WordWrap = (bool)m_c(v);
                        });
                        break;
                    case "Corners":
                        AddApplyAction(dst, p_a[key], (Framework.Style s, StyledPropertyCollection.b v) =>
                        {
                            // A Corners property declared as int is unboxed as int and converted
                            // to Corners; any other declaration is cast straight to Corners.
                            if (v.p_a.PropertyType == typeof(int))
                                s.Corners = (Framework.Corners)(int)m_c(v);
                            else
                                s.Corners = (Framework.Corners)m_c(v);
                        });
                        break;
                }
            }

            return true;
        }

        protected override bool IsDefaultProperty(string name)
        {
            // BackColor is judged by the brush rather than by the property value alone, because
            // LoadTheme can fill it from a Background node.
            if (name == "BackColor")
            {
                var ds = DefaultStyle as BaseC1FrameworkStyle;
                if (ds != null)
                {
                    // If either side has no own provider, the property is default only when both
                    // have none and the base check also agrees.
                    if (OwnBackBrushProvider == null || ds.OwnBackBrushProvider == null)
                        return OwnBackBrushProvider == ds.OwnBackBrushProvider && base.IsDefaultProperty(name);
                    // Only BackColor and GradientMode are compared; two providers that differ only
                    // in GradientColor, Blend, Center or InterpolationColors still count as
                    // default.
                    return OwnBackBrushProvider.BackColor == ds.OwnBackBrushProvider.BackColor
                        && OwnBackBrushProvider.GradientMode == ds.OwnBackBrushProvider.GradientMode;

                }
            }
            return base.IsDefaultProperty(name);
        }

        private static string BackColorName = "BackColor";
        protected override void ResetProperty(string name)
        {
            // The brush is reset first, and base.ResetProperty then resets the BackColor value in
            // every case.
            if (name == BackColorName)
            {
                if (!IsDisposed)
                {
                    BaseC1FrameworkStyle ps = DefaultStyle as BaseC1FrameworkStyle;
                    if (ps != null && ps.OwnBackBrushProvider != null)
                    {
                        // ps.BackBrushProvider returns ps's own provider here, since it was
                        // checked to be non-null; an existing provider is refilled through the
                        // Copy extension rather than replaced.
                        if (OwnBackBrushProvider == null)
                            OwnBackBrushProvider = ps.BackBrushProvider.Clone();
                        else
                        {
                            OwnBackBrushProvider.Copy(ps.OwnBackBrushProvider);
                        }                        
                    }
                    else
                    {
                        // With no default provider to follow, the own one is dropped, so
                        // BackBrushProvider falls back to the parent again.
                        OwnBackBrushProvider = null;
                    }
                }
            }

            base.ResetProperty(name);
        }

        /// <summary>
        /// Copies the settings from the another <see cref="BaseC1FrameworkStyle"/> instance.
        /// </summary>
        /// <param name="prototype"><see cref="BaseC1FrameworkStyle"/> instance to copy the settings from.</param>
        public override void Copy(BaseStyle prototype)
        {
            // Only the prototype's own provider is taken, so one it would inherit is not carried
            // over. A prototype of another type fails this cast before base.Copy can check the
            // type.
            OwnBackBrushProvider = ((BaseC1FrameworkStyle)prototype).OwnBackBrushProvider?.Clone();
            base.Copy(prototype);
        }

        /// <summary>
        /// Already begins with a backslash, so Root + BackgroundNode gives a path such as
        /// "Grid\Background" when Root is "Grid".
        /// </summary>
        private static string BackgroundNode = "\\Background";
        /// <summary>
        /// Looked up once by reflection and kept for all instances; it stays null if the lookup
        /// finds nothing, so the lookup is repeated on later calls.
        /// </summary>
        private static MethodInfo shouldSerializeFontMethod;

        // IMPORTANT: don't modify!!!
        internal override void LoadTheme(SettingsStore node)
        {
            if (node == null) return;

            Type thicknessType = typeof(Framework.Thickness);
            Type fontType = typeof(Font);
            Type colorType = typeof(Color);
            Type boolType = typeof(bool);
            Type intType = typeof(int);
            Type doubleType = typeof(double);
            Type imageType = typeof(System.Drawing.Image);
            Type alignmentType = typeof(Framework.Alignment);
            Type imageAlignmentType = typeof(Framework.ImageAlignment);
            Type imageScalingType = typeof(Framework.ImageScaling);
            Type trimmingType = typeof(StringTrimming);
            Type cornersType = typeof(Framework.Corners);
            BeginUpdate();

            // Nested styles load from the same node, using their own Root path built from their
            // owner's.
            foreach (var kv in p_a)
            {
                var v = kv.Value;
                var style = v.bde as BaseStyle;
                if (style != null)
                {
                    style.LoadTheme(node);
                }
                else
                {
                    var key = kv.Key;
                    // For example, a Root of "Grid" and the key "ForeColor" give the path
                    // "Grid\ForeColor".
                    string root = Root + "\\" + key;
                    Type t = v.p_a.PropertyType;

                    if (t == fontType)
                    {
                        // Unlike BaseStyle.LoadTheme, the theme font is skipped when the control
                        // reports through ShouldSerializeFont that its Font should be serialized,
                        // so that font takes precedence over the theme.
                        if (IsDefaultValue(v) && !IsFontSerializable(ThemeProvider?.Control))
                        {
                            if (node.HasValue(root))
                            {
                                m_d(node.GetFont(root), v);
                            }
                            else
                            {
                                if (ThemeProvider != null)
                                {
                                    // With no value in the theme, ReadFont is given the EmptyStyle
                                    // font for the same key as its second argument.
                                    Font ds = (Font)EmptyStyle.GetProperty(key);
                                    m_d(node.ReadFont(root, ds), v);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Only properties IsDefaultValue accepts are loaded, so values that differ
                        // from the default style survive a theme change; with no DefaultStyle it
                        // returns false and nothing here is loaded.
                        if (IsDefaultValue(v))
                        {
                            if (t == colorType)
                            {
                                // The Background node wins over a plain BackColor value at the
                                // same level.
                                if (key == BackColorName && node.HasValue(Root + BackgroundNode))
                                {
                                    // An existing provider is reused, so ApplyBackground writes
                                    // into it in place.
                                    if (OwnBackBrushProvider == null) OwnBackBrushProvider = new BackgroundBrushProvider();
                                    node.ApplyBackground(OwnBackBrushProvider, Root + BackgroundNode);
                                    // The brush's BackColor is also passed to m_d with v, keeping
                                    // the BackColor value and the brush in step.
                                    m_d(OwnBackBrushProvider.BackColor, v);
                                }
                                else if (node.HasValue(root))
                                    m_d(node.GetColor(root), v);
                            }
                            else
                            {
                                if (node.HasValue(root))
                                {
                                    // Thickness goes through ReadThickness here, where BaseStyle
                                    // reads a Padding through GetThickness.
                                    if (t == thicknessType)
                                        m_d(node.ReadThickness(root), v);
                                    else if (t == intType)
                                        m_d(node.GetInt(root), v);
                                    else if (t == doubleType)
                                        m_d(node.GetDouble(root), v);
                                    else if (imageType.IsAssignableFrom(t))
                                        m_d(node.GetImage(root), v);
                                    else if (t == boolType)
                                        m_d(node.GetBool(root), v);
                                    else if (t == cornersType)
                                        m_d(node.ReadCorners(root), v);
                                    else if (t.IsEnum)
                                    {
                                        // Known enums go through GetEnum with an explicit fallback
                                        // value; any other enum is parsed by name.
                                        if (t == alignmentType)
                                            m_d(node.GetEnum(root, Framework.Alignment.NotSet), v);
                                        else if (t == imageAlignmentType)
                                            m_d(node.GetEnum(root, Framework.ImageAlignment.LeftTop), v);
                                        else if (t == imageScalingType)
                                            m_d(node.GetEnum(root, Framework.ImageScaling.Clip), v);
                                        else if (t == trimmingType)
                                            m_d(node.GetEnum(root, StringTrimming.None), v);
                                        else
                                        {
                                            // An enum text that Enum.Parse rejects is ignored,
                                            // leaving the property as it was.
                                            try
                                            {
                                                object parsed = Enum.Parse(v.p_a.PropertyType, node.GetEnumText(root));
                                                m_d(parsed, v);
                                            }
                                            catch { }
                                        }
                                    }
                                }
                                else if (t == cornersType)
                                {
                                    // Corners can also be given as sub-nodes under the path
                                    // without a value of its own, so they are read whenever that
                                    // tree is not empty.
                                    if (!node.IsTreeEmpty(root))
                                        m_d(node.ReadCorners(root), v);
                                }
                            }
                        }
                    }
                }
            }

            EndUpdate();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="BaseC1FrameworkStyle"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (applyActions != null)
                {
                    // After this, a further ApplyToStyle call would scan p_a again and rebuild the
                    // cache.
                    applyActions.Clear();
                    applyActions = null;
                }
            }

            base.Dispose(disposing);
        }

        private static bool IsFontSerializable(Control control)
        {
            // With no control, the theme font is always applied.
            if (control == null)
                return false;

            if (shouldSerializeFontMethod == null)
                shouldSerializeFontMethod = typeof(Control).GetMethod("ShouldSerializeFont", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            // False also when the method is not found, so the theme font is applied in that case.
            return shouldSerializeFontMethod != null && (bool)shouldSerializeFontMethod.Invoke(control, null);
        }

        /// <summary>
        /// Pairs one property entry with the lambda that writes it into a Style; one instance
        /// exists per recognised key.
        /// </summary>
        private class ApplyAction
        {
            private StyledPropertyCollection.b property;
            private Action<Framework.Style, StyledPropertyCollection.b> action;
            public ApplyAction(StyledPropertyCollection.b property, Action<Framework.Style, StyledPropertyCollection.b> action)
            {
                this.property = property;
                this.action = action;
            }

            public void Apply(Framework.Style style)
            {
                // The stored entry is passed each time, so the lambda receives the same property
                // on every replay.
                this.action(style, this.property);
            }
        }
    }
}
