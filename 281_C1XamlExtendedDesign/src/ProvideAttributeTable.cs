/*
 * Registers design-time metadata for the extended controls: the overridden hook hands each control
 * type to the base class's Main, Part or NoBrowsable helper, then attaches designer attributes to
 * chosen types or members.
 */
using C1.Xaml.Extended;
using C1.Xaml.Extended.Design;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Windows.UI;

internal class VersionInfo
{
    internal const string Version = "20202.629";
}
namespace C1.Xaml.Extended.Design
{
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
        protected override void AttributeTableHook()
        {
            # region C1Book
            Main<C1Book>();

            // The expression picks the Items property, so NewItemTypesAttribute is placed on that
            // member and the designer's collection editor offers C1BookItem as the type to add.
            Expression<Func<C1Book, object>> c1Book = t => t.Items;
            AddCustomAttributes(c1Book,
                new NewItemTypesAttribute(typeof(C1BookItem))
            );
            # endregion
            
            # region C1BookHalfSpan
            Part<C1BookHalfSpan>();
            # endregion

            # region C1BookItem
            Part<C1BookItem>();
            # endregion

            #region C1ColorButton
            Part<C1ColorButton>();
            #endregion

            # region C1HexColorBox
            Main<C1HexColorBox>();

            // DefaultBindingPropertyAttribute names the property used by default for data binding.
            // The lambda supplies that name, so renaming the property causes a build error rather
            // than leaving a stale string.
            AddCustomAttributes<C1HexColorBox>(
                new DefaultBindingPropertyAttribute(GetMemberName<C1HexColorBox>(hc => hc.Color))
            );
      
            #endregion

            # region C1SpectrumColorPicker
            Main<C1SpectrumColorPicker>();

            AddCustomAttributes<C1SpectrumColorPicker>(
                new DefaultBindingPropertyAttribute(GetMemberName<C1SpectrumColorPicker>(scp => scp.Color))
            );
            #endregion

            #region C1SpectrumPad
            NoBrowsable<C1SpectrumPad>();
            #endregion

            #region C1ColorPicker
            Main<C1ColorPicker>();

            // Unlike the hex box and spectrum picker, this control binds by default through
            // SelectedColor rather than Color.
            AddCustomAttributes<C1ColorPicker>(
                new DefaultBindingPropertyAttribute(GetMemberName<C1ColorPicker>(cp => cp.SelectedColor))
            );
            #endregion

            # region C1BasicColorPickerPart
            Part<C1BasicColorPickerPart>();
            # endregion

            # region C1AdvancedColorPickerPart
            Part<C1AdvancedColorPickerPart>();
            # endregion

    }
    }
}
