namespace C1.Silverlight.RichTextBox
{
    using System;
    using C1.Silverlight.RichTextBox.Documents;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Controls;
    using C1.Silverlight.RichTextBox.Resources;

    /// <summary>
    /// Class provides zoom in tool.
    /// </summary>
    public class C1ZoomInTool : C1ButtonTool
    {
        #region Public

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ZoomInTool"/> class.
        /// </summary>
        public C1ZoomInTool()
            : base()
        {
            this.DefaultStyleKey = typeof(C1ZoomInTool);
            Extensions.SetToolTip(this, C1_Silverlight_RichTextBox_Toolbar.Tools_ZoomIn);
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (RichTextBox != null)
            {
                // The button is enabled only while Zoom is below the 1.75 ceiling. The binding is
                // made once at load, so a RichTextBox assigned later is never watched.
                SetBinding(IsEnabledProperty, 
                    new Binding()
                        .From(RichTextBox, x => x.Zoom, 
                        CustomConverter.Create((value, type, parameter, culture) => (double)value < 1.75)));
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
            // Each step adds 0.25, and the result is capped at 1.75; for example, 1.6 becomes
            // 1.75, not 1.85.
            zoom += 0.25;
            zoom = Math.Min(zoom, 1.75);

            // Zoom is assigned only when the value actually changes, so no change notification is
            // raised at the limit.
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
