/*
 * Registers the design-time metadata that the WPF/Blend designer uses for this assembly's
 * controls. It overrides the base class's table hook to sort many control types into groups and to
 * attach property-grid attributes: categories, hidden or advanced properties, string type
 * converters, value editors, allowed child item types and designer features. Four nested classes
 * implement the designer features that the table attaches. The tab-control initializer seeds an
 * empty tab control with one tab. The selection provider and parent adapter keep the tab control's
 * selected tab in step with the designer. The numeric-box value provider replaces a Justify text
 * alignment with Center.
 */
using System;
using System.ComponentModel;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using C1.Design;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Reflection;
using System.Windows;
using System.ComponentModel.Design.Serialization;
using Microsoft.Windows.Design;

namespace C1.Silverlight.Design
{
    /// <summary>
    /// Provides design-time information for the controls of this assembly.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Overrides the method AttributeTableHook to add all attributes for the controls and their parts.
        /// </summary>
        protected override void AttributeTableHook()
        {
            Panel<C1DockPanel>();
            BasicBlendOnly<C1Separator>();
            // A single CategoryAttribute instance is created once and reused for every property
            // listed under "Common Properties" below, so all of them land in the same
            // property-grid category.
            var commonProperties = new CategoryAttribute("Common Properties");
            AddCustomAttributes<C1Separator>(x => x.Orientation, commonProperties);
            // BrowsableAttribute.No keeps FirstLevelTemplate out of the property grid while
            // Orientation stays visible under Common Properties.
            AddCustomAttributes<C1Separator>(x => x.FirstLevelTemplate, BrowsableAttribute.No);
            Part<C1BrushBuilder>();
            AddCustomAttributes<C1HeaderedContentControl>(x => x.Header, commonProperties);
            // Header receives two attributes, a category and a StringConverter type converter. The
            // converter lets the property grid take plain typed text for this object-typed content
            // property.
            AddCustomAttributes<C1HeaderedContentControl>(x => x.Header, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HorizontalHeaderAlignment, CategoryAttribute.Layout);
            AddCustomAttributes<C1HeaderedContentControl>(x => x.VerticalHeaderAlignment, CategoryAttribute.Layout);
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HeaderPadding, CategoryAttribute.Layout);
            // Each header font property gets its own CategoryAttribute instance, all with the same
            // "Text (Header)" name, so the five properties share one category in the grid.
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HeaderFontFamily, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HeaderFontSize, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HeaderFontStretch, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HeaderFontStyle, new CategoryAttribute("Text (Header)"));
            AddCustomAttributes<C1HeaderedContentControl>(x => x.HeaderFontWeight, new CategoryAttribute("Text (Header)"));
            BasicBlendOnly<C1LayoutTransformer>();
            Panel<C1UniformGrid>();
            Part<C1ValidationDecorator>();
            Panel<C1WrapPanel>();
            Part<C1LayoutRounder>(false);
            Main<C1Window>();
            Part<C1LinePanel>(false);
            Part<C1MessageBoxContent>();
            Part<C1PromptBoxContent>();
            Part<SmallShapePresenter>(false);
            Part<C1TextEditableContentControl>(false);
            BasicBlendOnly<C1TextBoxBase>();
            // The Watermark editor is registered on C1TextBoxBase and then again directly on
            // C1NumericBox below.
            AddCustomAttributes<C1TextBoxBase>(x => x.Watermark, new EditorAttribute(typeof(C1.Design.UntypedStringEditor), typeof(PropertyValueEditor)));
            Main<C1MaskedTextBox>();
            Main<C1NumericBox>();
            AddCustomAttributes<C1NumericBox>(x => x.Watermark, new EditorAttribute(typeof(C1.Design.UntypedStringEditor), typeof(PropertyValueEditor)));
            // DefaultBindingPropertyAttribute names the property a designer binds by default. The
            // name is read from a lambda on Value instead of being written as a string literal.
            AddCustomAttributes<C1NumericBox>(new DefaultBindingPropertyAttribute(GetMemberName((C1NumericBox n) => n.Value)));
            AddCustomAttributes<C1NumericBox>(x => x.Value, commonProperties);
            AddCustomAttributes<C1NumericBox>(x => x.Maximum, commonProperties);
            AddCustomAttributes<C1NumericBox>(x => x.Minimum, commonProperties);
            AddCustomAttributes<C1NumericBox>(x => x.Increment, commonProperties);
            AddCustomAttributes<C1NumericBox>(x => x.Format, commonProperties);
            AddCustomAttributes<C1NumericBox>(x => x.IsReadOnly, commonProperties);
            AddCustomAttributes<C1NumericBox>(x => x.Delay, commonProperties);
            AddCustomAttributes<C1NumericBox>(x => x.Interval, commonProperties);
            AddCustomAttributes<C1NumericBox>(x => x.ShowButtons, commonProperties);
            AddCustomAttributes<C1NumericBox>(x => x.TextAlignment, commonProperties);
            // Attaches NumericBoxTextAlignmentValueProvider, defined at the end of this class, so
            // the designer can rewrite TextAlignment values for C1NumericBox.
            AddCustomAttributes<C1NumericBox>(new FeatureAttribute(typeof(NumericBoxTextAlignmentValueProvider)));
            AddCustomAttributes<C1NumericBox>(x => x.Culture, commonProperties);
            Main<C1FilePicker>();
            AddCustomAttributes<C1FilePicker>(x => x.BrowseContent, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1FilePicker>(x => x.Watermark, new TypeConverterAttribute(typeof(StringConverter)));
            Main<C1ListBox>(false);
            Part<C1ListBoxItem>(false);
            ///Variety
            NoBrowsable<C1ListViewer>(false);
            NoBrowsable<C1ListViewerPanel>(false);
            NoBrowsable<C1TileListBoxPanel>(false);
            // C1ItemsControl is the only type in this run of NoBrowsable calls that passes true.
            NoBrowsable<C1ItemsControl>(true);
            Main<C1TileListBox>(false);
            NoBrowsable<C1ListViewerItem>();
            // ZoomEditor becomes the property-grid editor for Zoom through the PropertyValueEditor
            // editor base type.
            AddCustomAttributes<C1ListViewer>(x => x.Zoom, 
                                               new EditorAttribute(typeof(ZoomEditor), 
                                                                   typeof(PropertyValueEditor)
                                                                  )
                                              );
            // NewItemTypesAttribute limits what the collection editor offers to add to Items, here
            // only C1ListViewerItem.
            AddCustomAttributes<C1ListViewer>(x => x.Items, 
                                              new NewItemTypesAttribute(typeof(C1ListViewerItem))
                                             );
            Main<C1RangeSlider>();
            Main<C1HyperPanel>();
            Main<C1DropDownButton>();
            Main<C1SplitButton>();
            Main<C1DropDown>();
            // The drop-down size and direction properties go into the standard Layout category.
            // IsDropDownOpen and AutoClose go into the shared Common Properties category.
            AddCustomAttributes<C1DropDownButton>(x => x.DropDownDirection, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.DropDownHeight, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.DropDownWidth, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.MaxDropDownHeight, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.MaxDropDownWidth, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.MinDropDownHeight, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.MinDropDownWidth, CategoryAttribute.Layout);
            AddCustomAttributes<C1DropDownButton>(x => x.IsDropDownOpen, commonProperties);
            AddCustomAttributes<C1DropDownButton>(x => x.AutoClose, commonProperties);
            AddCustomAttributes<C1DropDown>(x => x.ShowButton, commonProperties);
            Main<C1TabControl>();
            AddCustomAttributes<C1TabControl>(x => x.Items, new NewItemTypesAttribute(typeof(C1TabItem)));
            // C1TabControl gets two features: the initializer that adds a first tab, and the
            // parent adapter that reports the selected tab.
            AddCustomAttributes<C1TabControl>(new FeatureAttribute(typeof(C1TabControlInitializer)));
            AddCustomAttributes<C1TabControl>(new FeatureAttribute(typeof(TabParentAdapter)));
            Part<C1TabItem>();
            AddCustomAttributes<C1TabItem>(x => x.Header, new TypeConverterAttribute(typeof(StringConverter)));
            // ItemParentAdapter and the primary-selection task provider are attached to each
            // C1TabItem. The provider brings a tab to the front when it is selected in the
            // designer.
            AddCustomAttributes<C1TabItem>(new FeatureAttribute(typeof(ItemParentAdapter<C1TabItem>)));
            AddCustomAttributes<C1TabItem>(new FeatureAttribute(typeof(TabItemPrimarySelectionTaskProvider)));
            Part<C1TabItemBorder>();
            Part<C1TabItemPresenter>();
            Part<C1TabPanel>();
            Main<C1ComboBox>();
            // MaxDropDownItems and DefaultItemHeight are hidden from the property grid for
            // C1ComboBox.
            AddCustomAttributes<C1ComboBox>(x => x.MaxDropDownItems, BrowsableAttribute.No);
            AddCustomAttributes<C1ComboBox>(x => x.DefaultItemHeight, BrowsableAttribute.No);
            AddCustomAttributes<C1ComboBox>(x => x.Watermark, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1ComboBox>(x => x.Items, new NewItemTypesAttribute(typeof(C1ComboBoxItem)));
            AddCustomAttributes<C1ComboBox>(x => x.DropDownDirection, CategoryAttribute.Layout);
            AddCustomAttributes<C1ComboBox>(x => x.DropDownHeight, CategoryAttribute.Layout);
            AddCustomAttributes<C1ComboBox>(x => x.DropDownWidth, CategoryAttribute.Layout);
            AddCustomAttributes<C1ComboBox>(x => x.MaxDropDownHeight, CategoryAttribute.Layout);
            AddCustomAttributes<C1ComboBox>(x => x.MaxDropDownWidth, CategoryAttribute.Layout);
            AddCustomAttributes<C1ComboBox>(x => x.IsDropDownOpen, commonProperties);
            AddCustomAttributes<C1ComboBox>(x => x.AutoComplete, commonProperties);
            AddCustomAttributes<C1ComboBox>(x => x.IsEditable, commonProperties);
            AddCustomAttributes<C1ComboBox>(x => x.SelectedIndex, commonProperties);
            AddCustomAttributes<C1ComboBox>(x => x.SelectedItem, commonProperties);
            AddCustomAttributes<C1ComboBox>(x => x.SelectedValue, commonProperties);
            AddCustomAttributes<C1ComboBox>(x => x.SelectedValuePath, commonProperties);
            AddCustomAttributes<C1ComboBox>(x => x.TextAlignment, commonProperties);
            Part<C1ComboBoxItem>();
            ///Menu
            Panel<C1RadialPanel>();
            Part<C1RadialMenuItem>();
            AddCustomAttributes<C1RadialMenuItem>(x => x.Header, commonProperties);
            AddCustomAttributes<C1RadialMenuItem>(x => x.Header, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1RadialMenuItem>(x => x.Icon, commonProperties);
            AddCustomAttributes<C1RadialMenuItem>(x => x.ToolTip, commonProperties);
            AddCustomAttributes<C1RadialMenuItem>(x => x.ToolTip, new TypeConverterAttribute(typeof(StringConverter)));
            // Submenus may hold either plain menu items or color items, so the collection editor
            // offers both types.
            AddCustomAttributes<C1RadialMenuItem>(x => x.Items, new NewItemTypesAttribute(new Type[2] { typeof(C1RadialMenuItem), typeof(C1RadialColorItem) }));
            // DesignerSerializationVisibility.Hidden stops the designer from writing CheckArc,
            // OuterArc and ExpandArc into the markup.
            AddCustomAttributes<C1RadialMenuItem>(x => x.CheckArc, DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes<C1RadialMenuItem>(x => x.OuterArc, DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes<C1RadialMenuItem>(x => x.ExpandArc, DesignerSerializationVisibilityAttribute.Hidden);
            Part<C1RadialColorItem>();
            // DesignTimeVisibleAttribute(false) is applied to the Header and Icon inherited from
            // C1RadialMenuItem, and Brush and Color take their place under Common Properties.
            AddCustomAttributes<C1RadialColorItem>(x => x.Header, new DesignTimeVisibleAttribute(false));
            AddCustomAttributes<C1RadialColorItem>(x => x.Icon, new DesignTimeVisibleAttribute(false));
            AddCustomAttributes<C1RadialColorItem>(x => x.Brush, commonProperties);
            AddCustomAttributes<C1RadialColorItem>(x => x.Brush, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1RadialColorItem>(x => x.Color, commonProperties);
            AddCustomAttributes<C1RadialColorItem>(x => x.Color, new TypeConverterAttribute(typeof(StringConverter)));
            AddCustomAttributes<C1RadialColorItem>(x => x.ToolTip, commonProperties);
            AddCustomAttributes<C1RadialColorItem>(x => x.ToolTip, new TypeConverterAttribute(typeof(StringConverter)));
            // The Items editor of a color item offers Brush and Color values, not menu items.
            AddCustomAttributes<C1RadialColorItem>(x => x.Items, new NewItemTypesAttribute(new Type[2] { typeof(Brush), typeof(Color) }));
            Part<C1RadialSlider>();
            Part<C1RadialNumericItem>();
            AddCustomAttributes<C1RadialNumericItem>(x => x.Header, new DesignTimeVisibleAttribute(false));
            AddCustomAttributes<C1RadialNumericItem>(x => x.Icon, new DesignTimeVisibleAttribute(false));
            AddCustomAttributes<C1RadialNumericItem>(x => x.Value, commonProperties);
            AddCustomAttributes<C1RadialNumericItem>(x => x.Minimum, commonProperties);
            AddCustomAttributes<C1RadialNumericItem>(x => x.Maximum, commonProperties);
            AddCustomAttributes<C1RadialNumericItem>(x => x.Interval, commonProperties);
            AddCustomAttributes<C1RadialNumericItem>(x => x.GaugeStartAngle, commonProperties);
            AddCustomAttributes<C1RadialNumericItem>(x => x.MarkStartAngle, commonProperties);
            AddCustomAttributes<C1RadialNumericItem>(x => x.MarkEndAngle, commonProperties);
            // EditorBrowsableState.Advanced places PointerStyle and MarkStyle among the advanced
            // properties instead of the main list.
            AddCustomAttributes<C1RadialNumericItem>(x => x.PointerStyle, new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            AddCustomAttributes<C1RadialNumericItem>(x => x.MarkStyle, new EditorBrowsableAttribute(EditorBrowsableState.Advanced));
            AddCustomAttributes<C1RadialNumericItem>(x => x.ToolTip, commonProperties);
            AddCustomAttributes<C1RadialNumericItem>(x => x.ToolTip, new TypeConverterAttribute(typeof(StringConverter)));
            // The Items collection of a numeric item is offered plain double values.
            AddCustomAttributes<C1RadialNumericItem>(x => x.Items, new NewItemTypesAttribute(typeof(double)));
            NoBrowsable<C1RadialColorItemsPresenter>();
            NoBrowsable<C1RadialMenuItemsPresenter>();
            NoBrowsable<C1RadialBackgroundPresenter>();
            Main<C1RadialMenu>();
            AddCustomAttributes<C1RadialMenu>(x => x.Items, new NewItemTypesAttribute(typeof(C1RadialMenuItem)));
            ///Navigation
            Main<C1TreeView>();
            Part<C1TreeViewItem>();
            AddCustomAttributes<C1TreeViewItem>(x => x.Items, new NewItemTypesAttribute(typeof(C1TreeViewItem)));
            AddCustomAttributes<C1TreeViewItem>(x => x.Header, new TypeConverterAttribute(typeof(StringConverter)));
            // Both the tree view and its items take only C1TreeViewItem children, so nested levels
            // keep to one item type.
            AddCustomAttributes<C1TreeView>(x => x.Items, new NewItemTypesAttribute(typeof(C1TreeViewItem)));
            Main<C1ScrollViewer>();
            ///Progress
            Main<C1ProgressBar>();
            Main<C1ProgressIndicator>();
            ///Menu
            Main<C1Menu>();
            Part<C1MenuItem>();
            AddCustomAttributes<C1MenuItem>(x => x.Header, new TypeConverterAttribute(typeof(StringConverter)));
            // The menu and its items each accept C1MenuItem and C1Separator, which lets separators
            // be added at any menu level.
            AddCustomAttributes<C1MenuItem>(x => x.Items, new NewItemTypesAttribute(new Type[2] { typeof(C1MenuItem), typeof(C1Separator) }));
            AddCustomAttributes<C1Menu>(x => x.Items, new NewItemTypesAttribute(new Type[2] { typeof(C1MenuItem), typeof(C1Separator) }));
            Main<C1ContextMenu>();
            NoBrowsable<C1SlideContentControl>(false);
            NoBrowsable<ScrollBarCornerRadiusBuilder>(false);
            NoBrowsable<ScrollViewerCornerRadiusBase>(false);
            NoBrowsable<ScrollViewerCornerRadiusBuilder>(false);
            NoBrowsable<ScrollViewerContentPresenterClip>(false);
            NoBrowsable<C1TreeViewExpandButton>();
            NoBrowsable<C1TreeViewLinePanel>();
            NoBrowsable<C1TreeViewPanel>();
            NoBrowsable<C1TreeViewLine>();
            NoBrowsable<C1HierarchicalPresenter>();
            // C1HeaderedContentControl receives property attributes near the top of the hook and
            // is passed to NoBrowsable here at the end.
            NoBrowsable<C1HeaderedContentControl>();
        }

        /// <summary>
        /// Designer initializer that runs when a C1TabControl is created in the designer. It fills
        /// in a starting tab so the new control is not empty.
        /// </summary>
        private class C1TabControlInitializer : DefaultInitializer
        {
            #region Overrides of DefaultInitializer

            public override void InitializeDefaults(ModelItem tabControl, EditingContext context)
            {
                // A control that already has items keeps them as they are. A pasted control with
                // two tabs is left with those two, and no third tab is added.
                if (tabControl.Content.Collection.Count > 0)
                {
                    return;
                }

                // The tab is built through ModelFactory in the editing context, so it enters the
                // designer's model and shows up in the markup.
                ModelItem tabItem = ModelFactory.CreateItem(context, typeof(C1TabItem));
                // GetPropertyIdentifier takes the Header identifier from a lambda. A new empty
                // control ends up with one C1TabItem whose Header is "TabItem".
                tabItem.Properties[GetPropertyIdentifier((C1TabItem x) => x.Header)].SetValue("TabItem");
                tabControl.Content.Collection.Add(tabItem);
            }

            #endregion

        }

        /// <summary>
        /// Runs when a C1TabItem becomes the designer's primary selection, and selects that tab in
        /// the live parent tab control so its content is shown.
        /// </summary>
        private class TabItemPrimarySelectionTaskProvider : PrimarySelectionTaskProvider
        {
            #region Overrides of InteractionBase

            protected override void Activate(ModelItem item)
            {
                // The base activation runs first, and the tab switch below is added on top of it.
                base.Activate(item);
                // The item must sit directly inside a C1TabControl, or a subclass of one. A tab
                // item with no parent or with some other container is left alone.
                if (item.Parent == null || !typeof(C1TabControl).IsAssignableFrom(item.Parent.ItemType))
                    return;

                // GetCurrentValue returns the live instances behind the model items. If either one
                // is not of the expected type, the `as` casts give null and the method stops
                // without changing the selection.
                C1TabControl tabParent = item.Parent.GetCurrentValue() as C1TabControl;
                C1TabItem tabItem = item.GetCurrentValue() as C1TabItem;
                if(tabParent == null || tabItem == null)
                    return;
                // Setting SelectedItem on the live control changes which tab the design surface
                // shows.
                tabParent.SelectedItem = tabItem;
            }

            #endregion
        }

        /// <summary>
        /// Parent adapter for tabs dropped into a C1TabControl. It overrides only the hook that
        /// reports which child tab is currently selected.
        /// </summary>
        private class TabParentAdapter : ItemsControlParentAdapter<C1TabControl, C1TabItem>
        {
            #region Overrides of ItemsControlParentAdapter<C1TabControl,C1TabItem>

            protected override object FindSelectedItem(C1TabControl itemControl)
            {
                // The live control's SelectedItem is returned as it stands. If no tab is selected,
                // the result is null.
                return itemControl.SelectedItem;
            }

            #endregion

        }

        /// <summary>
        /// Design-mode value provider for C1NumericBox.TextAlignment that stops Justify from being
        /// used at design time.
        /// </summary>
        private class NumericBoxTextAlignmentValueProvider : DesignModeValueProvider
        {
            /// <summary>
            /// The same constant is used to register the property and to write it back, so the two
            /// always name the same property.
            /// </summary>
            private const string TextAlignmentPropName = "TextAlignment";
            public NumericBoxTextAlignmentValueProvider()
            {
                // Adding the property to Properties opts TextAlignment on C1NumericBox into
                // TranslatePropertyValue. Properties not registered here are not routed to this
                // provider.
                Properties.Add(typeof(C1NumericBox), TextAlignmentPropName);            
            }
            public override object TranslatePropertyValue(ModelItem item, PropertyIdentifier identifier, object value)
            {
                // Only the boxed TextAlignment value Justify is rewritten. Left, Right, Center and
                // values of other types are passed to the base implementation unchanged.
                if (value is TextAlignment && (TextAlignment)value == TextAlignment.Justify)
                {
                    // Center is written back into the model, so the stored property value changes
                    // as well. If a user picks Justify, Center is what remains on the control.
                    item.Properties[TextAlignmentPropName].SetValue(TextAlignment.Center);
                    // Center is returned as well, so the design surface shows the same alignment
                    // that was stored.
                    return TextAlignment.Center;
                }
                return base.TranslatePropertyValue(item, identifier, value);
            }
        }

    }

}
