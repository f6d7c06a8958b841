/*
 * Builds the design-time metadata for the C1 controls. One override of AttributeTableHook runs a
 * fixed sequence of registrations. It first classifies each control type through base helpers such
 * as Main, Part, Panel, Common, BasicBlendOnly and NoBrowsable. It then attaches attributes to
 * single properties, each picked by a lambda expression. Those attributes file properties into
 * inspector categories, hide or demote them, swap in custom editors such as ZoomEditor, name
 * default binding properties and events, and list the types a collection editor can add. Nested
 * classes, wired in through FeatureAttribute, set defaults for new progress bars and tab controls
 * and keep the live tab control showing whichever C1TabItem is selected in the designer.
 */
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using C1.Design;
using Microsoft.Windows.Design.Interaction;
using System.Reflection;
using System.ComponentModel;
using System.Linq.Expressions;

namespace C1.Xaml.Design
{
    public class ProvideAttributeTable
        : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Panel<C1DockPanel>();
            BasicBlendOnly<C1Separator>();
            // One CategoryAttribute instance is created here and passed to every call that files a
            // property under "Common Properties", so that category text lives in one place. The
            // "Text (Header)" group below instead gets a new instance on each call.
            var categoryAttr = new CategoryAttribute("Common Properties");
            AddCustomAttributes<C1Separator>(n => n.Orientation, categoryAttr);
            // BrowsableAttribute.No keeps FirstLevelTemplate out of the property list for
            // C1Separator.
            AddCustomAttributes<C1Separator>(n => n.FirstLevelTemplate, System.ComponentModel.BrowsableAttribute.No);

            Common<C1DateTimeSelector>();
            Common<C1DateSelector>();
            Common<C1TimeSelector>();
            Common<C1BrushBuilder>();
            Common<C1UniformGrid>();
            Common<C1ValidationDecorator>();
            Common<C1WrapPanel>();
            Common<C1HeaderedContentControl>();
            // Properties given this shared attribute are marked EditorBrowsableState.Advanced
            // rather than placed in a category; ItemStyle, PointerStyle and MarkStyle receive it
            // below.
            EditorBrowsableAttribute advanced = new EditorBrowsableAttribute(EditorBrowsableState.Advanced);
            AddCustomAttributes<C1HeaderedContentControl>(n => n.Header, categoryAttr);
            // StringConverter lets the inspector treat Header as text that can be typed in
            // directly. The same pairing recurs for Header, ToolTip, Brush and Color on tab, menu,
            // tree and radial items.
            AddCustomAttributes<C1HeaderedContentControl>(n => n.Header, new TypeConverterAttribute(typeof(StringConverter)));

            // The two header alignment properties go into the standard Layout category, while the
            // five header font properties below share their own "Text (Header)" category.
            AddCustomAttributes<C1HeaderedContentControl>(n => n.HorizontalHeaderAlignment, CategoryAttribute.Layout);
            AddCustomAttributes<C1HeaderedContentControl>(n => n.VerticalHeaderAlignment, CategoryAttribute.Layout);
            AddCustomAttributes<C1HeaderedContentControl>(n => n.HeaderFontFamily, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1HeaderedContentControl>(n => n.HeaderFontSize, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1HeaderedContentControl>(n => n.HeaderFontStretch, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1HeaderedContentControl>(n => n.HeaderFontStyle, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1HeaderedContentControl>(n => n.HeaderFontWeight, new CategoryAttribute("Text (Header)"));

            // GetMemberName is given a lambda rather than a string, so the binding property name
            // is tied to SelectedDate at compile time. The default event on the next line is a
            // literal string and must be kept in step with the event's name by hand.
            AddCustomAttributes<C1DateTimeSelector>(new DefaultBindingPropertyAttribute(GetMemberName<C1DateTimeSelector>(n => n.SelectedDate)));
            AddCustomAttributes<C1DateTimeSelector>(new DefaultEventAttribute("SelectedDateChanged"));
            // MaxDate, SelectedDate and MinDate each get the common category plus an editor
            // attribute naming EmptyEditor. That attribute is built through
            // PropertyValueEditor.CreateEditorAttribute, whereas Watermark and Zoom use
            // EditorAttribute directly.
            AddCustomAttributes<C1DateTimeSelector>(n => n.MaxDate,
                categoryAttr,
                PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes<C1DateTimeSelector>(n => n.SelectedDate,
                categoryAttr,
                PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes<C1DateTimeSelector>(n => n.MinDate,
                categoryAttr,
                  PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes<C1DateTimeSelector>(n => n.DateFormat, categoryAttr);
            AddCustomAttributes<C1DateTimeSelector>(n => n.EditMode, categoryAttr);

            AddCustomAttributes<C1DateSelector>(new DefaultBindingPropertyAttribute(GetMemberName<C1DateSelector>(n => n.SelectedDate)));
            AddCustomAttributes<C1DateSelector>(n => n.SelectedDate,
                categoryAttr,
                PropertyValueEditor.CreateEditorAttribute(typeof(EmptyEditor)));
            AddCustomAttributes<C1DateSelector>(n => n.FirstYear, categoryAttr);
            AddCustomAttributes<C1DateSelector>(n => n.LastYear, categoryAttr);
            AddCustomAttributes<C1DateSelector>(n => n.ItemStyle, advanced);

            AddCustomAttributes<C1TimeSelector>(new DefaultBindingPropertyAttribute(GetMemberName<C1TimeSelector>(n => n.SelectedTime)));
            AddCustomAttributes<C1TimeSelector>(n => n.SelectedTime, categoryAttr);
            AddCustomAttributes<C1TimeSelector>(n => n.ItemStyle, advanced);

            // A type can receive several registration kinds: C1UniformGrid and C1WrapPanel got
            // Common above and get Panel here.
            BasicBlendOnly<C1LayoutTransformer>();
            Panel<C1UniformGrid>();
            Part<C1ValidationDecorator>();
            Panel<C1WrapPanel>();
            Part<C1LayoutRounder>();

            Part<C1LinePanel>();
            Common<C1TextBoxBase>();
            // The second EditorAttribute argument, typeof(PropertyValueEditor), marks
            // UntypedStringEditor as a property-inspector editor. The same Watermark editor is
            // declared again for C1NumericBox below.
            AddCustomAttributes<C1TextBoxBase>(n => n.Watermark,
                new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)));

            Main<C1MaskedTextBox>();
            Common<C1MaskedTextBox>();

            Main<C1NumericBox>();
            AddCustomAttributes<C1NumericBox>(n => n.Watermark,
                new EditorAttribute(typeof(UntypedStringEditor), typeof(PropertyValueEditor)));
            // Value becomes the default binding property, the numeric settings that follow go into
            // the shared common category, and Common<C1NumericBox>() is applied after them.
            AddCustomAttributes<C1NumericBox>(new DefaultBindingPropertyAttribute(GetMemberName<C1NumericBox>(n => n.Value)));
            AddCustomAttributes<C1NumericBox>(n => n.Value, categoryAttr);
            AddCustomAttributes<C1NumericBox>(n => n.Maximum, categoryAttr);
            AddCustomAttributes<C1NumericBox>(n => n.Minimum, categoryAttr);
            AddCustomAttributes<C1NumericBox>(n => n.Increment, categoryAttr);
            AddCustomAttributes<C1NumericBox>(n => n.Format, categoryAttr);
            AddCustomAttributes<C1NumericBox>(n => n.IsReadOnly, categoryAttr);
            AddCustomAttributes<C1NumericBox>(n => n.Delay, categoryAttr);
            AddCustomAttributes<C1NumericBox>(n => n.Interval, categoryAttr);
            AddCustomAttributes<C1NumericBox>(n => n.ShowButtons, categoryAttr);
            AddCustomAttributes<C1NumericBox>(n => n.TextAlignment, categoryAttr);
            Common<C1NumericBox>();

            Main<C1ListBox>(false);
            Part<C1ListBoxItem>(false);

            NoBrowsable<C1ListViewer>(false);
            NoBrowsable<C1ListViewerPanel>(false);
            NoBrowsable<C1TileListBoxPanel>(false);

            NoBrowsable<C1ItemsControl>(true);

            Main<C1TileListBox>(false);
            NoBrowsable<C1ListViewerItem>(true);

            // Zoom is edited through ZoomEditor, whose inline template comes from the design
            // resource dictionary. The Items collection editor offers C1ListViewerItem as the type
            // to add.
            AddCustomAttributes<C1ListViewer>(n => n.Zoom,
                new EditorAttribute(typeof(ZoomEditor), typeof(PropertyValueEditor)));
            AddCustomAttributes<C1ListViewer>(n => n.Items,
               new NewItemTypesAttribute(typeof(C1ListViewerItem)));

            Main<C1GridSplitter>();
            Main<C1RangeSlider>();
            Main<C1DropDownButton>();
            Main<C1DropDown>();

            // Drop-down direction and sizing properties go to Layout; the open state, AutoClose
            // and ShowButton go to the common category.
            AddCustomAttributes<C1DropDownButton>(n => n.DropDownDirection, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(n => n.DropDownHeight, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(n => n.DropDownWidth, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(n => n.MaxDropDownHeight, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(n => n.MaxDropDownWidth, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(n => n.MinDropDownHeight, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(n => n.MinDropDownWidth, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(n => n.IsDropDownOpen, categoryAttr);
            AddCustomAttributes<C1DropDownButton>(n => n.AutoClose, categoryAttr);
            AddCustomAttributes<C1DropDown>(n => n.ShowButton, categoryAttr);

            Main<C1TabControl>();
            // C1TabControl gets three kinds of designer support. Its Items editor adds C1TabItem,
            // C1TabControlInitializer gives an empty new control a first tab, and TabParentAdapter
            // reports the current selection.
            AddCustomAttributes<C1TabControl>(n => n.Items, new NewItemTypesAttribute(typeof(C1TabItem)));
            AddCustomAttributes<C1TabControl>(new FeatureAttribute(typeof(C1TabControlInitializer)));
            AddCustomAttributes<C1TabControl>(new FeatureAttribute(typeof(TabParentAdapter)));

            Part<C1TabItem>();
            AddCustomAttributes<C1TabItem>(n => n.Header, new TypeConverterAttribute(typeof(StringConverter)));
            // Each C1TabItem carries a parent adapter and a selection task provider. The provider
            // switches the live tab control to whichever tab item becomes the primary selection.
            AddCustomAttributes<C1TabItem>(new FeatureAttribute(typeof(ItemParentAdapter<C1TabItem>)));
            AddCustomAttributes<C1TabItem>(new FeatureAttribute(typeof(TabItemPrimarySelectionTaskProvider)));

            Part<C1TabItemBorder>();
            Part<C1TabItemPresenter>();
            Part<C1TabPanel>();

            Panel<C1RadialPanel>();

            Part<C1RadialMenuItem>();
            AddCustomAttributes<C1RadialMenuItem>(n => n.Header, categoryAttr);
            AddCustomAttributes<C1RadialMenuItem>(n => n.Header, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1RadialMenuItem>(n => n.Icon, categoryAttr);
            AddCustomAttributes<C1RadialMenuItem>(n => n.ToolTip, categoryAttr);
            AddCustomAttributes<C1RadialMenuItem>(n => n.ToolTip, new TypeConverterAttribute(typeof(StringConverter)));
            // A radial menu item can hold nested menu items or color items. Its three arc
            // properties are marked DesignerSerializationVisibility.Hidden, so the designer does
            // not write them out with the item.
            AddCustomAttributes<C1RadialMenuItem>(n => n.Items, new NewItemTypesAttribute(typeof(C1RadialMenuItem), typeof(C1RadialColorItem)));
            AddCustomAttributes<C1RadialMenuItem>(n => n.CheckArc, DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes<C1RadialMenuItem>(n => n.OuterArc, DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes<C1RadialMenuItem>(n => n.ExpandArc, DesignerSerializationVisibilityAttribute.Hidden);

            Part<C1RadialColorItem>();
            // Color and numeric radial items hide Header and Icon at design time and expose their
            // own value properties in the common category instead.
            AddCustomAttributes<C1RadialColorItem>(n => n.Header, new DesignTimeVisibleAttribute(false));
            AddCustomAttributes<C1RadialColorItem>(n => n.Icon, new DesignTimeVisibleAttribute(false));
            AddCustomAttributes<C1RadialColorItem>(n => n.Brush, categoryAttr);
            AddCustomAttributes<C1RadialColorItem>(n => n.Brush, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1RadialColorItem>(n => n.Color, categoryAttr);
            AddCustomAttributes<C1RadialColorItem>(n => n.Color, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1RadialColorItem>(n => n.ToolTip, categoryAttr);
            AddCustomAttributes<C1RadialColorItem>(n => n.ToolTip, new TypeConverterAttribute(typeof(StringConverter)));
            // The Items editor for a color item offers Brush and Color entries from the Windows.UI
            // namespaces; for a numeric item it offers plain double values.
            AddCustomAttributes<C1RadialColorItem>(n => n.Items, new NewItemTypesAttribute(typeof(Windows.UI.Xaml.Media.Brush), typeof(Windows.UI.Color)));

            Part<C1RadialSlider>();
            Part<C1RadialNumericItem>();
            AddCustomAttributes<C1RadialNumericItem>(n => n.Header, new DesignTimeVisibleAttribute(false));
            AddCustomAttributes<C1RadialNumericItem>(n => n.Icon, new DesignTimeVisibleAttribute(false));
            AddCustomAttributes<C1RadialNumericItem>(n => n.Value, categoryAttr);
            AddCustomAttributes<C1RadialNumericItem>(n => n.Minimum, categoryAttr);
            AddCustomAttributes<C1RadialNumericItem>(n => n.Maximum, categoryAttr);
            AddCustomAttributes<C1RadialNumericItem>(n => n.Interval, categoryAttr);
            AddCustomAttributes<C1RadialNumericItem>(n => n.GaugeStartAngle, categoryAttr);
            AddCustomAttributes<C1RadialNumericItem>(n => n.MarkStartAngle, categoryAttr);
            AddCustomAttributes<C1RadialNumericItem>(n => n.MarkEndAngle, categoryAttr);
            AddCustomAttributes<C1RadialNumericItem>(n => n.PointerStyle, advanced);
            AddCustomAttributes<C1RadialNumericItem>(n => n.MarkStyle, advanced);
            AddCustomAttributes<C1RadialNumericItem>(n => n.ToolTip, categoryAttr);
            AddCustomAttributes<C1RadialNumericItem>(n => n.ToolTip, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1RadialNumericItem>(n => n.Items, new NewItemTypesAttribute(typeof(double)));

            NoBrowsable<C1RadialColorItemsPresenter>();
            NoBrowsable<C1RadialMenuItemsPresenter>();
            NoBrowsable<C1RadialBackgroundPresenter>();

            Main<C1RadialMenu>();
            AddCustomAttributes<C1RadialMenu>(n => n.Items, new NewItemTypesAttribute(typeof(C1RadialMenuItem)));

            Main<C1TreeView>();

            Part<C1TreeViewItem>();
            AddCustomAttributes<C1TreeViewItem>(n => n.Items, new NewItemTypesAttribute(typeof(C1TreeViewItem)));
            AddCustomAttributes<C1TreeViewItem>(n => n.Header, new TypeConverterAttribute(typeof(StringConverter)));

            AddCustomAttributes<C1TreeView>(n => n.Items, new NewItemTypesAttribute(typeof(C1TreeViewItem)));

            Main<C1ScrollViewer>();

            Main<C1ProgressBar>();
            // A new C1ProgressBar is initialized through C1ProgressBarDefaults, which clears
            // Height after the base defaults run.
            AddCustomAttributes<C1ProgressBar>(new FeatureAttribute(typeof(C1ProgressBarDefaults)));

            Main<C1ProgressIndicator>();

            Main<C1Menu>();
            Part<C1MenuItem>();
            AddCustomAttributes<C1MenuItem>(n => n.Header, new TypeConverterAttribute(typeof(StringConverter)));
            // C1Menu and C1MenuItem both let the collection editor add menu items or separators.
            // Because a menu item can itself hold menu items, submenus can nest to any depth.
            AddCustomAttributes<C1MenuItem>(n => n.Items, new NewItemTypesAttribute(typeof(C1MenuItem),typeof(C1Separator)));
            AddCustomAttributes<C1Menu>(n => n.Items, new NewItemTypesAttribute(typeof(C1MenuItem), typeof(C1Separator)));

            Main<C1ContextMenu>();

            NoBrowsable<C1TreeViewExpandButton>();
            NoBrowsable<C1TreeViewLinePanel>();
            NoBrowsable<C1TreeViewLine>();

            NoBrowsable<C1HierarchicalPresenter>();
            NoBrowsable<C1SlideContentControl>();
            NoBrowsable<C1HeaderedContentControl>();

        }

        /// <summary>
        /// Runs when a C1ProgressBar is created in the designer. It first applies the
        /// DefaultInitializer defaults, then clears the Height property value so the new item
        /// carries no explicit height. The clear comes after the base call so that no Height the
        /// base defaults set survives.
        /// </summary>
        internal class C1ProgressBarDefaults : DefaultInitializer
        {
            public override void InitializeDefaults(ModelItem item)
            {
                base.InitializeDefaults(item);
                item.Properties["Height"].ClearValue();
            }
        }

        /// <summary>
        /// Default initializer for C1TabControl that overrides the overload which also receives the
        /// EditingContext.
        /// </summary>
        private class C1TabControlInitializer : DefaultInitializer
        {
            public override void InitializeDefaults(ModelItem tabControl, EditingContext context)
            {
                // Returning early when the control already has items means a tab control that
                // comes with content is left as is. Only an empty one gets the single starter tab.
                if (tabControl.Content.Collection.Count > 0)
                    return;
                // The starter tab is a new C1TabItem with Header "TabItem", added directly to the
                // model's content collection.
                var item = new C1TabItem() { Header = "TabItem" };
                tabControl.Content.Collection.Add(item);
            }
        }

        /// <summary>
        /// When a C1TabItem becomes the primary selection in the designer, its parent tab control
        /// is switched to show that tab.
        /// </summary>
        private class TabItemPrimarySelectionTaskProvider : PrimarySelectionTaskProvider
        {
            protected override void Activate(ModelItem item)
            {
                // base.Activate runs first, so the standard activation happens even when the
                // checks below return early.
                base.Activate(item);
                // Returns when the item has no parent or the parent's type is not C1TabControl.
                // IsAssignableFrom also accepts subclasses, so a tab control derived from
                // C1TabControl still qualifies.
                if (item.Parent == null
                    || !typeof(C1TabControl).IsAssignableFrom(item.Parent.ItemType))
                    return;
                // GetCurrentValue yields the live instances behind the model items. Both as-casts
                // are checked for null before SelectedItem is set, so an instance of another type
                // leaves the selection unchanged.
                var tab = item.Parent.GetCurrentValue() as C1TabControl;
                var tabItem = item.GetCurrentValue() as C1TabItem;
                if (tab != null && tabItem != null)
                    tab.SelectedItem = tabItem;
            }
        }

        /// <summary>
        /// Parent adapter for items inside C1TabControl. Its only override supplies the selected
        /// item, read straight from the control's SelectedItem.
        /// </summary>
        private class TabParentAdapter : ItemsControlParentAdapter<C1TabControl, C1TabItem>
        {
            protected override object FindSelectedItem(C1TabControl itemControl)
            {
                return itemControl.SelectedItem;
            }
        }
    }
}
