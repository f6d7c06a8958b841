/*
 * Supplies design-time metadata for the book, hex color box and color picker controls by
 * overriding AttributeTableHook, which passes each type to Main, Part or NoBrowsable and attaches
 * attribute instances to whole types or chosen members.
 */
using Microsoft.Windows.Design.PropertyEditing;
using System.ComponentModel;

namespace C1.Xaml.Extended.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // C1Book
            this.Main<C1Book>();
            // NewItemTypesAttribute on Items makes C1BookItem the type the designer offers when
            // adding entries to that collection.
            this.AddCustomAttributes<C1Book>(b => b.Items, new NewItemTypesAttribute(typeof(C1BookItem)));
            this.Part<C1BookHalfSpan>();
            this.Part<C1BookItem>();

            //C1ColorButton
            this.Part<C1ColorButton>();

            // C1HexColorBox
            this.Main<C1HexColorBox>();
            // DefaultBindingPropertyAttribute names Color as the default binding property; the two
            // picker classes below do the same with Color or SelectedColor.
            this.AddCustomAttributes<C1HexColorBox>(new DefaultBindingPropertyAttribute(GetMemberName<C1HexColorBox>(hc => hc.Color)));

            //C1SpectrumColorPicker
            this.Main<C1SpectrumColorPicker>();
            this.NoBrowsable<C1SpectrumPad>();
            this.AddCustomAttributes<C1SpectrumColorPicker>( new DefaultBindingPropertyAttribute(GetMemberName<C1SpectrumColorPicker>(scp => scp.Color)));

            //C1ColorPicker
            this.Main<C1ColorPicker>();
            this.AddCustomAttributes<C1ColorPicker>(new DefaultBindingPropertyAttribute(GetMemberName<C1ColorPicker>(cp => cp.SelectedColor)));
            this.Part<C1BasicColorPickerPart>();
            this.Part<C1AdvancedColorPickerPart>();
        }
    }
}
