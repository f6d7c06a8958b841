using C1.iOS.Core;
using UIKit;

namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// Represents a reference to a control such as <see cref="UIButton"/> in the 
	/// annotation layer.
	/// </summary>
	public class Template : AnnotationBase
	{
		/// <summary>
	    /// Identifies the <see cref="AnnoTemplate"/> dependency property.
	    /// </summary>
	    public static readonly DependencyProperty AnnoTemplateProperty =
			DependencyPropertyEx.Register<Template, UIView>(p => p.AnnoTemplate, null);

		public Template() : base()
		{
		}

	    /// <summary>
		/// Gets or sets the control in the annotation layer.
		/// </summary>
		public UIView AnnoTemplate
		{
			// Holds any UIView, and is null until assigned.
			get { return (UIView)GetValue(AnnoTemplateProperty); }
			set { SetValue(AnnoTemplateProperty, value); }
		}


	    /// <summary>
	    /// Returns the measured size of the <see cref="AnnotationBase"/>, 
	    /// which is used for the layout when positioning <see cref="FlexChart"/> elements.
	    /// </summary>
	    /// <returns>The measured size of the <see cref="AnnotationBase"/>, which is used for the layout.</returns>
	    protected override _Size GetSize()
	    {
		    // Measurement is left to AnnotationBase; this class adds nothing for the hosted view's
		    // size.
		    return base.GetSize();
	    }
	} 
}
