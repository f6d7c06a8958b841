using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Collections;

namespace C1.Win.Chart.Design
{
    /// <summary>
    /// Provide a designer for the C1RangeSlider control.
    /// </summary>
    public class C1RangeSliderDesigner : ControlDesigner
    {
        /// <summary>
        /// No custom state; this designer uses the default control designer behaviour.
        /// </summary>
        public C1RangeSliderDesigner()
            : base()
        {

        }

        public override void Initialize(IComponent component)
        {
            // Adds no verbs or sample data, unlike the chart designers.
            base.Initialize(component);
        }

        /// <summary>
        /// No sample data is added for a new slider.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // always call base class first!
            base.InitializeNewComponent(defaultValues);
        }
    }
}
