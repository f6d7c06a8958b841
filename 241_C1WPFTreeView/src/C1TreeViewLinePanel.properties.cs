using System;
using System.Windows;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.TreeView
{
    partial class C1TreeViewLinePanel
    {
        static partial void InitializeStatic()
        {
            // Stretching lets the panel fill its slot, so the render height passed to Refresh
            // matches the space given to it.
            HorizontalAlignmentProperty.OverrideMetadata(typeof(C1TreeViewLinePanel), new System.Windows.FrameworkPropertyMetadata(System.Windows.HorizontalAlignment.Stretch));

            VerticalAlignmentProperty.OverrideMetadata(typeof(C1TreeViewLinePanel), new System.Windows.FrameworkPropertyMetadata(System.Windows.VerticalAlignment.Stretch));

            // The panel never takes keyboard focus.
            FocusableProperty.OverrideMetadata(typeof(C1TreeViewLinePanel), new System.Windows.FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// Gets or sets the brush used to draw the lines.
        /// </summary>
        public Brush LineStroke
        {
            // Bound by each created line's Stroke, so changes flow through without any callback.
            get { return (Brush)GetValue(LineStrokeProperty); }
            set { SetValue(LineStrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the lines.
        /// </summary>
        public double LineThickness
        {
            get { return (double)GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the dash pattern of the lines.
        /// </summary>
        public DoubleCollection LineDashArray
        {
            // Null by default, which means a solid line. Flows to the line's StrokeDashArray and
            // then to its shape.
            get { return (DoubleCollection)GetValue(LineDashArrayProperty); }
            set { SetValue(LineDashArrayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style applied to the lines.
        /// </summary>
        public Style LineStyle
        {
            // Bound to the line's Style. Null leaves the line's default style in place.
            get { return (Style)GetValue(LineStyleProperty); }
            set { SetValue(LineStyleProperty, value); }
        }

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
