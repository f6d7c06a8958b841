using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    /// <summary>
    /// Abstract base for all icons. It sets no default style key and skips the license check;
    /// subclasses provide CloneOverride.
    /// </summary>
    [C1Control(SetDefaultStyleKey = false, CheckLicense = false)]
    public abstract class C1Icon : C1View, IDependencyObject, ICloneable, IComponent, IDisposable
    {
        #region Properties

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        #endregion Properties

        #region Ctor

        /// <summary>
        /// These fields are static and writable, so assigning one changes measuring and stroke
        /// scaling for every icon.
        /// </summary>
        protected static double DEFAULT_WIDTH = 40;
        protected static double DEFAULT_HEIGHT = 40;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Icon"/> class.
        /// </summary>
        public C1Icon()
        {
            Theme = ThemeEx.ForContext(this);
            this.InitializeModel();
        }

        public override void OnApplyTemplate()
        {
            if (this.IsUIInitialized) { }

            base.OnApplyTemplate();

            this.IsUIInitialized = true;
        }

        #endregion Ctor

        #region Loaded event

        #endregion Loaded event

        #region Methods

        /// <summary>
        /// Gets a value indicating whether this instance is disposed. 
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the item container associated with this instance.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// The event that is raised when this instance is disposed. 
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler Disposed;

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component" /> and optionally releases the managed resources. 
        /// </summary>
        public void Dispose()
        {
            if (this.IsUIInitialized)
            {
                this.IsUIInitialized = false;
            }

            this.Theme?.Dispose();
            this.Theme = null;

            this.Disposed?.Invoke(this, new EventArgs());
        }

        private void InitializeModel()
        {
            // Icons stay out of keyboard tab navigation.
            IsTabStop = false;
        }

        #endregion Methods

        /// <summary>
        /// Scales the 40×40 default down to fit, but never up, and keeps it square. Examples:
        /// available 20×100 gives ratios 0.5 and 1, so 20×20. Infinite space gives 40×40.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            double wRatio = Math.Min(1d, availableSize.Width / DEFAULT_WIDTH);
            double hRatio = Math.Min(1d, availableSize.Height / DEFAULT_HEIGHT);
            double ratio = Math.Min(wRatio, hRatio);

            var desiredSize = new Size(DEFAULT_WIDTH * ratio, DEFAULT_HEIGHT * ratio);
            // The base is measured with the reduced size, but its result is ignored.
            base.MeasureOverride(desiredSize);
            return desiredSize;
        }

#region Internals

        internal void SetRenderSize(double width, double height)
        {
            Width = width;
            Height = height;
        }
#endregion

        #region IClonable
        /// <summary>
        /// Creates a copy of given icon.
        /// </summary>
        protected abstract C1Icon CloneOverride();

        /// <summary>
        /// Creates a copy of given icon.
        /// </summary>
        public C1Icon Clone()
        {
            // Dispatches to the subclass so the copy has the concrete icon type.
            return this.CloneOverride();
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }
        #endregion
    }
}
