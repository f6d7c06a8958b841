using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;

namespace C1.Xaml.Chart.Annotation
{
    public class Template : AnnotationBase
    {
        #region Dependency Property Handling

        public DataTemplate AnnoTemplate
        {
            get { return (DataTemplate)GetValue(AnnoTemplateProperty); }
            set { SetValue(AnnoTemplateProperty, value); }
        }

        /// <summary>
        /// AnnoTemplateProperty DependencyProperty.<br/>
        /// You can use this dependency property to bind/set value.
        /// <see cref="AnnoTemplate"/>
        /// </summary>
        // Using a DependencyProperty as the backing store for AnnoTemplateProperty.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AnnoTemplateProperty =
          DependencyProperty.Register("AnnoTemplate", typeof(DataTemplate), typeof(C1.Xaml.Chart.Annotation.Template), new PropertyMetadata(null));

        #endregion Dependency Property Handling
        public Template()
        {
        }
        protected override DorviRo._Size GetSize()
        {
            if (AnnoTemplate != null)
            {
                // A new element is loaded from the template on every call, measured with unbounded
                // space so it reports its natural size.
                var element = this.AnnoTemplate.LoadContent() as UIElement;
                element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                Size newSize = element.DesiredSize;
                return new DorviRo._Size(newSize.Width, newSize.Height);
            }
            // With no template the base size is used.
            return base.GetSize();
        }
    }
}
