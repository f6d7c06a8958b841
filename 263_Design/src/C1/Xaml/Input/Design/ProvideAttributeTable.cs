/*
 * Supplies design-time metadata for the input controls to the XAML designer. The
 * AttributeTableHook override registers the multi-select, check list and tag editor controls and
 * their item types through base-class helpers. It then attaches attributes one at a time:
 * CategoryAttribute places properties in the "Common" or "Appearance" group of the property grid,
 * NewItemTypesAttribute sets what the Items collection editor can add, and FeatureAttribute links
 * each main control to a nested DefaultInitializer. Each initializer gives a newly created
 * instance a fixed starting Height and Width.
 */
using C1.UWP.Input;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using System.ComponentModel;
using Windows.UI.Xaml;
namespace C1.Xaml.Input.Design
{
    /// <summary>
    /// Everything this table contributes is declared inside the AttributeTableHook override, and
    /// the class keeps no state of its own.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Each AddCustomAttributes call pairs one control type with one attribute; a lambda picks
        /// the property that gets it, and calls without a lambda attach the attribute to the type
        /// itself.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Type-level registrations come first, one per control; C1CheckListItem and C1Tag are
            // registered through Part and NoBrowsable instead of Main.
            Main<C1MultiSelect>();
            Main<C1CheckList>();
            Main<C1TagEditor>();
            Part<C1CheckListItem>();
            NoBrowsable<C1Tag>();
            // Limits the Items collection editor to creating C1CheckListItem entries, the same
            // type registered above through Part.
            AddCustomAttributes<C1MultiSelect>(x => x.Items, new NewItemTypesAttribute(typeof(C1CheckListItem)));
            // Ties MultiSelectInitializer to C1MultiSelect, so the designer calls its
            // InitializeDefaults when a new instance is created on the design surface.
            AddCustomAttributes<C1MultiSelect>(new FeatureAttribute(typeof(MultiSelectInitializer)));
            // Properties tagged "Common" appear together in one property-grid group, and the
            // category string must match exactly to land in that group.
            AddCustomAttributes<C1MultiSelect>(x => x.DisplayMemberPath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.CheckedMemberPath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.DisabledMemberPath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectedValuePath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectedIndex, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectedItem, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectedItems, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectedValue, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectionMode, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.DisplayMode, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.SelectAllCaption, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.UnSelectAllCaption, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.MaxDropDownHeight, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.MaxDropDownWidth, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.MaxHeaderItems, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.PlaceHolder, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.Text, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.Separator, new CategoryAttribute("Common"));
            AddCustomAttributes<C1MultiSelect>(x => x.AutoCompleteMode, new CategoryAttribute("Common"));
            // Style and visibility options are grouped under Appearance rather than Common.
            AddCustomAttributes<C1MultiSelect>(x => x.CaptionStyle, new CategoryAttribute("Appearance"));
            AddCustomAttributes<C1MultiSelect>(x => x.IsHeaderFormatVisible, new CategoryAttribute("Appearance"));
            AddCustomAttributes<C1MultiSelect>(x => x.ShowCheckBoxes, new CategoryAttribute("Appearance"));
            AddCustomAttributes<C1MultiSelect>(x => x.ShowSelectAll, new CategoryAttribute("Appearance"));
            // C1CheckList repeats the C1MultiSelect setup with a smaller set of properties, so a
            // property shared by both controls needs a line in each block.
            AddCustomAttributes<C1CheckList>(x => x.Items, new NewItemTypesAttribute(typeof(C1CheckListItem)));
            AddCustomAttributes<C1CheckList>(new FeatureAttribute(typeof(CheckListInitilizer)));
            AddCustomAttributes<C1CheckList>(x => x.DisplayMemberPath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.CheckedMemberPath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.DisabledMemberPath, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.SelectedItem, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.SelectedItems, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.SelectionMode, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.SelectAllCaption, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.UnSelectAllCaption, new CategoryAttribute("Common"));
            AddCustomAttributes<C1CheckList>(x => x.CaptionStyle, new CategoryAttribute("Appearance"));
            AddCustomAttributes<C1CheckList>(x => x.ShowCheckBoxes, new CategoryAttribute("Appearance"));
            AddCustomAttributes<C1CheckList>(x => x.ShowSelectAll, new CategoryAttribute("Appearance"));
            // Unlike the other two controls, no NewItemTypesAttribute is attached for C1TagEditor.
            AddCustomAttributes<C1TagEditor>(new FeatureAttribute(typeof(TagEditorInitializer)));
            AddCustomAttributes<C1TagEditor>(x => x.DisplayMode, new CategoryAttribute("Common"));
            AddCustomAttributes<C1TagEditor>(x => x.PlaceHolder, new CategoryAttribute("Common"));
            AddCustomAttributes<C1TagEditor>(x => x.Separator, new CategoryAttribute("Common"));
            AddCustomAttributes<C1TagEditor>(x => x.Text, new CategoryAttribute("Common"));
            AddCustomAttributes<C1TagEditor>(x => x.Tag, new CategoryAttribute("Common"));
            AddCustomAttributes<C1TagEditor>(x => x.TagStyle, new CategoryAttribute("Appearance"));
            // C1Tag properties get categories even though the type itself goes through NoBrowsable
            // above.
            AddCustomAttributes<C1Tag>(x => x.IsEditable, new CategoryAttribute("Common"));
            AddCustomAttributes<C1Tag>(x => x.IsEditable, new CategoryAttribute("Common"));
            AddCustomAttributes<C1Tag>(x => x.IsTagEditable, new CategoryAttribute("Common"));
        }
        /// <summary>
        /// Gives a C1MultiSelect created in the designer its starting size; the other two
        /// initializers follow the same pattern with their own numbers.
        /// </summary>
        private class MultiSelectInitializer : DefaultInitializer
        {
            // Overridden so we can set a default Height/Width
            public override void InitializeDefaults(ModelItem item)
            {
                // The base defaults are applied first, and then Height and Width are written.
                base.InitializeDefaults(item);
                // The literals are written as doubles to match the double type of Height and
                // Width, which gives a control 250 wide by 50 high.
                item.Properties["Height"].SetValue(50.0);
                item.Properties["Width"].SetValue(250.0);
            }
        }
        private class CheckListInitilizer : DefaultInitializer
        {
            // Overridden so we can set a default Height/Width
            public override void InitializeDefaults(ModelItem item)
            {
                base.InitializeDefaults(item);
                // The check list starts taller and narrower than the other two controls, at 200
                // wide by 100 high.
                item.Properties["Height"].SetValue(100.0);
                item.Properties["Width"].SetValue(200.0);
            }
        }
        private class TagEditorInitializer : DefaultInitializer
        {
            // Overridden so we can set a default Height/Width
            public override void InitializeDefaults(ModelItem item)
            {
                base.InitializeDefaults(item);
                // Uses the same 250 by 50 size as C1MultiSelect, so both controls start with
                // identical dimensions.
                item.Properties["Height"].SetValue(50.0);
                item.Properties["Width"].SetValue(250.0);
            }
        }
    }
}
