using Microsoft.VisualStudio.DesignTools.Extensibility.Attributes;
using ProvideTypeAttribute = Microsoft.VisualStudio.DesignTools.Extensibility.Attributes.ProvideTypeAttribute;

namespace C1.Xaml.InputPanel.Design
{
    /// <summary>
    /// Adds design-time support.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Sets up new attributes to be added to the design server metadata cache.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Main registers a control as a toolbox item, while Part registers sub-parts that are
            // used inside main controls.
            Main("GaldaZoPanel");
            Main("C1DataPager");
            // The remaining names are registered as sub-parts rather than main toolbox items.
            Part("GaldaZoBase");
            Part("GaldaZoCheckBox");
            Part("GaldaZoComboBox");
            Part("GaldaZoDateTimePicker");
            Part("GaldaZoMaskedTextBox");
            Part("GaldaZoNumericBox");
            Part("GaldaZoTextBox");
            Part("GaldaZoPanelPresenter");
            Part("GaldaZoPanelValidationSummary");
        }
    }
}
