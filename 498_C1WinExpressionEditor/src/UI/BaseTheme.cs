/*
 * Provides the abstract theme base for the ExpressionEditor, building on BaseStyle, whose
 * named-property store it reads and writes. Constructors forward straight to BaseStyle, and the
 * obsolete members are thin wrappers: GetStyle and SetStyle go through GetProperty and
 * SetProperty, unwrapping or shielding entries that hold a nested BaseStyle.
 */
namespace C1.Win.ExpressionEditor.UI
{
    using System;
    using System.ComponentModel;

    using C1.Win.C1Themes;
    using C1.Framework;

    /// <summary>
    /// Represents a C1 theme for ExpressionEditor.
    /// </summary>
    [ TypeConverter(typeof(ExpandableObjectConverter)) ]
    public abstract class BaseTheme : BaseStyle
    {
        /// <summary>
        /// Name defaults to null and the styled properties are passed to the base unchanged.
        /// </summary>
        internal BaseTheme(BaseThemeProvider provider, string name = null, params StyledPropertyInfo[] props)
            : base(provider, name, props)
        {
            
        }
      
        /// <summary>
        /// Passes an empty property array, so this theme starts with no styled properties.
        /// </summary>
        internal BaseTheme(string name)
            :base(name, new StyledPropertyInfo[]{})
        { 
        }

        /// <summary>
        /// Gets a component type of BaseTheme
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("This property is obsolete. Do not use it.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        protected string ComponentType => "C1ExpressionEditor";

        #region Obsolete
        /// <summary>
        /// Empty virtual hook; subscribing does nothing unless a subclass overrides it.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("This property is obsolete. Do not use it.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void SubscribeOnStyleChanged(Style item)
        {
        } 

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("This property is obsolete. Do not use it.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void UnsubscribeOnStyleChanged(Style item)
        {
        } 

        /// <summary>
        /// Returns null when the named entry holds neither a BaseStyle nor a Style.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use 'GetProperty' method instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected Style GetStyle(string name)
        {
            object x = base.GetProperty(name);

            // A nested BaseStyle entry is unwrapped into its own Style instead of being returned
            // as is.
            BaseStyle bs = x as BaseStyle;

            if (bs != null)
            {
                return bs.GetStyle();
            }

            return x as Style;
        }
        

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use 'SetProperty' method instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void SetStyle(Style value, string name)
        {
            // Entries holding a nested BaseStyle are never replaced here; the call returns
            // silently without storing the value.
            if (base.GetProperty(name) is BaseStyle)
            {
                return;
            }

            base.SetProperty(value, name);
        }
        #endregion
    }
}
