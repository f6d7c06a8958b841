/*
 * Forms the abstract base for calendar theme classes, passing construction through to BaseStyle
 * and exposing the theme provider as an ICalendarThemeProvider. It keeps the obsolete StyleChanged
 * event working by raising it from OnPropertyChanged once the base handling has run, unless the
 * theme is disposed. GetStyle and SetStyle are obsolete wrappers over GetProperty and SetProperty
 * that convert style objects into plain Framework.Style snapshots and refuse to overwrite
 * sub-styles.
 */
using System;
using System.ComponentModel;
using C1.Framework;
using C1.Win.C1Themes;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Base class for C1.Win.Calendar style classes.
    /// </summary>
    public abstract class BaseTheme : BaseStyle
    {
        #region Ctors

        /// <summary>
        /// The explicit cast means the provider must derive from BaseThemeProvider; any other
        /// implementation throws InvalidCastException here.
        /// </summary>
        internal BaseTheme(ICalendarThemeProvider provider, string name, params StyledPropertyInfo[] properties) : base((BaseThemeProvider)provider, name, properties) { }

        internal BaseTheme(string stateName) : base(stateName) { }

        internal BaseTheme() : base() { }
        #endregion Ctors

        #region Events

        /// <summary>
        /// Specifies style has been change.
        /// </summary>
        [Obsolete("Use 'PropertyChanged' event instead.")]
        public event EventHandler StyleChanged;
        #endregion Events

        #region Methods

        /// <summary>
        /// Called when style has been changed.
        /// </summary>
        [Obsolete("Use 'OnPropertyChanged' method instead.")]
        protected void OnStyleChanged(object sender, EventArgs e)
        {
            // The delegate is null when nothing is subscribed, so raising the event is skipped.
            if (StyleChanged != null)
            {
                StyleChanged(sender, e);
            }
        }

        internal ICalendarThemeProvider GetCalendarThemeProvider()
        {
            // Casts back the other way, so the stored provider must also implement
            // ICalendarThemeProvider; a null provider stays null.
            return (ICalendarThemeProvider)ThemeProvider;
        }

        #endregion Methods

        #region BaseStyle implementation

        /// <exclude />
        [Obsolete("This property is obsolete. Do not use it.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        protected string ComponentType { get { return "C1CalendarView"; } }

        /// <exclude />
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Base handling runs first; the legacy event is then skipped for a disposed theme so
            // old handlers are not called after disposal.
            base.OnPropertyChanged(sender, e);
            if (!IsDisposed)
            {
                // The theme itself is passed as sender, not the original sender, with the
                // property-change arguments as the event data.
                OnStyleChanged(this, e);
            }
        }

        /// <exclude />
        [Obsolete("This property is obsolete. Do not use it.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual void SubscribeOnStyleChanged(C1.Framework.Style item) { }

        /// <exclude />
        [Obsolete("This property is obsolete. Do not use it.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected virtual void UnsubscribeOnStyleChanged(C1.Framework.Style item) { }

        /// <exclude />
        [Obsolete("Use 'GetProperty' method instead.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected C1.Framework.Style GetStyle(string name)
        {
            // When the stored value is a BaseC1FrameworkStyle, a new Framework.Style with the same
            // name is filled from it and returned, so later edits to the result do not flow back;
            // any other value is returned as a Framework.Style, or null if it is not one.
            var subStyle = GetProperty(name);
            if (subStyle is BaseC1FrameworkStyle)
            {
                var foundVal = (BaseC1FrameworkStyle)subStyle;
                var style = new C1.Framework.Style(foundVal.Name);
                foundVal.ApplyToStyle(style);
                return style;
            }
            return subStyle as C1.Framework.Style;
        }

        /// <exclude />
        [Obsolete("Use 'SetProperty' method instead.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected void SetStyle(C1.Framework.Style value, string name)
        {
            // A property that already holds a BaseStyle sub-style is left untouched and the call
            // returns silently.
            if (GetProperty(name) is BaseStyle)
                return;

            SetProperty(value, name);
        }
        #endregion
    }
}
