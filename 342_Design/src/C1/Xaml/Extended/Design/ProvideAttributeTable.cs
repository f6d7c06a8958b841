/*
 * Overrides the base hook to attach design-time metadata, passing control type names as strings to
 * base helpers; each top-level control is followed by its related types and extra designer
 * attributes.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System.ComponentModel;

namespace C1.Xaml.Extended.Design
{
  /// <summary>
  /// Defines metadata for design time features of Blend and Visual Studio.
  /// </summary>
  public class ProvideAttributeTable : ProvideAttributeTableBase
  {
    /// <summary>
    /// Override AttributeTableHook method to add meta data
    /// </summary>

    protected override void AttributeTableHook()
    {
      Main("C1Book");
      // Lets the designer offer C1BookItem, given by full type name, when adding entries to Items.
      AddCustomAttributes(
        "C1Book", "Items",
        new NewItemTypesAttribute("C1.Xaml.Extended.C1BookItem"));

      Part("C1BookHalfSpan");
      Part("C1BookItem");

      Part("C1ColorButton");

      Main("C1HexColorBox");
      // Makes Color the property a designer binds to by default.
      AddCustomAttributes(
      "C1HexColorBox",
      new DefaultBindingPropertyAttribute("Color"));

      Main("C1SpectrumColorPicker");
      NoBrowsable("C1SpectrumPad");
      AddCustomAttributes(
      "C1SpectrumColorPicker",
      new DefaultBindingPropertyAttribute("Color"));

      Main("C1ColorPicker");
      // Unlike the other pickers, SelectedColor is the default binding target here.
      AddCustomAttributes(
      "C1ColorPicker",
      new DefaultBindingPropertyAttribute("SelectedColor"));

      Part("C1BasicColorPickerPart");
      Part("C1AdvancedColorPickerPart");
    }
  }
}
