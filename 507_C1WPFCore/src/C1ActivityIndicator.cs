#nullable enable

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Core
{
    /// <summary>
    /// Provides a value that represents a progress indication without a value.
    /// </summary>
    public class C1ActivityIndicator : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets a value that represents the diameter of the ellipses.
        /// </summary>
        public double EllipseDiameter { get; private set; } = 8d;

        /// <summary>
        /// Gets a <see cref="Thickness"/> that represents the offset of the ellipses from the center.
        /// </summary>
        public Thickness EllipseOffset { get; private set; } = new Thickness(0, 0, 0, 0);

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ActivityIndicator"/> class.
        /// </summary>
        public C1ActivityIndicator()
        {
            base.DefaultStyleKey = typeof(C1ActivityIndicator);
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Occurs when a property value changes.   
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
           PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass)
        /// call <see cref="FrameworkElement.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template's "Active" state is entered every time a template is applied.
            VisualStateManager.GoToState(this, "Active", true);
        }

        /// <summary>
        /// Invoked when the <see cref="System.Windows.UIElement.RenderSize"/> property changes.
        /// </summary>
        /// <param name="sizeInfo">Details of the old and new size involved in the change.</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // For a size of 200x100, the shorter edge is 100, the diameter is 12.5 and the offset
            // is (50, 50). Left centers a square of the shorter edge, and top is half the height.
            double minEdgeLength = Math.Min(sizeInfo.NewSize.Width, sizeInfo.NewSize.Height);
            EllipseDiameter = minEdgeLength / 8d;
            EllipseOffset = new Thickness((sizeInfo.NewSize.Width - minEdgeLength) / 2d, sizeInfo.NewSize.Height / 2d, 0, 0);
            // These are plain properties, so template bindings see new values only through
            // PropertyChanged.
            OnPropertyChanged("EllipseDiameter");
            OnPropertyChanged("EllipseOffset");
        }
    }
}
