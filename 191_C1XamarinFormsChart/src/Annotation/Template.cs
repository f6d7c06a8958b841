using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Annotation
{
    /// <summary>
    ///  Represents an annotation of template type.
    /// </summary>
    public class Template : AnnotationBase
    {
        /// <summary>
        /// Identifies the <see cref="Template.AnnoTemplate"/> dependency property.
        /// </summary>
        public static readonly BindableProperty AnnoTemplateProperty =
            BindablePropertyEx.Register<Template, DataTemplate>(nameof(AnnoTemplate), null);
        /// <summary>
        /// Initializes a new instance of the <see cref="Template"/> class.
        /// </summary>
        public Template()
        {
        }
        /// <summary>
        /// Gets or sets the template.
        /// </summary>
        public DataTemplate AnnoTemplate
        {
            get => (DataTemplate)GetValue(AnnoTemplateProperty);
            set => SetValue(AnnoTemplateProperty, value);
        }
        /// <summary>
        /// Gets the size of the annotation.
        /// </summary>
        protected override _Size GetSize()
        {
            return base.GetSize();
        }
    }
}
