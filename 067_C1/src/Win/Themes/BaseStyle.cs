using System;
using System.ComponentModel;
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
    /// Defines the base style that is able to load style information from the theme engine.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class BaseStyle : StyledPropertyCollection
    {
        private BaseThemeProvider _themeProvider;
        private string _root;
        private BaseStyle _emptyStyle;
        private BaseStyle _defaultStyle;
        private BaseThemeProvider _storedThemeProvider;

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseStyle"/> class.
        /// </summary>
        /// <param name="provider">The theme provider.</param>
        /// <param name="name">The style name.</param>
        /// <param name="props">The properties collection.</param>
        protected BaseStyle(BaseThemeProvider provider, string name = null, params StyledPropertyInfo[] props)
            : this(name, props)
        {
            ThemeProvider = provider;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseStyle"/> class.
        /// </summary>
        /// <param name="name">The style name.</param>
        /// <param name="props">The properties collection.</param>
        protected BaseStyle(string name, params StyledPropertyInfo[] props)
            : base (props)
        {
            // The name doubles as the theme path segment (see Root) and as the property key looked
            // up in the owner's default and empty styles.
            Name = name == null ? GetType().Name : name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseStyle"/> class.
        /// </summary>
        protected BaseStyle()
        {
            Name = GetType().Name;
        }

        #endregion

        #region Root/ThemeProvider

        /// <summary>
        /// Gets or sets the root item of the theme.
        /// </summary>
        [ExcludeFromStyledProperty]
        protected string Root
        {
            get
            {
                // A null root is built from the owner's root, e.g. owner root "Theme\Grid" and
                // Name "Header" give "Theme\Grid\Header". The result is not cached, so moving the
                // style to a new owner changes the path.
                if (_root == null)
                {
                    BaseStyle parent = Owner as BaseStyle;
                    if (parent != null)
                    {
                        return parent.Root + "\\" + Name;
                    }
                }
                return _root;
            }
            set
            {
                _root = value;
            }
        }

        /// <summary>
        /// Gets or sets the theme provider that is used to load theme.
        /// </summary>
        [ExcludeFromStyledProperty]
        protected BaseThemeProvider ThemeProvider
        {
            get
            {
                // The resolved provider is cached. OnOwnerChanged clears the cache, since the
                // inherited value depends on the owner.
                if (_storedThemeProvider != null)
                {
                    return _storedThemeProvider;
                }
                else if (_themeProvider == null)
                {
                    BaseStyle parentStyle = Owner as BaseStyle;
                    if (parentStyle != null)
                    {
                        return _storedThemeProvider = parentStyle.ThemeProvider;
                    }
                }
                // The setter changes only _themeProvider. If a provider was already cached,
                // setting a new one has no effect until the owner changes.
                return _storedThemeProvider = _themeProvider;
            }
            set
            {
                _themeProvider = value;
            }
        }
        #endregion

        #region FUNCTIONAL
        /// <summary>
        /// Applies the default theme to the empty Theme.
        /// </summary>
        public void Reset()
        {
            // Copy throws when DefaultStyle is null or of another type.
            Copy(DefaultStyle);
        }

        /// <summary>
        /// Resets the property with the default value.
        /// </summary>
        /// <param name="name">the property name.</param>
        /// <param name="defaultValue">the default value.</param>
        protected void ResetProperty(string name, object defaultValue)
        {
            // Without a default style, the given value is used; otherwise the default style's
            // value wins.
            if (DefaultStyle == null)
            {
                SetProperty(defaultValue, name);
            }
            else
            {
                ResetProperty(name);
            }
        }

        #endregion

        #region Style Inherit

        /// <summary>
        /// Gets the default style.
        /// </summary>
        [ExcludeFromStyledProperty]
        protected virtual BaseStyle DefaultStyle
        {
            get
            {
                if (_defaultStyle != null)
                {
                    return _defaultStyle;
                }
                BaseStyle parentStyle = Owner as BaseStyle;
                if (parentStyle != null)
                {
                    BaseStyle ownerDefaultStyle = parentStyle.DefaultStyle;
                    if (ownerDefaultStyle != null)
                    {
                        // A nested style's default is the property with the same Name in its
                        // owner's default style. The result is cached until the owner changes.
                        return _defaultStyle = ownerDefaultStyle.GetProperty(Name) as BaseStyle;
                    }
                }
                return _defaultStyle = ThemeProvider?.DefaultTheme;
            }
        }

        /// <summary>
        /// Gets the empty style.
        /// </summary>
        [ExcludeFromStyledProperty]
        internal BaseStyle EmptyStyle
        {
            get
            {
                if (_emptyStyle != null)
                {
                    return _emptyStyle;
                }
                BaseStyle parentStyle = Owner as BaseStyle;
                if (parentStyle != null)
                {
                    BaseStyle ownerEmptyStyle = parentStyle.EmptyStyle;
                    if (ownerEmptyStyle != null)
                    {
                        // Resolved the same way as DefaultStyle, but from the provider's empty
                        // theme.
                        return _emptyStyle = ownerEmptyStyle.GetProperty(Name) as BaseStyle;
                    }
                }
                return _emptyStyle = ThemeProvider?.EmptyTheme;
            }
        }
        #endregion

        #region LoadTheme

        /// <summary>
        /// Applies the new theme.
        /// </summary>
        /// <param name="newTheme">The theme object.</param>
        protected internal virtual void ApplyTheme(object newTheme)
        {
            // A null theme is ignored here. BaseThemeProvider.ApplyTheme handles null by copying
            // the empty theme.
            if (newTheme != null && !IsDisposed)
            {
                LoadTheme(new C1ThemeProxy(newTheme));
            }
        }

        internal virtual void LoadTheme(C1ThemeProxy tp)
        {
            if (tp != null)
            {
                //Get the valid types
                Type tPadding = typeof(System.Windows.Forms.Padding);
                Type tFont = typeof(Font);
                Type tColor = typeof(Color);
                Type tBool = typeof(bool);
                Type tInt = typeof(int);
                Type tDouble = typeof(double);
                Type tPicture = typeof(Image);
                Type tAlign = typeof(C1.Win.Themes.Shared.Alignment);
                Type tImageAlign = typeof(C1.Win.Themes.Shared.ImageAlignment);
                Type tImageScale = typeof(C1.Win.Themes.Shared.ImageScaling);
                Type tStringTrimming = typeof(StringTrimming);

                BeginUpdate();

                foreach (var pair in Properties)
                {
                    StyledProperty prop = pair.Value;

                    BaseStyle childStyle = prop.Value as BaseStyle;
                    if (childStyle != null)
                    {
                        childStyle.LoadTheme(tp);
                    }
                    else
                    {
                        // get theme item full name.
                        string propName = pair.Key;
                        // Theme items are addressed as the root path plus the property name,
                        // separated by a backslash.
                        string subStyleName = Root + "\\" + propName;

                        //Set value
                        Type propType = prop.PropertyInfo.PropertyType;
                        if (propType == tFont)
                        {
                            // Only properties still at their default value are replaced, so user
                            // changes survive a theme switch.
                            if (IsDefaultProperty(prop))
                            {
                                if (tp.HasValue(subStyleName))
                                {
                                    SetProperty(tp.GetFont(subStyleName), prop);
                                }
                                else if (ThemeProvider != null)
                                {
                                    Font emptyFont = (Font)EmptyStyle.GetProperty(propName);
                                    SetProperty(tp.GetMergedFont(subStyleName, emptyFont), prop);
                                }
                            }
                        }
                        else if (IsDefaultProperty(prop) && tp.HasValue(subStyleName))
                        {
                            if (propType == tPadding)
                            {
                                SetProperty(tp.GetThickness(subStyleName), prop);
                            }
                            else if (propType == tColor)
                            {
                                SetProperty(tp.GetColor(subStyleName), prop);
                            }
                            else if (propType == tInt)
                            {
                                SetProperty(tp.GetInt(subStyleName), prop);
                            }
                            else if (propType == tDouble)
                            {
                                SetProperty(tp.GetDouble(subStyleName), prop);
                            }
                            else if (tPicture.IsAssignableFrom(propType))
                            {
                                SetProperty(tp.GetImage(subStyleName), prop);
                            }
                            else if (propType == tBool)
                            {
                                SetProperty(tp.GetBool(subStyleName), prop);
                            }
                            else if (propType.IsEnum)
                            {
                                if (propType == tAlign)
                                {
                                    SetProperty(tp.GetEnum(subStyleName, default(C1.Win.Themes.Shared.Alignment)), prop);
                                }
                                else if (propType == tImageAlign)
                                {
                                    // LeftTop and Clip serve as the fallback values for the image
                                    // enums.
                                    SetProperty(tp.GetEnum(subStyleName, C1.Win.Themes.Shared.ImageAlignment.LeftTop), prop);
                                }
                                else if (propType == tImageScale)
                                {
                                    SetProperty(tp.GetEnum(subStyleName, C1.Win.Themes.Shared.ImageScaling.Clip), prop);
                                }
                                else if (propType == tStringTrimming)
                                {
                                    SetProperty(tp.GetEnum(subStyleName, StringTrimming.None), prop);
                                }
                                else
                                {
                                    try
                                    {
                                        object propValue = Enum.Parse(prop.PropertyInfo.PropertyType, tp.GetEnum(subStyleName));
                                        SetProperty(propValue, prop);
                                    }
                                    catch
                                    {
                                        // ignored, skip the convert exception.
                                    }
                                }
                            }
                        }
                    }
                }

                EndUpdate();
            }
        }
        #endregion

        #region COPY
        /// <summary>
        /// Copies properties from a specified style.
        /// </summary>
        /// <param name="prototype">The style that is the source of the properties.</param>
        public virtual void Copy(BaseStyle prototype)
        {
            // Make Sure prototype is the same as this type.
            // BaseStyle is used for ThemeProvider member to avoid type issue but set need to be the exact type.
            if (GetType() != prototype.GetType())
            {
                // The exact runtime type must match; a subclass instance is rejected.
                throw new ArgumentOutOfRangeException("prototype");
            }

            Type tImage = typeof(Image);
            Type tFont = typeof(Font);

            BeginUpdate();
            foreach (var pair in Properties)
            {
                StyledProperty prop = pair.Value;
                string propName = pair.Key;
                Type propType = prop.PropertyInfo.PropertyType;
                BaseStyle childStyle = prop.Value as BaseStyle;
                if (childStyle != null)
                {
                    childStyle.Copy((BaseStyle)prototype.GetProperty(propName));
                }
                else if (!propType.IsClass || tImage.IsAssignableFrom(propType) || propType == tFont)
                {
                    // Set initialized value
                    if (prototype.Properties[propName].Initialized)
                    {
                        SetProperty(prototype.GetProperty(propName), prop);
                    }
                    else
                    {
                        prop.Reset();
                    }
                }
            }
            EndUpdate();
        }
        #endregion

        #region CLONE

        /// <summary>
        /// Creates a new <see cref="BaseStyle" /> that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new <see cref="BaseStyle"/> that is a copy of this instance.
        /// </returns>
        public virtual BaseStyle Clone()
        {
            // A shallow copy: Properties and cached styles stay shared with the original.
            return (BaseStyle)MemberwiseClone();
        }
        #endregion

        #region IsDefault
        /// <summary>
        /// Gets a value indicating whether the theme is default.
        /// </summary>
        [Browsable(false)]
        [ExcludeFromStyledProperty]
        public virtual bool IsDefault
        {
            get
            {
                foreach (var pair in Properties)
                {
                    if (!IsDefaultProperty(pair.Value))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Determines whether the specified property is the default property.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <returns>
        /// 	<c>true</c> if is the default property; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool IsDefaultProperty(string name)
        {
            return IsDefaultProperty(Properties[name]);
        }

        /// <summary>
        /// Determines whether the specified property is the default property.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <returns>
        /// 	<c>True</c> if the property is default; otherwise, <c>False</c>.
        /// </returns>
        internal bool IsDefaultProperty(StyledProperty prop)
        {
            BaseStyle defaultStyle = DefaultStyle;
            // With no default style to compare against, nothing counts as default. This also makes
            // LoadTheme skip every non-font property.
            if (defaultStyle == null)
            {
                return false;
            }
            object propValue = GetProperty(prop);
            BaseStyle childStyle = propValue as BaseStyle;
            if (childStyle != null)
            {
                return childStyle.IsDefault;
            }
            StyledProperty defaultProp = defaultStyle.Properties[prop.PropertyInfo.Name];
            // Two properties that are both uninitialized count as equal. An initialized value is
            // compared with Equals against the default value.
            if (prop.Initialized)
            {
                return Object.Equals(propValue, defaultStyle.GetProperty(defaultProp));
            }
            return !defaultProp.Initialized;
        }
        #endregion

        /// <summary>
        /// Returns a string representation of this <see cref="BaseStyle"/>.
        /// </summary>
        /// <returns>The string representation of this <see cref="BaseStyle"/>.</returns>
        public override string ToString()
        {
            return Name;
        }

        #region StyledPropertyCollection
        /// <summary>
        /// Resets the  property.
        /// </summary>
        /// <param name="name">The property name.</param>
        protected override void ResetProperty(string name)
        {
            if (IsDisposed)
            {
                return;
            }
            BaseStyle defaultStyle = DefaultStyle;
            if (defaultStyle != null)
            {
                // The property is first cleared, then given the default's value only if the
                // default style set one itself.
                Properties[name].Reset();
                StyledProperty defaultProp = defaultStyle.Properties[name];
                if (defaultProp.Initialized)
                {
                    SetProperty(defaultStyle.GetProperty(defaultProp), name);
                }
                OnPropertyChanged(this, new PropertyChangedEventArgs(name));
            }
            else
            {
                base.ResetProperty(name);
            }
        }

        /// <summary>
        /// Return the value of a non-initialized property.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <returns>The value of the property which is not initialized.</returns>
        protected override object OnGetUninitializedProperty(string name)
        {
            if (name == "Font")
            {
                // An unset Font falls back to the owner control's current font, or null if there
                // is no provider or control.
                return ThemeProvider?.Control?.Font;
            }
            return base.OnGetUninitializedProperty(name);
        }

        /// <summary>
        /// Invokes when the style owner changed.
        /// </summary>
        protected override void OnOwnerChanged()
        {
            base.OnOwnerChanged();
            // The cached resolutions depend on the owner chain, so they are dropped and the reset
            // is passed down to child styles. The child walk runs only when this style had
            // something cached.
            if (_defaultStyle != null || _emptyStyle != null || _storedThemeProvider != null)
            {
                _emptyStyle = null;
                _defaultStyle = null;
                _storedThemeProvider = null;
                foreach (var pair in Properties)
                {
                    BaseStyle childStyle = pair.Value.Value as BaseStyle;
                    if (childStyle != null)
                    {
                        childStyle.OnOwnerChanged();
                    }
                }
            }
        }
        #endregion
    }
}
