using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Themes.Shared;
using Alignment = C1.Framework.Alignment;
using ImageAlignment = C1.Framework.ImageAlignment;
using PadType = System.Windows.Forms.Padding;
using Image = System.Drawing.Image;
using ImageScaling = C1.Framework.ImageScaling;

namespace C1.Win.Themes
{
    /// <summary>
    /// Provides the base class for control-specific style representation.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class BaseStyle : StyledPropertyCollection
    {
        #region Fields

        private BaseThemeProvider themeProvider;
        private string root;
        private BaseStyle emptyStyle;
        private BaseStyle defaultStyle;
        private BaseThemeProvider cachedThemeProvider;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseStyle"/> class.
        /// </summary>
        /// <param name="provider">An instance of the class inheriting <see cref="BaseThemeProvider"/> that the custom theme uses.</param>
        /// <param name="name">Style name. If not specified, a class name is used.</param>
        /// <param name="props">List of the class properties and default values. Optional.</param>
        protected BaseStyle(BaseThemeProvider provider, string name = null, params StyledPropertyInfo[] props) : this(name, props)
        {
            ThemeProvider = provider;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseStyle"/> class with specific name.
        /// </summary>
        /// <param name="name">Style name. If not specified, a class name is used.</param>
        /// <param name="props">List of the class properties and default values. Optional.</param>
        protected BaseStyle(string name, params StyledPropertyInfo[] props) : base(props)
        {
            // Name drives both the theme path in Root and the lookups in DefaultStyle and
            // EmptyStyle, so it must match the parent's property name.
            Name = name == null ? GetType().Name : name;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="BaseStyle"/> class.
        /// </summary>
        protected BaseStyle()
        {
            Name = GetType().Name;
        }

        /// <summary>
        /// Theme node path.
        /// </summary>
        [ExcludeFromStyledProperty]
        protected string Root
        {
            get 
            {
                // An explicit Root wins; otherwise the path is built on each read as parent root
                // plus "\\" plus Name, e.g. "Grid\\Header".
                if (root == null)
                {
                    BaseStyle parent = Owner as BaseStyle;
                    if (parent != null)
                        return parent.Root + "\\" + Name;
                }
                return root;
            }
            set
            {
                root = value;
            }
        }

        /// <summary>
        /// Gets a <see cref="BaseThemeProvider"/> instance used for creating this style.
        /// </summary>
        [ExcludeFromStyledProperty]
        protected BaseThemeProvider ThemeProvider
        {
            get 
            {
                // The cached result persists until OnOwnerChanged clears it, so setting
                // ThemeProvider later does not change what is returned.
                if (cachedThemeProvider != null)
                    return cachedThemeProvider;

                if (themeProvider == null)
                {
                    BaseStyle parent = Owner as BaseStyle;
                    // The owner's provider is preferred over the local one only while the local
                    // one is null.
                    if (parent != null)
                        return cachedThemeProvider = parent.ThemeProvider;
                }
                return cachedThemeProvider = themeProvider;
            }    
            set
            {
                themeProvider = value;
            }
        }

        /// <summary>
        /// Resets properties to the default values.
        /// </summary>
        public void Reset()
        {
            // Throws if DefaultStyle is null or of another type, since Copy requires a matching
            // type.
            Copy(DefaultStyle);
        }

        /// <summary>
        /// Resets property to the default value.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="defaultValue">Default value.</param>
        protected void ResetProperty(string name, object defaultValue)
        {
            // Without a default style, the given fallback value is stored instead.
            if (DefaultStyle == null)
                SetProperty(defaultValue, name);
            else
                ResetProperty(name);
        }

        /// <summary>
        /// Gets a new <see cref="BaseStyle"/> instance representing the default theme values.
        /// </summary>
        [ExcludeFromStyledProperty]
        protected virtual BaseStyle DefaultStyle
        {
            get 
            {
                if (defaultStyle != null) return defaultStyle;

                BaseStyle parent = Owner as BaseStyle;
                if (parent != null)
                {
                    // Nested styles take the matching sub-style from the parent's default, by
                    // Name.
                    BaseStyle pds = parent.DefaultStyle;
                    if (pds != null)
                        return defaultStyle = pds.GetProperty(Name) as BaseStyle;
                }

                // A null result is not cached, so the lookup repeats until a provider is
                // available.
                return defaultStyle = ThemeProvider?.DefaultTheme;
            }
        }

        [ExcludeFromStyledProperty]
        internal BaseStyle EmptyStyle
        {
            get
            {
                if (emptyStyle != null) return emptyStyle;

                BaseStyle parent = Owner as BaseStyle;
                if (parent != null)
                {
                    BaseStyle pps = parent.EmptyStyle;
                    if (pps != null)
                        return emptyStyle = pps.GetProperty(Name) as BaseStyle;
                }

                return emptyStyle = ThemeProvider?.EmptyTheme;
            }
        }

        /// <summary>
        /// Applies the theme to the style.
        /// </summary>
        /// <param name="newTheme">An instance of <see cref="IThemeHolder"/> containing the theme values.</param>
        protected internal virtual void ApplyTheme(object newTheme)
        {
            // A null theme is ignored here; the provider handles null by copying the empty theme
            // instead.
            if (newTheme != null && !IsDisposed)
                LoadTheme(new SettingsStore(newTheme));
        }

        /// <summary>
        /// Loads theme data from the raw theme node.
        /// </summary>
        /// <param name="node">Theme node for this style.</param>
        internal virtual void LoadTheme(SettingsStore node)
        {
            if (node == null) return;

            Type paddingType = typeof(PadType);
            Type fontType = typeof(Font);
            Type colorType = typeof(Color);
            Type boolType = typeof(bool);
            Type intType = typeof(int);
            Type doubleType = typeof(double);
            Type imageType = typeof(Image);
            Type alignmentType = typeof(Alignment);
            Type imageAlignmentType = typeof(ImageAlignment);
            Type imageScalingType = typeof(ImageScaling);
            Type trimmingType = typeof(StringTrimming);
            BeginUpdate();

            // Each value is only overwritten while it is still default, so explicit settings
            // survive a theme change.
            foreach (var kv in base.p_a)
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
                    string root = Root + "\\" + key;
                    Type t = v.p_a.PropertyType;

                    if (t == fontType)
                    {
                        // Font property is special as it needs to merge param
                        if (IsDefaultValue(v))
                        {
                            if (node.HasValue(root))
                            {
                                m_d(node.GetFont(root), v);
                            }
                            else if (ThemeProvider != null)
                            {
                                Font ds = (Font)EmptyStyle.GetProperty(key);
                                m_d(node.ReadFont(root, ds), v);
                            }
                        }
                    }
                    else if (IsDefaultValue(v) && node.HasValue(root))
                    {
                        if (t == paddingType)
                            m_d(node.GetThickness(root), v);
                        else if (t == colorType)
                            m_d(node.GetColor(root), v);
                        else if (t == intType)
                            m_d(node.GetInt(root), v);
                        else if (t == doubleType)
                            m_d(node.GetDouble(root), v);
                        else if (imageType.IsAssignableFrom(t))
                            m_d(node.GetImage(root), v);
                        else if (t == boolType)
                            m_d(node.GetBool(root), v);
                        else if (t.IsEnum)
                        {
                            if (t == alignmentType)
                                m_d(node.GetEnum(root, Alignment.NotSet), v);
                            else if (t == imageAlignmentType)
                                m_d(node.GetEnum(root, ImageAlignment.LeftTop), v);
                            else if (t == imageScalingType)
                                m_d(node.GetEnum(root, ImageScaling.Clip), v);
                            else if (t == trimmingType)
                                m_d(node.GetEnum(root, StringTrimming.None), v);
                            else
                            {
                                try
                                {
                                    object parsed = Enum.Parse(v.p_a.PropertyType, node.GetEnumText(root));
                                    m_d(parsed, v);
                                }
                                catch { }
                            }
                        }
                    }
                }
            }

            EndUpdate();
        }

        /// <summary>
        /// Copies style values from <paramref name="prototype"/>.
        /// </summary>
        /// <param name="prototype"></param>
        public virtual void Copy(BaseStyle prototype)
        {
            // Styles must be of exactly the same type, since their property collections are read
            // by the same keys.
            if (GetType() != prototype.GetType())
                throw new ArgumentOutOfRangeException(nameof(prototype));

            Type imageType = typeof(Image);
            Type fontType = typeof(Font);

            BeginUpdate();

            foreach (var kv in base.p_a)
            {
                var v = kv.Value;
                var key = kv.Key;
                Type t = v.p_a.PropertyType;

                BaseStyle style = v.bde as BaseStyle;
                if (style != null)
                {
                    style.Copy((BaseStyle)prototype.GetProperty(key));
                }
                else if (!t.IsClass || imageType.IsAssignableFrom(t) || t == fontType)
                {
                    // Values unset in the prototype are reset here rather than copied, so nothing
                    // stale is left behind.
                    if (prototype.p_a[key].aso)
                        m_d(prototype.GetProperty(key), v);
                    else
                        v.rbz();
                }
            }

            EndUpdate();
        }

        /// <summary>
        /// Creates a new copy of the <see cref="BaseStyle"/>.
        /// </summary>
        /// <returns>A new copy of the <see cref="BaseStyle"/>.</returns>
        public virtual BaseStyle Clone()
        {
            // Shallow copy: the property collection and nested styles stay shared with the
            // original.
            return (BaseStyle)MemberwiseClone();
        }

        /// <summary>
        /// Determines whether properties are equal to default ones.
        /// </summary>
        [Browsable(false)]
        [ExcludeFromStyledProperty]
        public virtual bool IsDefault
        {
            get
            {
                foreach (var kv in base.p_a)
                {
                    if (!IsDefaultValue(kv.Value))
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Determines whether a property is equal to default one.
        /// </summary>
        /// <param name="name"></param>
        protected virtual bool IsDefaultProperty(string name)
        {
            return IsDefaultValue(base.p_a[name]);
        }

        internal bool IsDefaultValue(StyledPropertyCollection.b v)
        {
            BaseStyle ds = DefaultStyle;
            // Without a default style nothing counts as default, so LoadTheme will then skip every
            // property.
            if (ds == null) return false;

            object value = m_c(v);
            BaseStyle style = value as BaseStyle;
            if (style != null)
                return style.IsDefault;

            StyledPropertyCollection.b vds = ds.p_a[v.p_a.Name];
            // A value set here is default only if equal to the default's value; an unset value is
            // default only if the default is unset too.
            if (v.aso)
                return object.Equals(value, ds.m_c(vds));

            return !vds.aso;
        }

        /// <summary>
        /// Returns style name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Resets property value to default one.
        /// </summary>
        /// <param name="name"></param>
        protected override void ResetProperty(string name)
        {
            if (IsDisposed)
                return;

            BaseStyle ds = DefaultStyle;
            if (ds != null)
            {
                // Clears the value first, so it stays uninitialized when the default style does
                // not set it either.
                base.p_a[name].rbz();
                StyledPropertyCollection.b vds = ds.p_a[name];
                if (vds.aso)
                    SetProperty(ds.m_c(vds), name);
                // Raised even when the default has no value, so listeners see the reset.
                OnPropertyChanged(this, new PropertyChangedEventArgs(name));
            }
            else
            {
                base.ResetProperty(name);
            }
        }

        #region ** Scheme-related API

        /// <inheritdoc cref="StyledPropertyCollection.OnGetUninitializedProperty"/>
        protected override object OnGetUninitializedProperty(string name)
        {
            // An unset Font falls back to the control's current font, or null without provider or
            // control.
            if (name == nameof(Font))
                return ThemeProvider?.Control?.Font;
            return base.OnGetUninitializedProperty(name);
        }

        /// <inheritdoc cref="StyledPropertyCollection.OnOwnerChanged"/>
        protected override void OnOwnerChanged()
        {
            base.OnOwnerChanged();
            // Cached lookups depend on the owner chain; they are cleared here and in nested styles
            // so they resolve again later.
            if (defaultStyle != null || emptyStyle != null || cachedThemeProvider != null)
            {
                emptyStyle = null;
                defaultStyle = null;
                cachedThemeProvider = null;
                foreach (var kv in base.p_a)
                {
                    var style = kv.Value.bde as BaseStyle;
                    style?.OnOwnerChanged();
                }
            }
        }

        #endregion
    }
}
