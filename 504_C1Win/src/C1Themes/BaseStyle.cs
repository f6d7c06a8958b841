/*
 * Defines the abstract style: a StyledPropertyCollection whose values can include nested styles,
 * plus a list of property names that reflection moves between style objects. Copy pulls values
 * from a prototype, and ApplyToStyle pushes this style's values into another object. Both recurse
 * into nested styles only when the two runtime types match. SetFont, LoadTheme and IsDefault walk
 * the same tree of nested styles, so a call on the top style reaches every level. Derived styles
 * supply DefaultStyle, which Reset copies from, and they fill StyledProperties after construction.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1Themes
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class BaseStyle : StyledPropertyCollection
    {
        #region members
        private string _name;

        /// <summary>
        /// Names of public properties that Copy, ApplyToStyle and IsDefault handle by reflection;
        /// the list starts empty and derived styles fill it through the checked Add.
        /// </summary>
        private StyledPropertiesCollection _styledProperties;

        private string _root;

        private BaseThemeProvider _themeProvider;
        #endregion

        #region public/internal
        [Browsable(false)]
        public virtual string Name 
        {
            get { return _name; }
            protected internal set { _name = value; }
        }

        /// <summary>
        /// Returning false keeps the designer from serializing Name.
        /// </summary>
        protected bool ShouldSerializeName()
        {
            return false;
        }

        internal StyledPropertiesCollection StyledProperties
        {
            get { return _styledProperties; }
            private set { _styledProperties = value; }
        }

        internal string Root
        {
            get { return _root; }
            set { _root = value; }
        }

        internal BaseThemeProvider ThemeProvider
        {
            get { return _themeProvider; }
            set { _themeProvider = value; }
        }

        internal abstract BaseStyle DefaultStyle { get; }

        internal void Reset()
        {
            Copy(DefaultStyle);
        }

        internal void ApplyTheme(object newTheme)
        {
            // Null themes and disposed styles are ignored; any other theme object is wrapped in a
            // C1ThemeProxy before loading.
            if (newTheme == null || IsDisposed) return;

            var proxy = new C1ThemeProxy(newTheme);
            if (proxy != null)
                LoadTheme(proxy);
        }
        
        internal virtual void SetFont(Font font)
        {
            // The base version only forwards the font to nested styles; derived styles can
            // override it to use the font themselves.
            foreach (var prop in this.GetPropertiesByType<BaseStyle>())
                prop.SetFont(font);
        }

        internal virtual void LoadTheme(C1ThemeProxy tp)
        {
            // Only nested styles are visited here; values that belong to this style itself are
            // left to overrides.
            foreach (var prop in this.GetPropertiesByType<BaseStyle>())
                prop.LoadTheme(tp);
        }

        internal virtual void Copy(object prototype)
        {
            // Values move by name: for each listed name, both runtime types must expose a public
            // property with that name and the same declared type, or the name is skipped. This
            // lets a style copy from a different style class that shares some names. A null
            // prototype throws at GetType.
            var thisType = this.GetType();
            var protoType = prototype.GetType();

            foreach (var propName in this.StyledProperties)
            {
				var info = thisType.GetProperty(propName);
				var protoInfo = protoType.GetProperty(propName);

                if (info != null && protoInfo != null && info.PropertyType == protoInfo.PropertyType)
                    info.SetValue(this, protoInfo.GetValue(prototype, null), null);
            }

            // Nested styles are paired by their position in the GetPropertiesByType arrays, so
            // recursion happens only for the same runtime type and equal counts. In that case the
            // cast to BaseStyle cannot fail.
            if (thisType == protoType)
            {
                var thisProps = this.GetPropertiesByType<BaseStyle>();
                var prototypeProps = ((BaseStyle)prototype).GetPropertiesByType<BaseStyle>();

                if (thisProps != null && prototypeProps != null && thisProps.Length == prototypeProps.Length)
                {
                    for (int i = 0; i < thisProps.Length; i++)
                        thisProps[i].Copy(prototypeProps[i]);
                }
            }
        }

        internal virtual void ApplyToStyle(object dst)
        {
            // Mirrors Copy with the same name and type matching, but reads each value from this
            // style and writes it to dst.
            var thisType = this.GetType();
            var dstType = dst.GetType();

            foreach (var propName in this.StyledProperties)
            {
				var info = thisType.GetProperty(propName);
				var dstInfo = dstType.GetProperty(propName);

                if (info != null && dstInfo != null && info.PropertyType == dstInfo.PropertyType)
                    dstInfo.SetValue(dst, info.GetValue(this, null), null);
            }

            // Each nested style of dst receives a Copy call with the nested style at the same
            // position here as its prototype.
            if (thisType == dstType)
            {
                var dstProps = ((BaseStyle)dst).GetPropertiesByType<BaseStyle>();
                var thisProps = this.GetPropertiesByType<BaseStyle>();

                if (dstProps != null && thisProps != null && dstProps.Length == thisProps.Length)
                {
                    for (int i = 0; i < dstProps.Length; i++)
                        dstProps[i].Copy(thisProps[i]);
                }
            }
        }

        [Browsable(false)]
        internal virtual bool IsDefault
        {
            get 
            {
                var isDefault = true;

                var type = this.GetType();
                
                // A listed property counts as non-default when its ShouldSerialize plus name
                // method, public or not, returns true; a property without such a method does not
                // affect the result. For example, if ShouldSerializeForeColor returns true, the
                // result is false whatever the nested styles report.
                foreach (var propName in this.StyledProperties)
                {
                    var shouldSerialize = type.GetMethod("ShouldSerialize" + propName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                    if (shouldSerialize != null)
                        isDefault = isDefault && !(bool)shouldSerialize.Invoke(this, null);
                }

                // Every nested style must be default as well.
                foreach (var prop in this.GetPropertiesByType<BaseStyle>())
                    isDefault &= prop.IsDefault;

                return isDefault; 
            }
        }
        #endregion

        #region public override
        public override string ToString()
        {
            // The style shows its name wherever it is turned into text.
            return Name;
        }
        #endregion

        #region ctor
        internal BaseStyle(BaseThemeProvider provider, params StyledPropertyInfo[] props) : base(props)
        {
            // The base constructor has already created one dictionary entry per
            // StyledPropertyInfo; StyledProperties starts empty here.
            this.ThemeProvider = provider;
            this.StyledProperties = new StyledPropertiesCollection(this);
        }
        #endregion

        internal class StyledPropertiesCollection : List<string>
        {
            #region members
            private BaseStyle _owner;
            #endregion

            #region ctor
            public StyledPropertiesCollection(BaseStyle owner)
            {
                _owner = owner;
            }
            #endregion

            #region public
            /// <summary>
            /// Add throws ArgumentException for a duplicate name, or for a name that the owner's
            /// runtime type does not expose as a public property.
            /// </summary>
            public new void Add(string item)
            {
                if (Contains(item))
                    throw new ArgumentException("An item with this name is already in the collection.");

                if (_owner.GetType().GetProperty(item) == null)
                    throw new ArgumentException("The style does not contain a property with this name.");
 
 	            base.Add(item);
            }
            #endregion
        }
    }
}
