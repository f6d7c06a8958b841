/*
 * Hosts the report's parameter editors and styles its border from the viewer. When Viewer is set,
 * the border follows the viewer's border brush, takes its parameters background, and gets a left
 * edge as thick as the viewer's right border. ClearParameters and AddParameters replace the
 * editors shown, and the button click asks the viewer to apply the parameters.
 */
using C1.Xaml.ImportServices;
using System;
using System.Collections.Generic;

using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.System;

namespace C1.Xaml.SsrsViewer
{
    public sealed partial class ReportParametersControl : UserControl
    {
        #region Viewer
        public static readonly DependencyProperty ViewerProperty = DependencyProperty.Register(
           "Viewer", typeof(C1SsrsViewer), typeof(ReportParametersControl), new PropertyMetadata(null, OnViewerChanged));

        public C1SsrsViewer Viewer
        {
            get { return (C1SsrsViewer)GetValue(ViewerProperty); }
            set { SetValue(ViewerProperty, value); }
        }
        #endregion
        public ReportParametersControl()
        {
            this.InitializeComponent();
        }

        #region private methods
        /// <summary>
        /// The static property-changed callback forwards to the instance that owns the changed
        /// property.
        /// </summary>
        private static void OnViewerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ReportParametersControl)d).OnViewerChanged(e);
        }

        private void OnViewerChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Viewer != null)
            {
                var viewer = Viewer;
                // A binding keeps the border brush in step with later changes to the viewer's
                // BorderBrush, while the background below is copied only once.
                this.paramsBorder.SetBinding(Border.BorderBrushProperty, new Binding() { Source = viewer, Path = new PropertyPath("BorderBrush") });
                var brush = viewer.ParametersBackground;
                // A null ParametersBackground leaves the border's current background in place.
                if (brush != null)
                {
                    this.paramsBorder.Background = brush;
                }
                // Only the left side is drawn, e.g. a viewer right border of 2 gives Thickness(2,
                // 0, 0, 0).
                var v = viewer.BorderThickness.Right;
                this.paramsBorder.BorderThickness = new Thickness(v, 0, 0, 0);
            }
        }
        #endregion

        #region internal methods
        /// <summary>
        /// AddParameters only appends, so this must run first to avoid showing editors twice.
        /// </summary>
        internal void ClearParameters()
        {
            this.paramsStack.Children.Clear();
        }

        /// <summary>
        /// Each section's Container is stacked in list order.
        /// </summary>
        internal void AddParameters(List<BaseParamSection> parameters)
        {
            foreach (var p in parameters)
                this.paramsStack.Children.Add(p.Container);
        }
        #endregion

        private async void SetParameters_Click(object sender, RoutedEventArgs e)
        {
            // Without a viewer there is nothing to apply, so the click is ignored.
            if (this.Viewer != null)
            {
                await this.Viewer.ApplyParameters();
            }
        }


    }
}
