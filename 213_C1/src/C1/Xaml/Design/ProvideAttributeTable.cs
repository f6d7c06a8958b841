/*
 * Builds the designer metadata for the C1 XAML controls. It first classifies each control by name
 * with the base helpers Main, Part, Panel, NoBrowsable and BasicBlendOnly. AddCustomAttributes
 * then attaches property categories, editors, string type converters, new-item types and designer
 * features. The nested classes supply those features: default initializers for a new progress bar
 * and a new tab control, a selection task that makes a selected tab item current, and a parent
 * adapter for tab items. Every tab type is found at run time by its simple name in the assembly
 * that GetC1ControlAssembly returns.
 */
using System;
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using C1.Xaml;
using C1.Design;
using Windows.UI.Xaml;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using System.Reflection;
using System.Linq;
using Windows.UI.Xaml.Controls;
using System.Windows.Controls;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing.Tools;

namespace C1.Xaml.Design
{
    /// <summary>
    /// Control and property names are all passed as plain strings, so the compiler cannot check
    /// them against the control types; a misspelled name is not caught when this builds.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Runs every registration in one straight sequence. Some types are named by more than one
        /// helper: C1HeaderedContentControl is passed to Main near the top and to NoBrowsable as
        /// the very last call.
        /// </summary>
        protected override void AttributeTableHook()
        {
            Panel("C1DockPanel");
            BasicBlendOnly("C1Separator");
            // This single instance is reused for every property placed in "Common Properties". The
            // C1ListBox registrations below use a separate group named "Common", which is a
            // different category name.
            var categoryAttrCommon = new CategoryAttribute("Common Properties");
            AddCustomAttributes("C1Separator", "Orientation", categoryAttrCommon);
            // BrowsableAttribute.No keeps FirstLevelTemplate out of the property browser for
            // C1Separator.
            AddCustomAttributes("C1Separator", "FirstLevelTemplate", BrowsableAttribute.No);

            Main("C1DateTimeSelector");
            Main("C1DateSelector");
            Main("C1TimeSelector");
            Main("C1BrushBuilder");
            Main("C1UniformGrid");
            Main("C1ValidationDecorator");
            Main("C1WrapPanel");
            Main("C1HeaderedContentControl");
            // EditorBrowsableState.Advanced marks a property as advanced rather than removing it.
            // This one instance is shared by ItemStyle, PointerStyle and MarkStyle below.
            var editorBrowsableAttr = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);
            //HeaderedContentControl
            AddCustomAttributes("C1HeaderedContentControl", "Header", categoryAttrCommon);
            // StringConverter makes a Header value entered in the property grid be taken as plain
            // text; the same pairing is used for C1TabItem, C1TreeViewItem, C1MenuItem and the
            // radial items.
            AddCustomAttributes("C1HeaderedContentControl", "Header", new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes("C1HeaderedContentControl", "HorizontalHeaderAlignment", CategoryAttribute.Layout);
            AddCustomAttributes("C1HeaderedContentControl", "VerticalHeaderAlignment", CategoryAttribute.Layout);
            // The five HeaderFont* properties are grouped under "Text (Header)", and each call
            // creates its own CategoryAttribute with that name.
            AddCustomAttributes("C1HeaderedContentControl", "HeaderFontFamily", new CategoryAttribute("Text (Header)"));
            AddCustomAttributes("C1HeaderedContentControl", "HeaderFontSize", new CategoryAttribute("Text (Header)"));
            AddCustomAttributes("C1HeaderedContentControl", "HeaderFontStretch", new CategoryAttribute("Text (Header)"));
            AddCustomAttributes("C1HeaderedContentControl", "HeaderFontStyle", new CategoryAttribute("Text (Header)"));
            AddCustomAttributes("C1HeaderedContentControl", "HeaderFontWeight", new CategoryAttribute("Text (Header)"));
            //DateTimeSelectorAttributes
            AddCustomAttributes("C1DateTimeSelector", new DefaultBindingPropertyAttribute("SelectedDate"));
            // Type-level attributes take no property name. Here the DefaultBindingProperty names
            // SelectedDate and the DefaultEvent names SelectedDateChanged for the whole control.
            AddCustomAttributes("C1DateTimeSelector", new DefaultEventAttribute("SelectedDateChanged"));
            // MaxDate, SelectedDate and MinDate get EmptyEditor, so their inline editor in the
            // property grid is the "EmptyEditorTemplate" template rather than the default editor
            // for the property type.
            AddCustomAttributes("C1DateTimeSelector", "MaxDate", categoryAttrCommon, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes("C1DateTimeSelector", "SelectedDate", categoryAttrCommon, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes("C1DateTimeSelector", "MinDate", categoryAttrCommon, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes("C1DateTimeSelector", "DateFormat", categoryAttrCommon);
            AddCustomAttributes("C1DateTimeSelector", "EditMode", categoryAttrCommon);
            //DateSelectorAttributes
            AddCustomAttributes("C1DateSelector", new DefaultBindingPropertyAttribute("SelectedDate"));
            // C1DateSelector is given two DefaultBindingPropertyAttribute values, SelectedDate
            // here and SelectedTime a few calls later.
            AddCustomAttributes("C1DateSelector", "SelectedDate", categoryAttrCommon, PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes("C1DateSelector", "FirstYear", categoryAttrCommon);
            AddCustomAttributes("C1DateSelector", "LastYear", categoryAttrCommon);
            AddCustomAttributes("C1DateSelector", "ItemStyle", editorBrowsableAttr);
            AddCustomAttributes("C1DateSelector", new DefaultBindingPropertyAttribute("SelectedTime"));
            AddCustomAttributes("C1DateSelector", "SelectedTime", categoryAttrCommon);
            AddCustomAttributes("C1DateSelector", "ItemStyle", editorBrowsableAttr);
            //Other
            BasicBlendOnly("C1LayoutTransformer");
            // These types take a second helper after the Main call above: C1UniformGrid and
            // C1WrapPanel go to Panel, and C1ValidationDecorator goes to Part.
            Panel("C1UniformGrid");
            Part("C1ValidationDecorator");
            Panel("C1WrapPanel");
            Part("C1LayoutRounder");
            Part("C1LinePanel");

            // Watermark on the text box base gets UntypedStringEditor as its PropertyValueEditor.
            // The same editor is attached to C1NumericBox's Watermark below, together with a Text
            // category.
            Main("C1TextBoxBase");
            AddCustomAttributes("C1TextBoxBase", "Watermark",
                    new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)));
            Main("C1MaskedTextBox");
            Main("C1MaskedTextBox");
            // C1NumericBox properties are sorted into the Behavior, Text, Data and Appearance
            // groups, and each call creates a new CategoryAttribute.
            Main("C1NumericBox");
            // C1NumericBox
            AddCustomAttributes("C1NumericBox",
                    new DescriptionAttribute("Represents a numeric editor that allows you to display and edit numeric values in many formats."));
            // SelectionStart and SelectionLength are hidden from the property browser, so only the
            // remaining editing properties are shown for this control.
            AddCustomAttributes("C1NumericBox",
                    "SelectionStart", BrowsableAttribute.No);
            AddCustomAttributes("C1NumericBox",
                    "SelectionLength", BrowsableAttribute.No);
            // Behavior
            AddCustomAttributes("C1NumericBox",
                    "Delay", new CategoryAttribute("Behavior"));
            AddCustomAttributes("C1NumericBox",
                    "HandleUpDownKeys", new CategoryAttribute("Behavior"));
            AddCustomAttributes("C1NumericBox",
                    "Interval", new CategoryAttribute("Behavior"));
            // Text
            AddCustomAttributes("C1NumericBox",
                    "Format", new CategoryAttribute("Text"));
            AddCustomAttributes("C1NumericBox",
                    "IsReadOnly", new CategoryAttribute("Text"));
            AddCustomAttributes("C1NumericBox",
                    "TextAlignment", new CategoryAttribute("Text"));
            // The attribute arguments are a list, so one call can give Watermark both a category
            // and an editor.
            AddCustomAttributes("C1NumericBox",
                    "Watermark", new CategoryAttribute("Text"),
                    new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)));
            // Data
            AddCustomAttributes("C1NumericBox",
                    "AllowNull", new CategoryAttribute("Data"));
            // AllowNull, Increment, Minimum, Maximum, RangeValidationMode and Value all go to the
            // Data group.
            AddCustomAttributes("C1NumericBox",
                    "Increment", new CategoryAttribute("Data"));
            AddCustomAttributes("C1NumericBox",
                    "Minimum", new CategoryAttribute("Data"));
            AddCustomAttributes("C1NumericBox",
                    "Maximum", new CategoryAttribute("Data"));
            AddCustomAttributes("C1NumericBox",
                    "RangeValidationMode", new CategoryAttribute("Data"));
            AddCustomAttributes("C1NumericBox",
                    "Value", new CategoryAttribute("Data"));
            // Appearance
            AddCustomAttributes("C1NumericBox",
                    "ShowButtons", new CategoryAttribute("Appearance"));

            // C1ListBox
            Main("C1ListBox", false);
            // The list controls pass an explicit boolean to Main, Part and NoBrowsable. Only
            // C1ItemsControl gets true, and calls elsewhere in this method omit the argument.
            Part("C1ListBoxItem", false);
            NoBrowsable("C1ListViewer", false);
            NoBrowsable("C1ListViewerPanel", false);
            NoBrowsable("C1TileListBoxPanel", false);
            NoBrowsable("C1ItemsControl", true);

            Main("C1TileListBox", false);

            AddCustomAttributes("C1ListBox",
                    new DescriptionAttribute("Represents a list of items which can be zoomed."));
            // NewItemTypesAttribute lists the types the collection editor offers for Items, given
            // as full type-name strings; here the only choice is C1ListBoxItem.
            AddCustomAttributes("C1ListBox",
                    "Items",
                    new NewItemTypesAttribute("C1.Xaml.C1ListBoxItem"));
            // Common
            AddCustomAttributes("C1ListBox",
                    "ItemWidth", new CategoryAttribute("Common"));
            // The sizing, preview, orientation, viewport and zoom properties of C1ListBox all go
            // to the "Common" group.
            AddCustomAttributes("C1ListBox",
                    "ItemHeight", new CategoryAttribute("Common"));
            AddCustomAttributes("C1ListBox",
                    "PreviewItemTemplate", new CategoryAttribute("Common"));
            AddCustomAttributes("C1ListBox",
                    "Orientation", new CategoryAttribute("Common"));
            AddCustomAttributes("C1ListBox",
                    "RefreshWhileScrolling", new CategoryAttribute("Common"));
            AddCustomAttributes("C1ListBox",
                    "ViewportGap", new CategoryAttribute("Common"));
            AddCustomAttributes("C1ListBox",
                    "ViewportPreviewGap", new CategoryAttribute("Common"));
            AddCustomAttributes("C1ListBox",
                    "Zoom", new CategoryAttribute("Common"));
            AddCustomAttributes("C1ListBox",
                    "MinZoom", new CategoryAttribute("Common"));
            AddCustomAttributes("C1ListBox",
                    "MaxZoom", new CategoryAttribute("Common"));
            AddCustomAttributes("C1ListBox",
                    "ZoomMode", new CategoryAttribute("Common"));
            // Appearance
            AddCustomAttributes("C1ListBox",
                    "VerticalScrollBarVisibility", new CategoryAttribute("Appearance"));
            // Both scroll bar visibility properties go to Appearance.
            AddCustomAttributes("C1ListBox",
                    "HorizontalScrollBarVisibility", new CategoryAttribute("Appearance"));

            Main("C1GridSplitter");

            Main("C1RangeSlider");
            Main("C1HyperlinkButton");
            // ClickMode is hidden from the property browser for C1HyperlinkButton.
            AddCustomAttributes("C1HyperlinkButton", "ClickMode", BrowsableAttribute.No);
            Main("C1DropDownButton");
            Main("C1DropDown");

            // The seven drop-down direction and size properties go to the standard Layout
            // category, while IsDropDownOpen and AutoClose go to Common Properties.
            AddCustomAttributes("C1DropDownButton", "DropDownDirection", CategoryAttribute.Layout);
            AddCustomAttributes("C1DropDownButton", "DropDownHeight", CategoryAttribute.Layout);
            AddCustomAttributes("C1DropDownButton", "DropDownWidth", CategoryAttribute.Layout);
            AddCustomAttributes("C1DropDownButton", "MaxDropDownHeight", CategoryAttribute.Layout);
            AddCustomAttributes("C1DropDownButton", "MaxDropDownWidth", CategoryAttribute.Layout);
            AddCustomAttributes("C1DropDownButton", "MinDropDownHeight", CategoryAttribute.Layout);
            AddCustomAttributes("C1DropDownButton", "MinDropDownWidth", CategoryAttribute.Layout);
            AddCustomAttributes("C1DropDownButton", "IsDropDownOpen", categoryAttrCommon);
            AddCustomAttributes("C1DropDownButton", "AutoClose", categoryAttrCommon);
            // ShowButton is registered on C1DropDown, not on C1DropDownButton.
            AddCustomAttributes("C1DropDown", "ShowButton", categoryAttrCommon);

            Main("C1TabControl");
            AddCustomAttributes("C1TabControl", "Items",
                new NewItemTypesAttribute("C1.Xaml.C1TabItem"));
            // FeatureAttribute attaches the nested C1TabControlInitializer, which seeds a first
            // tab when the designer creates a new C1TabControl. It also attaches TabParentAdapter,
            // which decides which children the tab control accepts and which item is selected.
            AddCustomAttributes("C1TabControl", new FeatureAttribute(typeof(C1TabControlInitializer)));
            AddCustomAttributes("C1TabControl", new FeatureAttribute(typeof(TabParentAdapter)));

            Part("C1TabItem");
            AddCustomAttributes("C1TabItem", "Header", new TypeConverterAttribute(typeof(StringConverter)));
            // The selection task provider is attached to C1TabItem, not to the tab control,
            // because it acts when a tab item is selected.
            AddCustomAttributes("C1TabItem", new FeatureAttribute(typeof(TabItemPrimarySelectionTaskProvider)));
            Part("C1TabItemBorder");
            Part("C1TabItemPresenter");
            Part("C1TabPanel");

            Panel("C1RadialPanel");
            Part("C1RadialMenuItem");
            AddCustomAttributes("C1RadialMenuItem", "Header", categoryAttrCommon);
            AddCustomAttributes("C1RadialMenuItem", "Header", new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes("C1RadialMenuItem", "Icon", categoryAttrCommon);
            AddCustomAttributes("C1RadialMenuItem", "ToolTip", categoryAttrCommon);
            AddCustomAttributes("C1RadialMenuItem", "ToolTip", new TypeConverterAttribute(typeof(StringConverter)));
            // Items of a radial menu item can be either nested C1RadialMenuItem or
            // C1RadialColorItem entries.
            AddCustomAttributes("C1RadialMenuItem", "Items",
                    new NewItemTypesAttribute("C1.Xaml.C1RadialMenuItem", "C1.Xaml.C1RadialColorItem"));
            // DesignerSerializationVisibility.Hidden keeps CheckArc, OuterArc and ExpandArc out of
            // the markup the designer writes.
            AddCustomAttributes("C1RadialMenuItem", "CheckArc", DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes("C1RadialMenuItem", "OuterArc", DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes("C1RadialMenuItem", "ExpandArc", DesignerSerializationVisibilityAttribute.Hidden);
            Part("C1RadialColorItem");
            // The color and numeric radial items hide their inherited Header and Icon at design
            // time and show their own value properties under Common Properties instead.
            AddCustomAttributes("C1RadialColorItem", "Header", new DesignTimeVisibleAttribute(false));
            AddCustomAttributes("C1RadialColorItem", "Icon", new DesignTimeVisibleAttribute(false));
            AddCustomAttributes("C1RadialColorItem", "Brush", categoryAttrCommon);
            // Brush and Color, like ToolTip, take a StringConverter so they can be entered as
            // text.
            AddCustomAttributes("C1RadialColorItem", "Brush", new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes("C1RadialColorItem", "Color", categoryAttrCommon);
            AddCustomAttributes("C1RadialColorItem", "Color", new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes("C1RadialColorItem", "ToolTip", categoryAttrCommon);
            AddCustomAttributes("C1RadialColorItem", "ToolTip", new TypeConverterAttribute(typeof(StringConverter)));
            // New children of a color item are offered as Brush or Color values rather than as
            // menu items.
            AddCustomAttributes("C1RadialColorItem", "Items",
                    new NewItemTypesAttribute("Windows.UI.Xaml.Media.Brush", "Windows.UI.Color"));
            Part("C1RadialSlider");
            Part("C1RadialNumericItem");
            AddCustomAttributes("C1RadialNumericItem", "Header", new DesignTimeVisibleAttribute(false));
            AddCustomAttributes("C1RadialNumericItem", "Icon", new DesignTimeVisibleAttribute(false));
            AddCustomAttributes("C1RadialNumericItem", "Value", categoryAttrCommon);
            AddCustomAttributes("C1RadialNumericItem", "Minimum", categoryAttrCommon);
            AddCustomAttributes("C1RadialNumericItem", "Maximum", categoryAttrCommon);
            AddCustomAttributes("C1RadialNumericItem", "Interval", categoryAttrCommon);
            AddCustomAttributes("C1RadialNumericItem", "GaugeStartAngle", categoryAttrCommon);
            AddCustomAttributes("C1RadialNumericItem", "MarkStartAngle", categoryAttrCommon);
            AddCustomAttributes("C1RadialNumericItem", "MarkEndAngle", categoryAttrCommon);
            AddCustomAttributes("C1RadialNumericItem", "PointerStyle", editorBrowsableAttr);
            AddCustomAttributes("C1RadialNumericItem", "MarkStyle", editorBrowsableAttr);
            AddCustomAttributes("C1RadialNumericItem", "ToolTip", categoryAttrCommon);
            AddCustomAttributes("C1RadialNumericItem", "ToolTip", new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes("C1RadialNumericItem", "Items",
                    new NewItemTypesAttribute("System.double"));
            // The radial presenters are passed to NoBrowsable together with the visible
            // C1RadialMenu below.
            NoBrowsable("C1RadialColorItemsPresenter");
            NoBrowsable("C1RadialMenuItemsPresenter");
            NoBrowsable("C1RadialBackgroundPresenter");
            Main("C1RadialMenu");
            // The top-level radial menu offers only C1RadialMenuItem as a new child; color and
            // numeric items are reached through a menu item's own Items.
            AddCustomAttributes("C1RadialMenu", "Items",
                new NewItemTypesAttribute("C1.Xaml.C1RadialMenuItem"));

            Main("C1TreeView");
            Part("C1TreeViewItem");
            // Both C1TreeViewItem and C1TreeView offer C1TreeViewItem as the new child type, which
            // lets tree nodes nest to any depth.
            AddCustomAttributes("C1TreeViewItem", "Items",
                new NewItemTypesAttribute("C1.Xaml.C1TreeViewItem"));
            AddCustomAttributes("C1TreeViewItem", "Header", new TypeConverterAttribute(typeof(StringConverter)));

            AddCustomAttributes("C1TreeView", "Items",
                new NewItemTypesAttribute("C1.Xaml.C1TreeViewItem"));

            Main("C1ScrollViewer");
            Main("C1ProgressBar");
            // The feature attaches C1ProgressBarDefaults, which runs when a new C1ProgressBar is
            // created in the designer.
            AddCustomAttributes("C1ProgressBar", new FeatureAttribute(typeof(C1ProgressBarDefaults)));

            Main("C1ProgressIndicator");

            Main("C1Menu");
            Part("C1MenuItem");

            AddCustomAttributes("C1MenuItem", "Header", new TypeConverterAttribute(typeof(StringConverter)));
            // The menu and its items accept the same two child types, so separators can appear at
            // any menu level.
            AddCustomAttributes("C1MenuItem", "Items",
                    new NewItemTypesAttribute("C1.Xaml.C1MenuItem", "C1.Xaml.C1Separator"));
            AddCustomAttributes("C1Menu", "Items",
                    new NewItemTypesAttribute("C1.Xaml.C1MenuItem", "C1.Xaml.C1Separator"));

            Main("C1ContextMenu");

            // These internal building blocks of the tree view and other controls are passed to
            // NoBrowsable.
            NoBrowsable("C1Icon");
            NoBrowsable("C1TreeViewExpandButton");
            NoBrowsable("C1TreeViewLinePanel");
            NoBrowsable("C1TreeViewLine");
            NoBrowsable("C1HierarchicalPresenter");
            NoBrowsable("C1SlideContentControl");
            // This follows the Main call and the Header and HeaderFont* registrations made for
            // C1HeaderedContentControl at the top of the method.
            NoBrowsable("C1HeaderedContentControl");
        }
        /// <summary>
        /// Default initializer attached to C1ProgressBar through FeatureAttribute.
        /// </summary>
        internal class C1ProgressBarDefaults : DefaultInitializer
        {
            public C1ProgressBarDefaults()
            {
            }
            /// <summary>
            /// Applies the base defaults first, then clears Height, so the new progress bar has no
            /// Height value set on the item.
            /// </summary>
            public override void InitializeDefaults(ModelItem item)
            {
                base.InitializeDefaults(item);
                item.Properties["Height"].ClearValue();
            }
        }
        class C1TabControlInitializer : DefaultInitializer
        {
            /// <summary>
            /// Uses the overload that takes an EditingContext, which ModelFactory.CreateItem needs
            /// to create the child item.
            /// </summary>
            public override void InitializeDefaults(ModelItem tabControl, EditingContext context)
            {

                // A tab control that already has items is left alone, so only an empty control
                // gets a seed tab, and the seeding does not repeat.
                if (tabControl.Content.Collection.Count > 0) return;

                // Create C1TabItem
                TypeIdentifier tabItemType = new TypeIdentifier("C1.Xaml.C1TabItem");
                // The tab item type is identified by its full name string rather than by a CLR
                // type, and the model item is created through the editing context.
                ModelItem tabItem = ModelFactory.CreateItem(context, tabItemType);

                // Set Header of C1TabItem as "TabItem"
                tabItem.Properties[new PropertyIdentifier(tabItemType, "Header")].SetValue("TabItem");

                // Add C1TabItem to the C1TabControl
                tabControl.Content.Collection.Add(tabItem);
            }
        }
        class TabItemPrimarySelectionTaskProvider : PrimarySelectionTaskProvider
        {
            /// <summary>
            /// Makes a selected C1TabItem the current tab of its parent C1TabControl. Each check
            /// below returns early when the item does not fit.
            /// </summary>
            protected override void Activate(ModelItem item)
            {
                base.Activate(item);
                // Both tab types are found by simple Name among the DefinedTypes of the assembly
                // that GetC1ControlAssembly returns for this designer assembly.
                var tabControlType = GetC1ControlAssembly(this.GetType().Assembly);
                var c1TabCtrlType = tabControlType.DefinedTypes.FirstOrDefault(t => t.Name == "C1TabControl");
                var c1TabItemType = tabControlType.DefinedTypes.FirstOrDefault(t => t.Name == "C1TabItem");
                // A root item has no parent tab control to update.
                if (item.Parent == null)
                    return;

                // The parent's type is matched by short name in the control assembly; a parent
                // whose type is not defined there ends the method.
                var childType = tabControlType.DefinedTypes.FirstOrDefault(t => t.Name == ((TypeIdentifier)item.Parent.ItemType).Name);
                if (childType == null)
                    return;
                // Only parents whose type derives from C1TabControl go on.
                if (!c1TabCtrlType.IsAssignableFrom(childType))
                {
                    return;
                }
                // Then the full names must match exactly: the parent must be C1TabControl itself
                // and the item C1TabItem itself. A subclass that passed the check above still
                // stops here.
                if (!(item.Parent.ItemType.FullName == c1TabCtrlType.FullName && item.ItemType.FullName == c1TabItemType.FullName))
                {
                    return;
                }
                // Selecting, for example, the second C1TabItem in the designer therefore writes
                // that item into the parent's SelectedItem property.
                item.Parent.Properties["SelectedItem"].SetValue(item);
            }
        }

        class TabParentAdapter : ItemsControlParentAdapter<Windows.UI.Xaml.Controls.ItemsControl>
        {
            /// <summary>
            /// Returns the selected item only when the control's runtime type is exactly
            /// C1TabControl; any other ItemsControl, including a subclass, gets null. The type is
            /// known only through reflection, so SelectedItem is read through dynamic.
            /// </summary>
            protected override object FindSelectedItem(Windows.UI.Xaml.Controls.ItemsControl itemControl)
            {
                var tabControlType = GetC1ControlAssembly(this.GetType().Assembly);
                var c1TabCtrlType = tabControlType.DefinedTypes.FirstOrDefault(t => t.Name == "C1TabControl");
                var type = itemControl.GetType();
                if (type != c1TabCtrlType)
                {
                    return null;
                }
                // The type was matched exactly above, so ChangeType returns the same object
                // unchanged.
                var tabCtrl = Convert.ChangeType(itemControl, c1TabCtrlType);

                return ((dynamic)tabCtrl).SelectedItem;
            }

            /// <summary>
            /// Accepts a child type when the C1TabItem type, looked up by name, is assignable from
            /// it, so C1TabItem and types derived from it can be placed in the tab control.
            /// </summary>
            protected override bool IsItemAssignableFrom(System.Type childType)
            {
                var tabControlType = GetC1ControlAssembly(this.GetType().Assembly);
                return tabControlType.DefinedTypes.FirstOrDefault(t => t.Name == "C1TabItem").IsAssignableFrom(childType);
            }
        }
    }
}
