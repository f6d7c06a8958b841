/*
 * Hosts a ContentPresenter as the control's content and renders the assigned DataTemplate inside
 * it. A non-null DataTemplate value is copied to the presenter's ContentTemplate. An empty binding
 * keeps the private MyProperty equal to this control's DataContext. After each layout pass, that
 * value is pushed onto the presenter's first visual child, the root built from the template. The
 * constructor must set Content before any template change, because the change handler casts
 * Content to ContentPresenter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace C1.WPF.MediaPlayer
{
    /// <summary>
    /// TemplateControl expose DataTemplate as exsit property.
    /// A simple example of using DataTemplate is:
    ///  <code>
    ///  &lt;local:TemplateControl DataTemplate="{StaticResource myDataTemplate}"/&gt;
    ///  </code>
    /// </summary>
    public class TemplateControl : UserControl
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateControl"/> class.
        /// </summary>
        public TemplateControl()
        {
            ContentPresenter content = new ContentPresenter();
            Content = content;
            // A Binding with no path or source yields the inherited DataContext itself, so
            // MyProperty follows this control's DataContext.
            BindingOperations.SetBinding(this, MyPropertyProperty, new Binding());
            // Runs after every layout pass, so a later DataContext change reaches the template
            // root on the next pass.
            LayoutUpdated += (sender, e) =>
                {
                    // The presenter has no child until a template has been applied.
                    if (VisualTreeHelper.GetChildrenCount(content) > 0)
                    {
                        FrameworkElement FrameworkElement = VisualTreeHelper.GetChild(content, 0) as FrameworkElement;
                        if (FrameworkElement != null)
                            FrameworkElement.DataContext = MyProperty;
                    }
                };
        }
        #endregion

        #region Properties
        private static readonly DependencyProperty MyPropertyProperty = DependencyProperty.Register("MyProperty", typeof(object), typeof(TemplateControl), null);
        private object MyProperty
        {
            get { return GetValue(MyPropertyProperty); }
            set { SetValue(MyPropertyProperty, value); }
        }

        public static readonly DependencyProperty DataTemplateProperty =
            DependencyProperty.Register("DataTemplate", typeof(DataTemplate), typeof(TemplateControl), new PropertyMetadata(new PropertyChangedCallback(OnDataTemplatePropertyChanged)));
        /// <summary>
        /// Gets or sets the DataTemplate.
        /// </summary>
        public DataTemplate DataTemplate
        {
            get { return (DataTemplate)GetValue(DataTemplateProperty); }
            set { SetValue(DataTemplateProperty, value); }
        }
        #endregion

        private static void OnDataTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataTemplate dataTemplate = (DataTemplate)e.NewValue;
            // A null value is ignored, so clearing DataTemplate leaves the previous template in
            // place.
            if (dataTemplate == null) return;

            TemplateControl thisControl = (TemplateControl)d;
            // The cast relies on Content still being the presenter set in the constructor.
            ContentPresenter content = (ContentPresenter)thisControl.Content;

            content.ContentTemplate = dataTemplate;
        }
    }
}
