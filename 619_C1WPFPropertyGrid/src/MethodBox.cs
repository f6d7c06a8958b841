using C1.WPF.Core;
using C1.WPF.PropertyGrid.Localization;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Represents the control allow to invoke method in the <see cref="C1PropertyGrid"/> if existed on the object.
    /// </summary>
    [C1.CodeGeneration.C1Control]
    [C1.CodeGeneration.C1TemplatePart(Name = "ActionButton", Type = typeof(Button))]
    [TemplatePart(Name = "ActionButton", Type = typeof(Button))]
    public class MethodBox : Control, IComponent, IDisposable
    {
        #region MembersForCodeGen
        #region Fields

        [C1.CodeGeneration.C1DependencyProperty(OnChangedEvent = true)]
        private MethodAttribute _methodAttribute;

        private Button _elementActionButton;

        /// <summary>
        /// Identifies the <see cref="MethodAttribute"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MethodAttributeProperty =
            C1.WPF.Core.DependencyPropertyEx.Register<MethodBox, MethodAttribute>("MethodAttribute", null, null, (c, o, n) =>
            {
                // Every change of the dependency property, including ones made by bindings or
                // styles, raises MethodAttributeChanged, which InitializeModel hooks to Refresh
                // the button text.
                c.MethodAttributeChanged?.Invoke(c, new C1.WPF.Core.PropertyChangedEventArgs<MethodAttribute>() { OldValue = o, NewValue = n });
            }, false);

        #endregion Fields
        #region Properties

        /// <summary>
        /// Gets or sets the method attribute which describes the method invoked by this control.
        /// </summary>
        public MethodAttribute MethodAttribute
        {
            get { return (MethodAttribute)GetValue(MethodAttributeProperty); }
            set { SetValue(MethodAttributeProperty, value); }
        }

        /// <summary>
        /// Occurs when the <see cref="MethodAttribute"/> property changes.
        /// </summary>
        public event EventHandler<C1.WPF.Core.PropertyChangedEventArgs<MethodAttribute>> MethodAttributeChanged;

        #endregion Properties
        #region Constructors
        static MethodBox()
        {
            // Points the default style key at this type so the theme's template for MethodBox,
            // which supplies the ActionButton part, is applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MethodBox), new FrameworkPropertyMetadata(typeof(MethodBox)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodBox"/> class.
        /// </summary>
        public MethodBox()
        {
            this.Theme = WPF.Core.ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(MethodBox), this);
            // The change handler is attached here instead of in OnApplyTemplate so that attribute
            // changes made before the template exists are not lost; Refresh simply returns until
            // the button part is found.
            this.InitializeModel();
        }
        #endregion Constructors
        #region Overrides and Attaches

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// System.Windows.Controls.Control.ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays
        /// in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Set before the parts are looked up; Dispose only clears this flag and does not
            // unhook the button's Click handler.
            this.IsUIInitialized = true;

            // Find parts.
            _elementActionButton = this.GetTemplateChild("ActionButton") as Button;

            // Runs after the template part lookup so the Click handler and the initial caption
            // reach the button; if the template has no ActionButton, the control shows nothing and
            // clicks are never handled.
            this.InitializeUI();
        }

        #endregion
        #region IDisposable Members
        /// <summary>
        /// Determines the disposed state of the control.
        /// </summary>
        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the System.ComponentModel.ISite of the System.ComponentModel.IComponent.
        /// </summary>
        public ISite Site
        {
            get;
            set;
        }

        /// <summary>
        /// Occurs when the component is disposed by a call to the System.ComponentModel.IComponent.Dispose() method.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (this.IsUIInitialized)
            {
                this.IsUIInitialized = false;
            }
            // The theme is created in the constructor, so it is released here and set to null to
            // keep a second Dispose call from disposing it twice.
            this.Theme?.Dispose();
            this.Theme = null;
            this.Disposed?.Invoke(this, new EventArgs());
        }

        #endregion
        #endregion MembersForCodeGen
        #region Initializing

        private void InitializeModel()
        {
            this.MethodAttributeChanged += (s, e) => this.Refresh();
        }

        private void InitializeUI()
        {
            if (this._elementActionButton != null)
                this._elementActionButton.Click += _elementActionButton_Click;

            this.Refresh();
        }
        #endregion
        #region Methods
        private void Refresh()
        {
            if (this._elementActionButton == null) return;

            // A null MethodAttribute leaves the button with empty content.
            _elementActionButton.Content = this.MethodAttribute?.DisplayName;
        }

        #endregion
        #region EventHandlers
        private void _elementActionButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A click with a null MethodAttribute or MethodInfo throws here; any exception,
                // including one thrown by the invoked method, is shown to the user.
                this.MethodAttribute.MethodInfo.Invoke(this.MethodAttribute.SelectedObject, this.MethodAttribute.ParameterValues);
            }
            catch (Exception ex)
            {
                Exception shown = (ex is TargetInvocationException && ex.InnerException != null) ? ex.InnerException : ex;
                MessageBox.Show(shown.Message);
            }
        }
        #endregion
        #region Misc
        private bool IsUIInitialized
        {
            get;
            set;
        }

        internal C1.WPF.Core.ThemeEx Theme
        {
            get;

            set;
        }
        #endregion misc
    }
}
