using Windows.Foundation;
using Windows.UI.Xaml;
using C1.UWP.Core;
using System;

namespace C1.UWP.Chart.Annotation
{
    /// <summary>
    /// Represents a annotation with user custom template.
    /// </summary>
    public class Template : AnnotationBase
    {

        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Template"/> class.
        /// </summary>
        public Template()
        {

        }

        #endregion

        #region ** properties

        /// <summary>
        /// Gets or sets the template that is applied to the contents of the annotation.
        /// </summary>
        public DataTemplate AnnoTemplate
        {
            get { return (DataTemplate)GetValue(AnnoTemplateProperty); }
            set { SetValue(AnnoTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="AnnoTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AnnoTemplateProperty = DependencyPropertyEx.Register<Template, DataTemplate>(
            p => p.AnnoTemplate, null);
        #endregion

        #region ** overrides

        /// <summary>
        /// Provides the size of the anotation.
        /// </summary>
        /// <returns>The size of the annotation.</returns>
        protected override _Size GetSize()
        {
            if (AnnoTemplate != null)
            {
                // A new element is loaded and measured on every call. A template whose root is not
                // a UIElement makes ele null here.
                var ele = AnnoTemplate.LoadContent() as UIElement;
                // Measuring with infinite space gives the content's natural size.
                ele.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                var size = ele.DesiredSize;
                return new _Size(size.Width, size.Height);
            }

            return base.GetSize();
        }

        #endregion
    }
}
