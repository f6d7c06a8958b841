/*
 * Registers design-time metadata for three input controls and two related types, all named by
 * string. The hook marks which types are main, part or hidden, and places chosen properties under
 * the property grid's Common or Appearance category. It also tells the Items collection editor
 * which item type to offer. Each main control gets a nested initializer through FeatureAttribute:
 * when the designer creates an instance, the initializer runs the base defaults first and then
 * writes a fixed Height and Width.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;

namespace C1.Xaml.Input.Design
{
    /// <summary>
    /// Supplies its entries through the hook the base class calls. Controls are named by short type
    /// name, while NewItemTypesAttribute gets the namespace-qualified item type.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Default size for a new C1MultiSelect, applied by the designer because FeatureAttribute
        /// links this class to that control.
        /// </summary>
        private class MultiSelectInitializer : DefaultInitializer
        {
            /// <summary>
            /// Calls base first so the standard defaults are in place, then overwrites the size
            /// with Height 50 and Width 250. The values are double literals to match the
            /// double-typed size properties.
            /// </summary>
            public override void InitializeDefaults(ModelItem item)
            {
                base.InitializeDefaults(item);
                item.Properties["Height"].SetValue(50.0);
                item.Properties["Width"].SetValue(250.0);
            }
        }

        /// <summary>
        /// Default size for a new C1CheckList: Height 100 by Width 200, taller and narrower than
        /// the 50 by 250 used by the other two initializers.
        /// </summary>
        private class CheckListInitilizer : DefaultInitializer
        {
            /// <summary>
            /// Same order as the other initializers: base defaults first, then the size values
            /// replace whatever base set for Height and Width.
            /// </summary>
            public override void InitializeDefaults(ModelItem item)
            {
                base.InitializeDefaults(item);
                item.Properties["Height"].SetValue(100.0);
                item.Properties["Width"].SetValue(200.0);
            }
        }

        /// <summary>
        /// Default size for a new C1TagEditor. It uses the same 50 by 250 values as
        /// MultiSelectInitializer but is a separate class, so either can change without affecting
        /// the other.
        /// </summary>
        private class TagEditorInitializer : DefaultInitializer
        {
            public override void InitializeDefaults(ModelItem item)
            {
                base.InitializeDefaults(item);
                item.Properties["Height"].SetValue(50.0);
                item.Properties["Width"].SetValue(250.0);
            }
        }

        /// <summary>
        /// Registration order groups the entries: type roles first, then each control's properties.
        /// Properties not listed here get no category from this table.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // ---- Main ---- //
            Main("C1MultiSelect");
            // Like C1MultiSelect, this control is registered as a main type and gets its own
            // initializer below.
            Main("C1CheckList");
            Main("C1TagEditor");
            // ---- Part ---- //
            Part("C1CheckListItem");
            // ---- NoBrowsable ---- //
            NoBrowsable("C1Tag");

            // Lets the Items collection editor add C1CheckListItem entries, the same type
            // registered above as a part.
            AddCustomAttributes("C1MultiSelect", "Items", new NewItemTypesAttribute("C1.Xaml.Input.C1CheckListItem"));
            // The initializer is given by type, so the designer creates it and calls
            // InitializeDefaults when a C1MultiSelect is first placed.
            AddCustomAttributes("C1MultiSelect", new FeatureAttribute(typeof(MultiSelectInitializer)));
           
            // CategoryAttribute moves the property into the named group of the property grid;
            // binding paths and selection state share Common.
            AddCustomAttributes("C1MultiSelect", "DisplayMemberPath", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "CheckedMemberPath", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "DisabledMemberPath", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectedValuePath", new CategoryAttribute("Common"));

            AddCustomAttributes("C1MultiSelect", "SelectedIndex", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectedItem", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectedItems", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectedValue", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectionMode", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "DisplayMode", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "SelectAllCaption", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "UnSelectAllCaption", new CategoryAttribute("Common"));

            AddCustomAttributes("C1MultiSelect", "MaxDropDownHeight", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "MaxDropDownWidth", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "MaxHeaderItems", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "PlaceHolder", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "Text", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "Separator", new CategoryAttribute("Common"));
            AddCustomAttributes("C1MultiSelect", "AutoCompleteMode", new CategoryAttribute("Common"));

            // Visual options are grouped under Appearance instead of Common.
            AddCustomAttributes("C1MultiSelect", "CaptionStyle", new CategoryAttribute("Appearance"));
            AddCustomAttributes("C1MultiSelect", "IsHeaderFormatVisible", new CategoryAttribute("Appearance"));
            AddCustomAttributes("C1MultiSelect", "ShowCheckBoxes", new CategoryAttribute("Appearance"));
            AddCustomAttributes("C1MultiSelect", "ShowSelectAll", new CategoryAttribute("Appearance"));
            //-------------------------------------------CheckList-------------------------------------

            AddCustomAttributes("C1CheckList", "Items", new NewItemTypesAttribute("C1.Xaml.Input.C1CheckListItem"));
            // Attaches the 100 by 200 initializer; the Items entry above offers the same item type
            // as for C1MultiSelect.
            AddCustomAttributes("C1CheckList", new FeatureAttribute(typeof(CheckListInitilizer)));

            AddCustomAttributes("C1CheckList", "DisplayMemberPath", new CategoryAttribute("Common"));
            AddCustomAttributes("C1CheckList", "CheckedMemberPath", new CategoryAttribute("Common"));
            AddCustomAttributes("C1CheckList", "DisabledMemberPath", new CategoryAttribute("Common"));

            // Only these three selection properties are categorized for C1CheckList; SelectedIndex
            // and SelectedValue are not placed here, unlike for C1MultiSelect.
            AddCustomAttributes("C1CheckList", "SelectedItem", new CategoryAttribute("Common"));
            AddCustomAttributes("C1CheckList", "SelectedItems", new CategoryAttribute("Common"));
            AddCustomAttributes("C1CheckList", "SelectionMode", new CategoryAttribute("Common"));

            AddCustomAttributes("C1CheckList", "SelectAllCaption", new CategoryAttribute("Common"));
            AddCustomAttributes("C1CheckList", "UnSelectAllCaption", new CategoryAttribute("Common"));

            AddCustomAttributes("C1CheckList", "CaptionStyle", new CategoryAttribute("Appearance"));
            AddCustomAttributes("C1CheckList", "ShowCheckBoxes", new CategoryAttribute("Appearance"));
            AddCustomAttributes("C1CheckList", "ShowSelectAll", new CategoryAttribute("Appearance"));

            //-------------------------------------------TagEditor---------------------------------
            AddCustomAttributes("C1TagEditor", new FeatureAttribute(typeof(TagEditorInitializer)));

            // C1TagEditor has no Items entry; its string and tag properties go to Common.
            AddCustomAttributes("C1TagEditor", "DisplayMode", new CategoryAttribute("Common"));
            AddCustomAttributes("C1TagEditor", "PlaceHolder", new CategoryAttribute("Common"));
            AddCustomAttributes("C1TagEditor", "Separator", new CategoryAttribute("Common"));
            AddCustomAttributes("C1TagEditor", "Text", new CategoryAttribute("Common"));
            AddCustomAttributes("C1TagEditor", "Tag", new CategoryAttribute("Common"));

            // TagStyle is the only property of this control placed under Appearance.
            AddCustomAttributes("C1TagEditor", "TagStyle", new CategoryAttribute("Appearance"));

            //--------------------------------------C1Tag--------------------------------------
          
            AddCustomAttributes("C1Tag", "IsEditable", new CategoryAttribute("Common"));
            AddCustomAttributes("C1Tag", "IsEditable", new CategoryAttribute("Common"));
            AddCustomAttributes("C1Tag", "IsTagEditable", new CategoryAttribute("Common"));
        }
    }
}
