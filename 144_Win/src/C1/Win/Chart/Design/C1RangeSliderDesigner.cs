using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Collections;

namespace C1.Win.Chart.Design
{
    /// <summary>
    /// Designer class for the <see cref="C1RangeSlider"/> class.
    /// </summary>
    public class C1RangeSliderDesigner : ControlDesigner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1RangeSliderDesigner"/> class.
        /// </summary>
        public C1RangeSliderDesigner()
        {
        }

        /// <summary>
        /// The Initialize method is called by the .NET Framework shortly after the designer instance is created and is where the associated component is passed to the instance
        /// </summary>
        /// <param name="component">The component being designed.</param>
        public override void Initialize(IComponent component)
        {
            // Adds nothing beyond the base designer; it is the place to hook component setup.
            base.Initialize(component);
        }

        /// <summary>
        /// The InitializeNewComponent method is called once when a new component is created so the designer can change the default values as part of the construction of the component
        /// </summary>
        /// <param name="defaultValues">An IDictionary containing the default values IDictionary for the component.</param>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // Keeps the base class defaults for a newly dropped range slider; values set here
            // would apply only on first creation.
            base.InitializeNewComponent(defaultValues);
        }
    }
}
