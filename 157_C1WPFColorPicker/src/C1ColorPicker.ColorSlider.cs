#region Using directives

using System.ComponentModel;
using System.Windows;
using System.Windows.Ink;
using C1.Util.Licensing;
using System.Windows.Controls;
using System;
using C1.CodeGeneration;

#endregion


namespace C1.WPF.ColorPicker
{
    internal static class Helpers
    {
        internal static int X(this Point p)
        {
            // The cast truncates toward zero, so 2.7 gives 2 and -2.7 gives -2.
            return (int)p.X;
        }

        internal static int Y(this Point p)
        {
            return (int)p.Y;
        }
    }

    /// <summary>
    /// Control with similar behavior to <see cref="Slider"/>, but provides customized colors to the <see cref="Track"/>.
    /// </summary>
    [C1TemplatePart(Name = "TopTrack", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "BottomTrack", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "TopTrack", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "BottomTrack", Type = typeof(FrameworkElement))]
    [C1ControlAttribute()]
    public class C1ColorSlider : Slider, IComponent
    {
        #region Members

        /// <summary>
        /// Whether the template of the <see cref="C1ColorSlider"/> has been applied
        /// </summary>
        private bool IsUIInitialized { get; set; }

        private FrameworkElement _elementTopTrack;
        private FrameworkElement _elementBottomTrack;

        #endregion Members

        #region Static methods
        static C1ColorSlider()
        {
            // Without this override the control would use the Slider default style and would never
            // find the TopTrack and BottomTrack parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ColorSlider), new FrameworkPropertyMetadata(typeof(C1ColorSlider)));
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates an instance of a <see cref="C1ColorSlider"/>.
        /// </summary>
        public C1ColorSlider()
        {
            // Validation runs before InitializeModel, so licence checks happen on each new
            // instance, including ones created by the designer.
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1ColorSlider), this);
            // initialize logic
            InitializeModel();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Apply the new template after the control is loaded
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.IsUIInitialized = true;

            // The casts yield null when a template has no part of that name or of another element
            // type, so both fields may be null after the template is applied.
            _elementTopTrack = GetTemplateChild("TopTrack") as FrameworkElement;
            _elementBottomTrack = GetTemplateChild("BottomTrack") as FrameworkElement;
        }

        #endregion

        #region IComponent implementation

        /// <summary>
        /// Gets a value indicating whether the component is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the ISite of the component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Releases the resources used by the component.
        /// </summary>
        public void Dispose()
        {
            if (this.IsUIInitialized)
            {
                this.IsUIInitialized = false;
            }

            // Dispose does not set IsDisposed, so the event is raised again on every call.
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the component is disposed by a call to the Dispose method.
        /// </summary>
        public event EventHandler Disposed;

        #endregion IComponent implementation

        #region Initialize

        /// <summary>
        /// Initialize the <see cref="C1ColorSlider"/> with basic methods
        /// </summary>
        private void InitializeModel()
        {
            // Makes a press on the track move the thumb straight to the pressed point rather than
            // paging by LargeChange. It is set in code, so a style setter for this property will
            // not override it.
            IsMoveToPointEnabled = true;
        }

        #endregion

    }
}
