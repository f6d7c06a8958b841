/*
 * Defines the abstract theme: a StyledPropertyCollection whose values are styles and nested
 * themes, forming the tree that the provider manages. SetFont, Copy and ApplyTheme recurse through
 * both styles and sub-themes. IsDefault checks only the styles held directly. Derived themes
 * supply Clone and DefaultTheme, and Reset copies from DefaultTheme.
 */
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class BaseTheme : StyledPropertyCollection
    {
        #region members
        private string _name;

        private string _root;

        private BaseThemeProvider _themeProvider;
        #endregion

        #region public/internal
        [Browsable(false)]
        public string Name
        {
            get { return _name; }
            // Set only by the constructor.
            private set { _name = value; }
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

        internal void Reset()
        {
            Copy(this.DefaultTheme);
        }

        [Browsable(false)]
        internal virtual bool IsDefault 
        { get {
                // True when every directly held style is default; nested themes are not consulted.
                // A theme with no styles reports true.
                var isDefault = true;
                var props = this.GetPropertiesByType<BaseStyle>();
                if (props != null)
                {
                    for (int i = 0; i < props.Length; i++)
                        isDefault &= props[i].IsDefault;
                }

                return isDefault; 
        } }
        
        internal virtual void SetFont(Font font)
        {
            // Styles get the font first, then each sub-theme recurses through its own styles.
            foreach (var prop in this.GetPropertiesByType<BaseStyle>())
                prop.SetFont(font);
            foreach (var prop in this.GetPropertiesByType<BaseTheme>())
                prop.SetFont(font);
        }

        internal virtual void Copy(BaseTheme prototype)
        {
            // Nothing is copied unless both themes have the same runtime type. Then styles and
            // sub-themes are paired by position and copied in place, each group only when its
            // counts match. A null prototype throws here.
            if (this.GetType() == prototype.GetType())
            {
                var thisStyles = this.GetPropertiesByType<BaseStyle>();
                var paramStyles = prototype.GetPropertiesByType<BaseStyle>();

                if (thisStyles != null && paramStyles != null && thisStyles.Length == paramStyles.Length)
                {
                    for (int i = 0; i < thisStyles.Length; i++)
                        thisStyles[i].Copy(paramStyles[i]);
                }

                var thisProps = this.GetPropertiesByType<BaseTheme>();
                var paramProps = prototype.GetPropertiesByType<BaseTheme>();

                if (thisProps != null && paramProps != null && thisProps.Length == paramProps.Length)
                {
                    for (int i = 0; i < thisProps.Length; i++)
                        thisProps[i].Copy(paramProps[i]);
                }
            }
        }

        internal abstract BaseTheme Clone();

        internal abstract BaseTheme DefaultTheme { get; }

        internal virtual void ApplyTheme(object newTheme)
        {
            // A null newTheme reaches every style, and each style ignores it, so that call changes
            // nothing. A disposed theme skips the whole walk.
            if (IsDisposed) return;

            var styles = this.GetPropertiesByType<BaseStyle>();
            if (styles != null)
                foreach (var style in styles)
                    style.ApplyTheme(newTheme);

            var props = this.GetPropertiesByType<BaseTheme>();
            if (props != null)
                foreach (var theme in props)
                    theme.ApplyTheme(newTheme);
        }
        #endregion

        #region public override
        public override string ToString()
        {
            return Name;
        }
        #endregion

        #region ctor
        internal BaseTheme(BaseThemeProvider provider, string name, params StyledPropertyInfo[] props) : base (props)
        {
            // The name is fixed at construction; the base constructor has created one dictionary
            // entry per StyledPropertyInfo.
            Name = name;
            ThemeProvider = provider;
        }
        #endregion
    }
}
