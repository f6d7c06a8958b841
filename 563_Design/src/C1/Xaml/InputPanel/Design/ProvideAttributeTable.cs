/*
 * Supplies design-time registrations for the input panel controls: the AttributeTableHook override
 * passes two types to Main and nine to Part.
 */
namespace C1.Xaml.InputPanel.Design
{
  public class ProvideAttributeTable : ProvideAttributeTableBase
  {
    protected override void AttributeTableHook()
    {
      // Every call passes new bool?(), a nullable bool with no value, so none of these
      // registrations supplies an explicit flag.
      this.Main<GaldaZoPanel>(new bool?());
      this.Main<C1DataPager>(new bool?());
      this.Part<GaldaZoBase>(new bool?());
      this.Part<GaldaZoCheckBox>(new bool?());
      this.Part<GaldaZoComboBox>(new bool?());
      this.Part<GaldaZoDateTimePicker>(new bool?());
      this.Part<GaldaZoMaskedTextBox>(new bool?());
      this.Part<GaldaZoNumericBox>(new bool?());
      this.Part<GaldaZoTextBox>(new bool?());
      this.Part<GaldaZoPanelPresenter>(new bool?());
      this.Part<GaldaZoPanelValidationSummary>(new bool?());
    }
  }
}
