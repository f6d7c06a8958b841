using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms.Design;

namespace C1.Win.Chart.Design
{
	/// <summary>Provides custom design-time behavior for C1.Win.RangeSlider.C1RangeSlider.</summary>
    public class C1RangeSliderDesigner : ControlDesigner
	{
		/// <summary>Initializes a new instance of the C1RangeSliderDesigner class. </summary>
		public C1RangeSliderDesigner()
		{

		}
		/// <summary>Initializes the designer with the specified component.</summary>
		/// <param name="component">The IComponent to associate with the designer.</param>
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			// Only forwards to the base class; keep the base call so the standard control designer
			// setup still runs.
			base.Initialize(component);
		}
		/// <summary>Initializes the designer with the specified component and default values.</summary>
		/// <param name="defaultValues">An IDictionary containing initial property values for the designed object.</param>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			// Adds no default values; whatever the base class applies is kept.
			base.InitializeNewComponent(defaultValues);
		}

	}
}
