using System;
using C1.Silverlight.RichTextBox.Documents;
using System.Windows;
using System.Windows.Data;
using C1.Silverlight.RichTextBox.Resources;
using System.Windows.Controls;
namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Class provides zoom out tool.
    /// </summary>
    public class C1ZoomOutTool : C1ButtonTool
    {
        #region Public

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ZoomOutTool"/> class.
        /// </summary>
        public C1ZoomOutTool()
            : base()
        {
            this.DefaultStyleKey = typeof(C1ZoomOutTool);
            Extensions.SetToolTip(this, C1_Silverlight_RichTextBox_Toolbar.Tools_ZoomOut);
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (RichTextBox != null)
            {
                // The button is enabled only while Zoom is above the 0.25 floor. As with zoom in,
                // this binding is created only if RichTextBox is already set at load.
                SetBinding(IsEnabledProperty, 
                    new Binding()
                        .From((C1RichTextBox)RichTextBox, x => x.Zoom, 
                        CustomConverter.Create((value, type, parameter, culture) => (double)value > 0.25))); 
            }
        }

        #endregion

        #region implementation of CommandButton

        /// <summary>
        /// The action is called when <see cref="ButtonBase.Click"/> event raised by this instance.
        /// Takes effect only when the <see cref="C1ButtonTool.Command"/> is <see langword="null"/>.
        /// In subclasses you should override this method to implement your own logic.
        /// </summary>
        /// <param name="range">
        /// the current range in the rich text content editor, the action is taken if 
        /// the content of the range is changed.
        /// </param>
        protected override void Do(C1TextRange range)
        {
            double zoom = RichTextBox.Zoom;
            // Each step subtracts 0.25, with a floor of 0.25; for example, 0.4 becomes 0.25, not
            // 0.15.
            zoom -= 0.25;
            zoom = Math.Max(0.25, zoom);

            // Zoom is assigned only when it changes, so clicking at the floor does not raise a
            // change.
            if (RichTextBox.Zoom != zoom)
            {
                RichTextBox.Zoom = zoom;
            }

            // reset page view mode to normal if neccesary
            if (RichTextBox.PageViewMode != PageViewMode.Normal)
                RichTextBox.PageViewMode = PageViewMode.Normal;
        }

        #endregion

    }
}
