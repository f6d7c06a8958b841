using System;
using System.Windows.Media;

namespace C1.WPF.TreeView
{
    partial class C1TreeViewLine
    {
        partial void InitializeModel()
        {
            // The line listens to its own event. The handler casts the sender back to
            // C1TreeViewLine.
            this.StrokeDashArrayChanged += new EventHandler<Core.PropertyChangedEventArgs<DoubleCollection>>(C1TreeViewLine_StrokeDashArrayChanged);
        }
        
        static partial void InitializeStatic()
        {
            // Lines are decoration only. With no tab stop, hit testing or focus, clicks and
            // keyboard focus pass to the elements underneath.
            IsTabStopProperty.OverrideMetadata(typeof(C1TreeViewLine), new System.Windows.FrameworkPropertyMetadata(false));

            IsHitTestVisibleProperty.OverrideMetadata(typeof(C1TreeViewLine), new System.Windows.FrameworkPropertyMetadata(false));

            FocusableProperty.OverrideMetadata(typeof(C1TreeViewLine), new System.Windows.FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// Gets or sets the brush used to draw the line.
        /// </summary>
        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the line.
        /// </summary>
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the dash pattern of the line.
        /// </summary>
        public DoubleCollection StrokeDashArray
        {
            get { return (DoubleCollection)GetValue(StrokeDashArrayProperty); }
            set { SetValue(StrokeDashArrayProperty, value); }
        }

        /// <summary>
        /// Occurs when the <see cref="StrokeDashArray"/> property has changed.
        /// </summary>
        public event EventHandler<Core.PropertyChangedEventArgs<DoubleCollection>> StrokeDashArrayChanged;

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// Occurs when the component is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases the resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            // Theme is nulled after disposal, so a second Dispose call skips it.
            Theme?.Dispose();
            Theme = null;
            // Raised on every Dispose call, including repeated ones.
            Disposed?.Invoke(this, new EventArgs());
        }
    }
}
