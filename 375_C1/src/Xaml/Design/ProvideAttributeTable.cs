/*
 * Registers design-time metadata for the control library's XAML designer. A single override works
 * through the controls family by family. It hands each type to helper registrations in the base
 * class and attaches standard component-model attributes (categories, type converters, editors,
 * browsability, binding and event defaults) to individual properties. Three private nested classes
 * supply designer behavior for the tab control: one seeds a new tab control with a tab, one brings
 * a selected tab into view, and one reports the selected tab to a parent adapter. They are wired
 * in through FeatureAttribute entries added in the same hook.
 */
using System.ComponentModel;
using System.Reflection;
using C1.Design;
using C1.Xaml;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using Media = Windows.UI.Xaml.Media;
using Windows.Foundation;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Controls;
using Windows.UI;

namespace C1.Xaml.Design
{
    /// <summary>
    /// Metadata table whose entries all come from AttributeTableHook; the base class decides when
    /// the hook runs.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Each call names a control type as a generic argument, and property entries select the
        /// property with a lambda. Renaming a property therefore breaks the build here rather than
        /// leaving an entry pointing at a missing name. One type can appear in several calls;
        /// C1HeaderedContentControl, for example, is passed to Common, to AddCustomAttributes and
        /// to NoBrowsable.
        /// </summary>
        protected override void AttributeTableHook()
        {
            Panel<C1DockPanel>();
            BasicBlendOnly<C1Separator>();
            // Places Orientation in the "Common Properties" category of the property grid, while
            // BrowsableAttribute.No on the next line keeps FirstLevelTemplate out of the grid.
            AddCustomAttributes<C1Separator>(x => x.Orientation, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1Separator>(x => x.FirstLevelTemplate, BrowsableAttribute.No);

            Common<C1DateTimeSelector>();
            Common<C1DateSelector>();
            Common<C1TimeSelector>();
            Common<C1BrushBuilder>();
            Common<C1UniformGrid>();
            Common<C1ValidationDecorator>();
            Common<C1WrapPanel>();
            Common<C1HeaderedContentControl>();
            // A single EditorBrowsableAttribute instance with the Advanced state, reused below for
            // ItemStyle on both C1DateSelector and C1TimeSelector, which puts those properties in
            // the advanced part of the property grid.
            EditorBrowsableAttribute EditorBrowsableAttributeHeaderedContentControlHeader = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);
            AddCustomAttributes<C1HeaderedContentControl>(x => x.Header, new CategoryAttribute("Common Properties"));
            // Header is typed as object, so pairing it with a StringConverter lets it be entered
            // in the grid as plain text. The same pairing is used for Header and ToolTip on the
            // tab, radial and menu items below.
            AddCustomAttributes<C1HeaderedContentControl>(x => x.Header, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HorizontalHeaderAlignment, CategoryAttribute.Layout);
            AddCustomAttributes<C1HeaderedContentControl>(x => x.VerticalHeaderAlignment, CategoryAttribute.Layout);
            // All five header font properties share the "Text (Header)" category, which keeps them
            // grouped apart from the control's ordinary text properties.
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HeaderFontFamily, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HeaderFontSize, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HeaderFontStretch, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HeaderFontStyle, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HeaderFontWeight, new CategoryAttribute("Text (Header)"));

            // GetMemberName supplies the name of SelectedDate from a lambda, so the default
            // binding property follows the real property. The default event on the next line is a
            // literal string that the compiler does not check.
            AddCustomAttributes<C1DateTimeSelector>(new DefaultBindingPropertyAttribute(GetMemberName<C1DateTimeSelector>(n => n.SelectedDate)));
            AddCustomAttributes<C1DateTimeSelector>(new DefaultEventAttribute("SelectedDateChanged"));
            // MaxDate, SelectedDate and MinDate each get an editor attribute built from the
            // EmptyEditor type through PropertyValueEditor.CreateEditorAttribute, alongside their
            // category.
            AddCustomAttributes<C1DateTimeSelector>(x => x.MaxDate, new CategoryAttribute("Common Properties"), PropertyValueEditor.CreateEditorAttribute(typeof(C1.Design.EmptyEditor)));
            AddCustomAttributes<C1DateTimeSelector>(x => x.SelectedDate, new CategoryAttribute("Common Properties"), PropertyValueEditor.CreateEditorAttribute(typeof(C1.Design.EmptyEditor)));
            AddCustomAttributes<C1DateTimeSelector>(x => x.MinDate, new CategoryAttribute("Common Properties"), PropertyValueEditor.CreateEditorAttribute(typeof(C1.Design.EmptyEditor)));
            AddCustomAttributes<C1DateTimeSelector>(x => x.DateFormat, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1DateTimeSelector>(x => x.EditMode, new CategoryAttribute("Common Properties"));

            AddCustomAttributes<C1DateSelector>(new DefaultBindingPropertyAttribute(GetMemberName<C1DateSelector>(n => n.SelectedDate)));
            AddCustomAttributes<C1DateSelector>(x => x.SelectedDate, new CategoryAttribute("Common Properties"), PropertyValueEditor.CreateEditorAttribute(typeof(C1.Design.EmptyEditor)));
            AddCustomAttributes<C1DateSelector>(x => x.FirstYear, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1DateSelector>(x => x.LastYear, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1DateSelector>(x => x.ItemStyle, EditorBrowsableAttributeHeaderedContentControlHeader);
            // The time selector binds by default to SelectedTime rather than SelectedDate, and its
            // SelectedTime gets only a category, with no editor.
            AddCustomAttributes<C1TimeSelector>(new DefaultBindingPropertyAttribute(GetMemberName<C1TimeSelector>(n => n.SelectedTime)));
            AddCustomAttributes<C1TimeSelector>(x => x.SelectedTime, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1TimeSelector>(x => x.ItemStyle, EditorBrowsableAttributeHeaderedContentControlHeader);

            BasicBlendOnly<C1LayoutTransformer>();

            Panel<C1UniformGrid>();
            Part<C1ValidationDecorator>();

            Panel<C1WrapPanel>();

            Part<C1LayoutRounder>();
            Part<C1LinePanel>();

            Common<C1TextBoxBase>();
            // The UntypedStringEditor is attached to Watermark on the text box base type, and
            // C1NumericBox receives the same editor on its own Watermark further down.
            AddCustomAttributes<C1TextBoxBase>(x => x.Watermark, new EditorAttribute(typeof(C1.Design.UntypedStringEditor), typeof(PropertyValueEditor)));
            Main<C1MaskedTextBox>();
            Common<C1MaskedTextBox>();
            Main<C1NumericBox>();
            AddCustomAttributes<C1NumericBox>(x => x.Watermark, new EditorAttribute(typeof(C1.Design.UntypedStringEditor), typeof(PropertyValueEditor)));
            // Value becomes the numeric box's default binding property, and the lines after it
            // gather its range, step, format, repeat timing and button options into "Common
            // Properties".
            AddCustomAttributes<C1NumericBox>(new DefaultBindingPropertyAttribute(GetMemberName<C1NumericBox>(n => n.Value)));
            AddCustomAttributes<C1NumericBox>(x => x.Value, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1NumericBox>(x => x.Maximum, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1NumericBox>(x => x.Minimum, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1NumericBox>(x => x.Increment, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1NumericBox>(x => x.Format, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1NumericBox>(x => x.IsReadOnly, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1NumericBox>(x => x.Delay, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1NumericBox>(x => x.Interval, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1NumericBox>(x => x.ShowButtons, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1NumericBox>(x => x.TextAlignment, new CategoryAttribute("Common Properties"));
            Common<C1NumericBox>();

            Main<C1ListBox>(false);
            Part<C1ListBoxItem>(false);
            NoBrowsable<C1ListViewer>(false);
            NoBrowsable<C1ListViewerPanel>(false);
            NoBrowsable<C1TileListBoxPanel>(false);
            NoBrowsable<C1ItemsControl>(true);
            Main<C1TileListBox>(false);
            NoBrowsable<C1ListViewerItem>(true);
            // ZoomEditor is used as the property-grid editor for Zoom, and NewItemTypesAttribute
            // limits the collection editor for Items to C1ListViewerItem.
            AddCustomAttributes<C1ListViewer>(x => x.Zoom, new EditorAttribute(typeof(ZoomEditor), typeof(PropertyValueEditor)));
            AddCustomAttributes<C1ListViewer>(x => x.Items, new NewItemTypesAttribute(typeof(C1ListViewerItem)));


            Main<C1GridSplitter>();
            Main<C1RangeSlider>();

            Main<C1DropDownButton>();
            Main<C1DropDown>();
            // The drop-down direction and its size limits all go to the Layout category, while
            // open state and AutoClose go to "Common Properties".
            AddCustomAttributes<C1DropDownButton>(x => x.DropDownDirection, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.DropDownHeight, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.DropDownWidth, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.MaxDropDownHeight, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.MaxDropDownWidth, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.MinDropDownHeight, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.MinDropDownWidth, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.IsDropDownOpen, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1DropDownButton>(x => x.AutoClose, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1DropDown>(x => x.ShowButton, new CategoryAttribute("Common Properties"));

            Main<C1TabControl>();
            // New tab items added through the collection editor are C1TabItem. The two
            // FeatureAttribute entries after it attach the initializer and parent adapter classes
            // defined at the end of this file.
            AddCustomAttributes<C1TabControl>(x => x.Items, new NewItemTypesAttribute(typeof(C1TabItem)));
            AddCustomAttributes<C1TabControl>(new FeatureAttribute(typeof(C1TabControlInitializer)));
            AddCustomAttributes<C1TabControl>(new FeatureAttribute(typeof(TabParentAdapter)));
            Part<C1TabItem>();
            AddCustomAttributes<C1TabItem>(x => x.Header, new TypeConverterAttribute(typeof(StringConverter)));
            // Tab items get a generic parent adapter and the nested selection task provider, which
            // makes a clicked tab the selected one on the design surface.
            AddCustomAttributes<C1TabItem>(new FeatureAttribute(typeof(ItemParentAdapter<C1TabItem>)));
            AddCustomAttributes<C1TabItem>(new FeatureAttribute(typeof(TabItemPrimarySelectionTaskProvider)));
            Part<C1TabItemBorder>();
            Part<C1TabItemPresenter>();
            Part<C1TabPanel>();

            Panel<C1RadialPanel>();
            Part<C1RadialMenuItem>();
            AddCustomAttributes<C1RadialMenuItem>(x => x.Header, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialMenuItem>(x => x.Header, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1RadialMenuItem>(x => x.Icon, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialMenuItem>(x => x.ToolTip, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialMenuItem>(x => x.ToolTip, new TypeConverterAttribute(typeof(StringConverter)));
            // A radial menu item can hold both menu items and color items, which allows submenus
            // to nest.
            AddCustomAttributes<C1RadialMenuItem>(x => x.Items, new NewItemTypesAttribute(typeof(C1RadialMenuItem), typeof(C1RadialColorItem)));
            // CheckArc, OuterArc and ExpandArc are marked Hidden for designer serialization, so
            // the designer does not write them into the markup.
            AddCustomAttributes<C1RadialMenuItem>(x => x.CheckArc, DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes<C1RadialMenuItem>(x => x.OuterArc, DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes<C1RadialMenuItem>(x => x.ExpandArc, DesignerSerializationVisibilityAttribute.Hidden);
            Part<C1RadialColorItem>();
            // For color items the Header and Icon are hidden at design time. Brush, Color and
            // ToolTip get string converters so their values can be typed as text.
            AddCustomAttributes<C1RadialColorItem>(x => x.Header, new DesignTimeVisibleAttribute(false));
            AddCustomAttributes<C1RadialColorItem>(x => x.Icon, new DesignTimeVisibleAttribute(false));
            AddCustomAttributes<C1RadialColorItem>(x => x.Brush, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialColorItem>(x => x.Brush, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1RadialColorItem>(x => x.Color, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialColorItem>(x => x.Color, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1RadialColorItem>(x => x.ToolTip, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialColorItem>(x => x.ToolTip, new TypeConverterAttribute(typeof(StringConverter)));
            // Items of a color item are offered as Brush or Color values, not as controls.
            AddCustomAttributes<C1RadialColorItem>(x => x.Items, new NewItemTypesAttribute(typeof(Media.Brush), typeof(Color)));
            Part<C1RadialSlider>();
            Part<C1RadialNumericItem>();
            AddCustomAttributes<C1RadialNumericItem>(x => x.Header, new DesignTimeVisibleAttribute(false));
            AddCustomAttributes<C1RadialNumericItem>(x => x.Icon, new DesignTimeVisibleAttribute(false));
            AddCustomAttributes<C1RadialNumericItem>(x => x.Value, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialNumericItem>(x => x.Minimum, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialNumericItem>(x => x.Maximum, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialNumericItem>(x => x.Interval, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialNumericItem>(x => x.GaugeStartAngle, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialNumericItem>(x => x.MarkStartAngle, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialNumericItem>(x => x.MarkEndAngle, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialNumericItem>(x => x.PointerStyle, new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            AddCustomAttributes<C1RadialNumericItem>(x => x.MarkStyle, new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            AddCustomAttributes<C1RadialNumericItem>(x => x.ToolTip, new CategoryAttribute("Common Properties"));
            AddCustomAttributes<C1RadialNumericItem>(x => x.ToolTip, new TypeConverterAttribute(typeof(StringConverter)));
            // Items of the numeric item are offered as double values.
            AddCustomAttributes<C1RadialNumericItem>(x => x.Items, new NewItemTypesAttribute(typeof(double)));
            NoBrowsable<C1RadialColorItemsPresenter>();
            NoBrowsable<C1RadialMenuItemsPresenter>();
            NoBrowsable<C1RadialBackgroundPresenter>();
            Main<C1RadialMenu>();
            AddCustomAttributes<C1RadialMenu>(x => x.Items, new NewItemTypesAttribute(typeof(C1RadialMenuItem)));

            Main<C1TreeView>();
            Part<C1TreeViewItem>();
            AddCustomAttributes<C1TreeViewItem>(x => x.Items, new NewItemTypesAttribute(typeof(C1TreeViewItem)));
            AddCustomAttributes<C1TreeViewItem>(x => x.Header, new TypeConverterAttribute(typeof(StringConverter)));
            // Both the tree view and each tree view item accept C1TreeViewItem, so items can nest
            // to any depth.
            AddCustomAttributes<C1TreeView>(x => x.Items, new NewItemTypesAttribute(typeof(C1TreeViewItem)));

            Main<C1ScrollViewer>();
            Main<C1ProgressBar>();
            Main<C1ProgressIndicator>();

            Main<C1Menu>();
            Part<C1MenuItem>();
            AddCustomAttributes<C1MenuItem>(x => x.Header, new TypeConverterAttribute(typeof(StringConverter)));
            // The menu and each menu item accept both C1MenuItem and C1Separator as children,
            // letting separators sit at any level.
            AddCustomAttributes<C1MenuItem>(x => x.Items, new NewItemTypesAttribute(typeof(C1MenuItem), typeof(C1Separator)));
            AddCustomAttributes<C1Menu>(x => x.Items, new NewItemTypesAttribute(typeof(C1MenuItem), typeof(C1Separator)));
            Main<C1ContextMenu>();

            // The remaining internal building blocks of the tree view, content and text controls
            // are passed to NoBrowsable.
            NoBrowsable<C1TreeViewExpandButton>();
            NoBrowsable<C1TreeViewLinePanel>();
            NoBrowsable<C1TreeViewLine>();
            NoBrowsable<C1HierarchicalPresenter>();
            NoBrowsable<C1SlideContentControl>();
            NoBrowsable<C1IMETextBox>();
            NoBrowsable<C1HeaderedContentControl>();
        }

        /// <summary>
        /// Default initializer attached to C1TabControl. The designer calls InitializeDefaults when
        /// it creates a new instance with default initialization, here adding one tab so the
        /// control is not empty.
        /// </summary>
        private class C1TabControlInitializer : DefaultInitializer
        {
            public override void InitializeDefaults(ModelItem tabControl, EditingContext context)
            {
                // If the control already has children, nothing is added, so default initialization
                // never duplicates tabs. With a count of zero, exactly one tab is added.
                if (tabControl.Content.Collection.Count > 0)
                    return;

                // The live C1TabItem is added to the model collection with the caption "TabItem",
                // so the new tab shows a visible header.
                var tabItem1 = new C1TabItem()
                {
                    Header = "TabItem",
                };
                tabControl.Content.Collection.Add(tabItem1);
            }
        }

        /// <summary>
        /// Task provider attached to C1TabItem. Activate runs when a tab item becomes the primary
        /// selection in the designer.
        /// </summary>
        private class TabItemPrimarySelectionTaskProvider : PrimarySelectionTaskProvider
        {
            protected override void Activate(ModelItem item)
            {
                // The base activation runs first, so its setup happens even when the checks below
                // return early.
                base.Activate(item);

                // Parent is null for a root item. IsAssignableFrom also accepts subclasses of
                // C1TabControl, and a tab item placed under any other parent is ignored.
                if (item.Parent == null || !typeof(C1TabControl).IsAssignableFrom(item.Parent.ItemType))
                    return;

                // GetCurrentValue yields the live objects behind the model items; the as-casts
                // give null instead of throwing if either is not of the expected type.
                var tabControl = item.Parent.GetCurrentValue() as C1TabControl;
                var tabItem = item.GetCurrentValue() as C1TabItem;

                if (tabControl == null || tabItem == null)
                    return;

                // Setting SelectedItem on the live control switches the visible tab. Selecting a
                // tab in the designer therefore brings its content into view for editing, changing
                // the instance rather than a model property.
                tabControl.SelectedItem = tabItem;
            }
        }

        /// <summary>
        /// Parent adapter for C1TabControl with C1TabItem children, specialized only in how the
        /// selected item is found.
        /// </summary>
        private class TabParentAdapter : ItemsControlParentAdapter<C1TabControl, C1TabItem>
        {
            /// <summary>
            /// Returns the live control's SelectedItem, which is null when no tab is selected.
            /// </summary>
            protected override object FindSelectedItem(C1TabControl itemControl)
            {
                return itemControl.SelectedItem;
            }
        }
    }
}
