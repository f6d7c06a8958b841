namespace C1.Xaml.C1_Xaml_XamlTypeInfo
{
    using System;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls.Primitives;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Interop;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Navigation;
    using Windows.UI.Xaml.Resources;
    
    internal partial class XamlTypeInfoProvider
    {
        private Windows.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex)
        {
            XamlSystemBaseType xamlType = null;
            XamlUserType userType;
            string typeName = _typeNameTable[typeIndex];
            Type type = _typeTable[typeIndex];

            switch (typeIndex)
            {
                case 0: // C1.Xaml.C1DropDownButton
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl"));
                    userType.Activator = Activate_0_C1DropDownButton;
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("IsDropDownOpen");
                    userType.AddMemberName("DropDownHeight");
                    userType.AddMemberName("DropDownWidth");
                    userType.AddMemberName("MaxDropDownHeight");
                    userType.AddMemberName("MaxDropDownWidth");
                    userType.AddMemberName("MinDropDownHeight");
                    userType.AddMemberName("MinDropDownWidth");
                    userType.AddMemberName("DropDownDirection");
                    userType.AddMemberName("AutoClose");
                    userType.AddMemberName("AutoSizeMode");
                    userType.AddMemberName("IsMouseOver");
                    userType.AddMemberName("IsFocused");
                    userType.AddMemberName("ValidationDecoratorStyle");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("FocusBrush");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 1: // C1.Xaml.C1HeaderedContentControl
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_1_C1HeaderedContentControl;
                    userType.AddMemberName("HeaderBackground");
                    userType.AddMemberName("HeaderForeground");
                    userType.AddMemberName("VerticalHeaderAlignment");
                    userType.AddMemberName("HorizontalHeaderAlignment");
                    userType.AddMemberName("HeaderPadding");
                    userType.AddMemberName("Header");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("HeaderFontFamily");
                    userType.AddMemberName("HeaderFontSize");
                    userType.AddMemberName("HeaderFontStretch");
                    userType.AddMemberName("HeaderFontStyle");
                    userType.AddMemberName("HeaderFontWeight");
                    userType.AddMemberName("IsMouseOver");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 2:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 3:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 4:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 5:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 6:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 7:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 8:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 9:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 10: // C1.Xaml.DropDownDirection
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("BelowOrAbove", DropDownDirection.BelowOrAbove);
                    userType.AddEnumValue("AboveOrBelow", DropDownDirection.AboveOrBelow);
                    userType.AddEnumValue("ForceBelow", DropDownDirection.ForceBelow);
                    userType.AddEnumValue("ForceAbove", DropDownDirection.ForceAbove);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 11:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    xamlType = userType;
                    break;

                case 12:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    xamlType = userType;
                    break;

                case 13:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 14: // C1.Xaml.AutoSizeMode
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("GrowAndShrink", AutoSizeMode.GrowAndShrink);
                    userType.AddEnumValue("GrowOnly", AutoSizeMode.GrowOnly);
                    userType.AddEnumValue("GrowHorizontally", AutoSizeMode.GrowHorizontally);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 15:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 16:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 17:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 18: // Windows.UI.Text.FontStretch
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Undefined", global::Windows.UI.Text.FontStretch.Undefined);
                    userType.AddEnumValue("UltraCondensed", global::Windows.UI.Text.FontStretch.UltraCondensed);
                    userType.AddEnumValue("ExtraCondensed", global::Windows.UI.Text.FontStretch.ExtraCondensed);
                    userType.AddEnumValue("Condensed", global::Windows.UI.Text.FontStretch.Condensed);
                    userType.AddEnumValue("SemiCondensed", global::Windows.UI.Text.FontStretch.SemiCondensed);
                    userType.AddEnumValue("Normal", global::Windows.UI.Text.FontStretch.Normal);
                    userType.AddEnumValue("SemiExpanded", global::Windows.UI.Text.FontStretch.SemiExpanded);
                    userType.AddEnumValue("Expanded", global::Windows.UI.Text.FontStretch.Expanded);
                    userType.AddEnumValue("ExtraExpanded", global::Windows.UI.Text.FontStretch.ExtraExpanded);
                    userType.AddEnumValue("UltraExpanded", global::Windows.UI.Text.FontStretch.UltraExpanded);
                    xamlType = userType;
                    break;

                case 19: // Windows.UI.Text.FontStyle
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Normal", global::Windows.UI.Text.FontStyle.Normal);
                    userType.AddEnumValue("Oblique", global::Windows.UI.Text.FontStyle.Oblique);
                    userType.AddEnumValue("Italic", global::Windows.UI.Text.FontStyle.Italic);
                    xamlType = userType;
                    break;

                case 20:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;

                case 21: // C1.Xaml.C1DropDown
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1DropDownButton"));
                    userType.Activator = Activate_21_C1DropDown;
                    userType.AddMemberName("ShowButton");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 22:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 23: // C1.Xaml.ClearStyleExtensions
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType.Activator = Activate_23_ClearStyleExtensions;
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("FocusBrush");
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("ButtonBackground");
                    userType.AddMemberName("ButtonForeground");
                    userType.AddMemberName("ButtonCornerRadius");
                    userType.AddMemberName("CaretBrush");
                    userType.AddMemberName("ScrollBarStyle");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 24:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 25:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 26: // C1.Xaml.ValidationState
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Valid", ValidationState.Valid);
                    userType.AddEnumValue("InvalidFocused", ValidationState.InvalidFocused);
                    userType.AddEnumValue("InvalidUnfocused", ValidationState.InvalidUnfocused);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 27: // C1.Xaml.C1ValidationDecorator
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_27_C1ValidationDecorator;
                    userType.AddMemberName("Target");
                    userType.AddMemberName("ValidationState");
                    userType.AddMemberName("CornerRadius");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 28:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 29: // C1.Xaml.C1FullscreenDialog
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_29_C1FullscreenDialog;
                    userType.AddMemberName("DialogResult");
                    userType.AddMemberName("IsOpen");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 30: // C1.Xaml.MessageBoxResult
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", MessageBoxResult.None);
                    userType.AddEnumValue("OK", MessageBoxResult.OK);
                    userType.AddEnumValue("Cancel", MessageBoxResult.Cancel);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 31: // C1.Xaml.C1GridSplitter
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_31_C1GridSplitter;
                    userType.AddMemberName("PreviewStyle");
                    userType.AddMemberName("ResizeBehavior");
                    userType.AddMemberName("ResizeDirection");
                    userType.AddMemberName("KeyboardIncrement");
                    userType.AddMemberName("ShowsPreview");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 32: // C1.Xaml.GridResizeBehavior
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("BasedOnAlignment", GridResizeBehavior.BasedOnAlignment);
                    userType.AddEnumValue("CurrentAndNext", GridResizeBehavior.CurrentAndNext);
                    userType.AddEnumValue("PreviousAndCurrent", GridResizeBehavior.PreviousAndCurrent);
                    userType.AddEnumValue("PreviousAndNext", GridResizeBehavior.PreviousAndNext);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 33: // C1.Xaml.GridResizeDirection
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Auto", GridResizeDirection.Auto);
                    userType.AddEnumValue("Columns", GridResizeDirection.Columns);
                    userType.AddEnumValue("Rows", GridResizeDirection.Rows);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 34: // C1.Xaml.C1LayoutTransformer
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_34_C1LayoutTransformer;
                    userType.AddMemberName("LayoutTransform");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 35:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 36: // C1.Xaml.C1ListViewer
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ItemsControl"));
                    userType.Activator = Activate_36_C1ListViewer;
                    userType.SetContentPropertyName("C1.Xaml.C1ItemsControl.Items");
                    userType.AddMemberName("IsSwipeEnabled");
                    userType.AddMemberName("IsScrolling");
                    userType.AddMemberName("ActualZoom");
                    userType.AddMemberName("ActualMinZoom");
                    userType.AddMemberName("ActualMaxZoom");
                    userType.AddMemberName("IsZooming");
                    userType.AddMemberName("ItemWidth");
                    userType.AddMemberName("ItemHeight");
                    userType.AddMemberName("PreviewItemTemplate");
                    userType.AddMemberName("Orientation");
                    userType.AddMemberName("RefreshWhileScrolling");
                    userType.AddMemberName("ViewportGap");
                    userType.AddMemberName("ViewportPreviewGap");
                    userType.AddMemberName("Zoom");
                    userType.AddMemberName("MinZoom");
                    userType.AddMemberName("MaxZoom");
                    userType.AddMemberName("ZoomMode");
                    userType.AddMemberName("VerticalScrollBarVisibility");
                    userType.AddMemberName("HorizontalScrollBarVisibility");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 37: // C1.Xaml.C1ItemsControl
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.SetContentPropertyName("C1.Xaml.C1ItemsControl.Items");
                    userType.AddMemberName("Items");
                    userType.AddMemberName("ItemsPanel");
                    userType.AddMemberName("ItemContainerGenerator");
                    userType.AddMemberName("ItemStyle");
                    userType.AddMemberName("ItemTemplate");
                    userType.AddMemberName("ItemTemplateSelector");
                    userType.AddMemberName("ItemsSource");
                    userType.AddMemberName("ItemContainerTransitions");
                    userType.AddMemberName("DisplayMemberPath");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 38: // C1.Xaml.C1ItemCollection
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.CollectionAdd = VectorAdd_38_C1ItemCollection;
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 39:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 40:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 41:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 42:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 43:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 44:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.DataTemplateSelector"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 45:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 46:
                    userType = new XamlUserType(this, typeName, type, null);
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;

                case 47:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 48:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 49: // C1.Xaml.C1ListBox
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ListViewer"));
                    userType.Activator = Activate_49_C1ListBox;
                    userType.SetContentPropertyName("C1.Xaml.C1ItemsControl.Items");
                    userType.AddMemberName("SelectedBackground");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("SelectionMode");
                    userType.AddMemberName("SelectedItem");
                    userType.AddMemberName("SelectedItems");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 50: // C1.Xaml.C1SelectionMode
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", C1SelectionMode.None);
                    userType.AddEnumValue("Single", C1SelectionMode.Single);
                    userType.AddEnumValue("Multiple", C1SelectionMode.Multiple);
                    userType.AddEnumValue("Extended", C1SelectionMode.Extended);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 51: // C1.Xaml.C1TileListBox
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ListBox"));
                    userType.Activator = Activate_51_C1TileListBox;
                    userType.SetContentPropertyName("C1.Xaml.C1ItemsControl.Items");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 52: // C1.Xaml.C1ListViewerItem
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_52_C1ListViewerItem;
                    userType.AddMemberName("State");
                    userType.AddMemberName("PreviewContent");
                    userType.AddMemberName("PreviewContentTemplate");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 53: // C1.Xaml.C1ListBoxItemState
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Preview", C1ListBoxItemState.Preview);
                    userType.AddEnumValue("Full", C1ListBoxItemState.Full);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 54: // C1.Xaml.C1ListBoxItem
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ListViewerItem"));
                    userType.Activator = Activate_54_C1ListBoxItem;
                    userType.AddMemberName("IsSelected");
                    userType.AddMemberName("SelectedBackground");
                    userType.AddMemberName("MouseOverBrush");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 55: // C1.Xaml.C1BrushBuilder
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.FrameworkElement"));
                    userType.Activator = Activate_55_C1BrushBuilder;
                    userType.AddMemberName("Input");
                    userType.AddMemberName("DesignColor");
                    userType.AddMemberName("DesignBrush");
                    userType.AddMemberName("ExtrapolationMethod");
                    userType.AddMemberName("Output");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 56: // Windows.UI.Color
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.AddMemberName("A");
                    userType.AddMemberName("B");
                    userType.AddMemberName("G");
                    userType.AddMemberName("R");
                    xamlType = userType;
                    break;

                case 57: // C1.Xaml.BrushBuilderExtrapolationMethod
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Absolute", BrushBuilderExtrapolationMethod.Absolute);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 58: // C1.Xaml.C1TileListBoxPanel
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ListViewerPanel"));
                    userType.Activator = Activate_58_C1TileListBoxPanel;
                    userType.AddMemberName("VisibleColumnsCount");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 59: // C1.Xaml.C1ListViewerPanel
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1VirtualizingPanel"));
                    userType.Activator = Activate_59_C1ListViewerPanel;
                    userType.AddMemberName("Owner");
                    userType.AddMemberName("Zoom");
                    userType.AddMemberName("ItemWidth");
                    userType.AddMemberName("ItemHeight");
                    userType.AddMemberName("Padding");
                    userType.AddMemberName("Orientation");
                    userType.AddMemberName("ViewportGap");
                    userType.AddMemberName("ViewportPreviewGap");
                    userType.AddMemberName("ActualZoom");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 60: // C1.Xaml.C1VirtualizingPanel
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType.Activator = Activate_60_C1VirtualizingPanel;
                    userType.AddMemberName("ItemContainerGenerator");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 61:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 62:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 63: // C1.Xaml.C1MenuItem
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter"));
                    userType.Activator = Activate_63_C1MenuItem;
                    userType.AddMemberName("HighlightedBackground");
                    userType.AddMemberName("OpenedBackground");
                    userType.AddMemberName("ParentItem");
                    userType.AddMemberName("Parent");
                    userType.AddMemberName("Menu");
                    userType.AddMemberName("Index");
                    userType.AddMemberName("TextAlignment");
                    userType.AddMemberName("TextWrapping");
                    userType.AddMemberName("Icon");
                    userType.AddMemberName("IsSubmenuOpen");
                    userType.AddMemberName("IsCheckable");
                    userType.AddMemberName("IsChecked");
                    userType.AddMemberName("IsHighlighted");
                    userType.AddMemberName("GroupName");
                    userType.AddMemberName("SubMenuMaxHeight");
                    userType.AddMemberName("Command");
                    userType.AddMemberName("CommandParameter");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.AddMemberName("HeaderBackground");
                    userType.AddMemberName("HeaderForeground");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 64: // C1.Xaml.C1HierarchicalPresenter
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_64_C1HierarchicalPresenter;
                    userType.AddMemberName("ItemContainerStyle");
                    userType.AddMemberName("ItemContainerStyleSelector");
                    userType.AddMemberName("ItemTemplateSelector");
                    userType.AddMemberName("HasItems");
                    userType.AddMemberName("ParentCollection");
                    userType.AddMemberName("ParentItemsSource");
                    userType.AddMemberName("Header");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("IsMouseOver");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 65:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 66: // C1.Xaml.C1Menu
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter"));
                    userType.Activator = Activate_66_C1Menu;
                    userType.AddMemberName("HighlightedBackground");
                    userType.AddMemberName("OpenedBackground");
                    userType.AddMemberName("FirstLevelStyle");
                    userType.AddMemberName("NonFirstLevelStyle");
                    userType.AddMemberName("SeparatorStyle");
                    userType.AddMemberName("MenuOpenDelay");
                    userType.AddMemberName("AutoClose");
                    userType.AddMemberName("DetectBoundaries");
                    userType.AddMemberName("Orientation");
                    userType.AddMemberName("SubMenuMaxHeight");
                    userType.AddMemberName("IsFocused");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 67:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 68:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 69:
                    userType = new XamlUserType(this, typeName, type, null);
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;

                case 70:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.StyleSelector"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 71:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 72:
                    userType = new XamlUserType(this, typeName, type, null);
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;

                case 73: // C1.Xaml.C1Separator
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_73_C1Separator;
                    userType.AddMemberName("FirstLevelTemplate");
                    userType.AddMemberName("Orientation");
                    userType.AddMemberName("IsMouseOver");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 74:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 75: // C1.Xaml.C1ContextMenu
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1Menu"));
                    userType.Activator = Activate_75_C1ContextMenu;
                    userType.AddMemberName("HighlightedBackground");
                    userType.AddMemberName("OpenedBackground");
                    userType.AddMemberName("Offset");
                    userType.AddMemberName("PlacementTarget");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 76:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 77: // C1.Xaml.C1MenuList
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1Menu"));
                    userType.Activator = Activate_77_C1MenuList;
                    userType.AddMemberName("HighlightedBackground");
                    userType.AddMemberName("OpenedBackground");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 78: // C1.Xaml.C1ScrollViewer
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_78_C1ScrollViewer;
                    userType.AddMemberName("HorizontalScrollBarVisibility");
                    userType.AddMemberName("VerticalScrollBarVisibility");
                    userType.AddMemberName("ExtentHeight");
                    userType.AddMemberName("ExtentWidth");
                    userType.AddMemberName("HorizontalOffset");
                    userType.AddMemberName("ScrollableHeight");
                    userType.AddMemberName("ScrollableWidth");
                    userType.AddMemberName("VerticalOffset");
                    userType.AddMemberName("ViewportHeight");
                    userType.AddMemberName("ViewportWidth");
                    userType.AddMemberName("CanScrollUp");
                    userType.AddMemberName("CanScrollRight");
                    userType.AddMemberName("CanScrollLeft");
                    userType.AddMemberName("CanScrollDown");
                    userType.AddMemberName("HorizontalSmallChange");
                    userType.AddMemberName("VerticalSmallChange");
                    userType.AddMemberName("ScrollMode");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 79:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 80: // C1.Xaml.C1ProgressBar
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Primitives.RangeBase"));
                    userType.Activator = Activate_80_C1ProgressBar;
                    userType.AddMemberName("IndeterminateForeground");
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("TemplateSettings");
                    userType.AddMemberName("IsIndeterminate");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 81:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 82:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 83: // C1.Xaml.C1ProgressIndicator
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_83_C1ProgressIndicator;
                    userType.AddMemberName("HeaderForeground");
                    userType.AddMemberName("HorizontalHeaderAlignment");
                    userType.AddMemberName("IsActive");
                    userType.AddMemberName("Header");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("HeaderFontFamily");
                    userType.AddMemberName("HeaderFontSize");
                    userType.AddMemberName("HeaderFontStretch");
                    userType.AddMemberName("HeaderFontStyle");
                    userType.AddMemberName("HeaderFontWeight");
                    userType.AddMemberName("HeaderPadding");
                    userType.AddMemberName("VerticalHeaderAlignment");
                    userType.AddMemberName("HeaderBackground");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 84: // C1.Xaml.AngleConverter
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_84_AngleConverter;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 85: // C1.Xaml.DoubleToThicknessConverter
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_85_DoubleToThicknessConverter;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 86: // C1.Xaml.C1RadialMenuItem
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_86_C1RadialMenuItem;
                    userType.AddMemberName("Index");
                    userType.AddMemberName("HasItems");
                    userType.AddMemberName("HasContent");
                    userType.AddMemberName("ParentItem");
                    userType.AddMemberName("Menu");
                    userType.AddMemberName("Angle");
                    userType.AddMemberName("ExpandAreaThickness");
                    userType.AddMemberName("CenterPoint");
                    userType.AddMemberName("OuterArc");
                    userType.AddMemberName("ExpandArc");
                    userType.AddMemberName("CheckArc");
                    userType.AddMemberName("Command");
                    userType.AddMemberName("CommandParameter");
                    userType.AddMemberName("GroupName");
                    userType.AddMemberName("Header");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("AccentBrush");
                    userType.AddMemberName("Icon");
                    userType.AddMemberName("IconStyle");
                    userType.AddMemberName("IsCheckable");
                    userType.AddMemberName("IsChecked");
                    userType.AddMemberName("IsHighlighted");
                    userType.AddMemberName("IsPointerOver");
                    userType.AddMemberName("TextAlignment");
                    userType.AddMemberName("TextWrapping");
                    userType.AddMemberName("ToolTip");
                    userType.AddMemberName("ShowSelectedItem");
                    userType.AddMemberName("SelectedItemOptions");
                    userType.AddMemberName("SelectedIndex");
                    userType.AddMemberName("AutoSelect");
                    userType.AddMemberName("IsSelectable");
                    userType.AddMemberName("SectorCount");
                    userType.AddMemberName("DisplayIndex");
                    userType.AddMemberName("ItemContainerStyle");
                    userType.AddMemberName("CollapseOnClick");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.AddMemberName("HeaderBackground");
                    userType.AddMemberName("HeaderForeground");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 87: // C1.Xaml.C1RadialMenu
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_87_C1RadialMenu;
                    userType.AddMemberName("AccentBrush");
                    userType.AddMemberName("NavigationButtonStyle");
                    userType.AddMemberName("AutoCollapse");
                    userType.AddMemberName("ColorItemStyle");
                    userType.AddMemberName("RadialSliderStyle");
                    userType.AddMemberName("BackIcon");
                    userType.AddMemberName("HasItems");
                    userType.AddMemberName("IsCollapsed");
                    userType.AddMemberName("RootElement");
                    userType.AddMemberName("CurrentItem");
                    userType.AddMemberName("ExpandAreaThickness");
                    userType.AddMemberName("Icon");
                    userType.AddMemberName("ItemIconStyle");
                    userType.AddMemberName("NavigationButtonRelativeSize");
                    userType.AddMemberName("Offset");
                    userType.AddMemberName("PlacementTarget");
                    userType.AddMemberName("ToolTipPlacement");
                    userType.AddMemberName("ToolTipTemplate");
                    userType.AddMemberName("ShowToolTip");
                    userType.AddMemberName("SectorCount");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 88:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 89: // C1.Xaml.SelectedItemOptions
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", SelectedItemOptions.None);
                    userType.AddEnumValue("Header", SelectedItemOptions.Header);
                    userType.AddEnumValue("Icon", SelectedItemOptions.Icon);
                    userType.AddEnumValue("All", SelectedItemOptions.All);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 90: // C1.Xaml.C1RadialColorItem
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1RadialMenuItem"));
                    userType.Activator = Activate_90_C1RadialColorItem;
                    userType.AddMemberName("HasContent");
                    userType.AddMemberName("Index");
                    userType.AddMemberName("Brush");
                    userType.AddMemberName("Color");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 91: // C1.Xaml.C1RadialBackgroundPresenter
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_91_C1RadialBackgroundPresenter;
                    userType.AddMemberName("Menu");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 92: // C1.Xaml.C1RadialSlider
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_92_C1RadialSlider;
                    userType.AddMemberName("PointerStyle");
                    userType.AddMemberName("CircularBrush");
                    userType.AddMemberName("Menu");
                    userType.AddMemberName("RadialNumericItem");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 93:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1RadialMenuItem"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 94:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 95: // C1.Xaml.C1RadialColorItemsPresenter
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_95_C1RadialColorItemsPresenter;
                    userType.AddMemberName("Menu");
                    userType.AddMemberName("CurrentItem");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 96: // C1.Xaml.C1RadialMenuItemsPresenter
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_96_C1RadialMenuItemsPresenter;
                    userType.AddMemberName("Menu");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 97: // C1.Xaml.C1RadialPanel
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType.Activator = Activate_97_C1RadialPanel;
                    userType.AddMemberName("StartAngle");
                    userType.AddMemberName("EndAngle");
                    userType.AddMemberName("SetExplicitAngles");
                    userType.AddMemberName("RotateChildren");
                    userType.AddMemberName("ArcThickness");
                    userType.AddMemberName("ArcRelativeRadius");
                    userType.AddMemberName("ArcSegmentDefinition");
                    userType.AddMemberName("Angle");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 98: // C1.Xaml.C1RangeSlider
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_98_C1RangeSlider;
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("Maximum");
                    userType.AddMemberName("Minimum");
                    userType.AddMemberName("LowerValue");
                    userType.AddMemberName("UpperValue");
                    userType.AddMemberName("ValueChange");
                    userType.AddMemberName("Delay");
                    userType.AddMemberName("Interval");
                    userType.AddMemberName("Orientation");
                    userType.AddMemberName("SmallValueChange");
                    userType.AddMemberName("RangeSliderBarVisibility");
                    userType.AddMemberName("IsMouseOver");
                    userType.AddMemberName("IsFocused");
                    userType.AddMemberName("ValidationDecoratorStyle");
                    userType.AddMemberName("FocusBrush");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 99: // C1.Xaml.C1TabItemBorder
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_99_C1TabItemBorder;
                    userType.AddMemberName("Shape");
                    userType.AddMemberName("CornerRadius");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 100: // C1.Xaml.C1TabItemShape
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Rectangle", C1TabItemShape.Rectangle);
                    userType.AddEnumValue("Rounded", C1TabItemShape.Rounded);
                    userType.AddEnumValue("Sloped", C1TabItemShape.Sloped);
                    userType.AddEnumValue("Ribbon", C1TabItemShape.Ribbon);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 101: // C1.Xaml.C1TabItemPresenter
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_101_C1TabItemPresenter;
                    userType.AddMemberName("IsSelected");
                    userType.AddMemberName("TabShape");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("SelectedBackground");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("TabStripPlacement");
                    userType.AddMemberName("ShowSelectedCues");
                    userType.AddMemberName("IsMouseOver");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 102: // C1.Xaml.Dock
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Left", Dock.Left);
                    userType.AddEnumValue("Right", Dock.Right);
                    userType.AddEnumValue("Top", Dock.Top);
                    userType.AddEnumValue("Bottom", Dock.Bottom);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 103: // C1.Xaml.C1TabItem
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_103_C1TabItem;
                    userType.AddMemberName("Header");
                    userType.AddMemberName("HeaderTemplateSelector");
                    userType.AddMemberName("ContentTemplateSelector");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("IsSelected");
                    userType.AddMemberName("TabShape");
                    userType.AddMemberName("CanUserClose");
                    userType.AddMemberName("IsSelectable");
                    userType.AddMemberName("CanUserPin");
                    userType.AddMemberName("IsMouseOver");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("SelectedBackground");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 104: // C1.Xaml.C1TabControl
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ItemsControl"));
                    userType.Activator = Activate_104_C1TabControl;
                    userType.SetContentPropertyName("C1.Xaml.C1ItemsControl.Items");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("TabStripBackground");
                    userType.AddMemberName("TabStripForeground");
                    userType.AddMemberName("SelectedBackground");
                    userType.AddMemberName("TabStripOverlap");
                    userType.AddMemberName("TabStripPlacement");
                    userType.AddMemberName("VisibleItems");
                    userType.AddMemberName("SelectedItem");
                    userType.AddMemberName("SelectedIndex");
                    userType.AddMemberName("SelectedContent");
                    userType.AddMemberName("ContentTemplateSelector");
                    userType.AddMemberName("ItemTemplateSelector");
                    userType.AddMemberName("ShowSingleTab");
                    userType.AddMemberName("TabStripOverlapDirection");
                    userType.AddMemberName("TabItemShape");
                    userType.AddMemberName("TabItemClose");
                    userType.AddMemberName("ItemContainerStyle");
                    userType.AddMemberName("TabStripMenuVisibility");
                    userType.AddMemberName("CanUserReorder");
                    userType.AddMemberName("UpdateSourceCollection");
                    userType.AddMemberName("TabStripHorizontalAlignment");
                    userType.AddMemberName("TabStripVerticalAlignment");
                    userType.AddMemberName("ContentTemplate");
                    userType.AddMemberName("UnselectedContentMode");
                    userType.AddMemberName("IsMouseOver");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 105:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.CollectionAdd = VectorAdd_105_ReadOnlyCollection;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;

                case 106: // C1.Xaml.C1TabPanelOverlapDirection
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Right", C1TabPanelOverlapDirection.Right);
                    userType.AddEnumValue("Left", C1TabPanelOverlapDirection.Left);
                    userType.AddEnumValue("RightLeftFromSelected", C1TabPanelOverlapDirection.RightLeftFromSelected);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 107: // C1.Xaml.C1TabItemCloseOptions
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", C1TabItemCloseOptions.None);
                    userType.AddEnumValue("InEachTab", C1TabItemCloseOptions.InEachTab);
                    userType.AddEnumValue("GlobalClose", C1TabItemCloseOptions.GlobalClose);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 108:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("OutsideVisualTree", UnselectedContentMode.OutsideVisualTree);
                    userType.AddEnumValue("Collapsed", UnselectedContentMode.Collapsed);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 109: // C1.Xaml.C1LinePanel
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType.Activator = Activate_109_C1LinePanel;
                    userType.AddMemberName("Orientation");
                    userType.AddMemberName("Reverse");
                    userType.AddMemberName("LineDefinitions");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 110:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.LineDefinition>"));
                    userType.CollectionAdd = VectorAdd_110_LineDefinitionCollection;
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 111: // System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.LineDefinition>
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.LineDefinition>"));
                    userType.Activator = Activate_111_ObservableCollection;
                    userType.CollectionAdd = VectorAdd_111_ObservableCollection;
                    xamlType = userType;
                    break;

                case 112: // System.Collections.ObjectModel.Collection`1<C1.Xaml.LineDefinition>
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_112_Collection;
                    userType.CollectionAdd = VectorAdd_112_Collection;
                    xamlType = userType;
                    break;

                case 113: // C1.Xaml.LineDefinition
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_113_LineDefinition;
                    userType.AddMemberName("Length");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 114:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 115: // C1.Xaml.C1TabPanel
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType.Activator = Activate_115_C1TabPanel;
                    userType.AddMemberName("Orientation");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 116: // C1.Xaml.C1LayoutRounder
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentPresenter"));
                    userType.Activator = Activate_116_C1LayoutRounder;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 117:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 118: // C1.Xaml.C1TreeView
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter"));
                    userType.Activator = Activate_118_C1TreeView;
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("SelectedBackground");
                    userType.AddMemberName("DragDropArrowMarker");
                    userType.AddMemberName("DragDropLineMarker");
                    userType.AddMemberName("DropAction");
                    userType.AddMemberName("AutoSearchResetDelay");
                    userType.AddMemberName("SelectedItem");
                    userType.AddMemberName("AllowDragDrop");
                    userType.AddMemberName("AutoSearch");
                    userType.AddMemberName("KeyboardNavigation");
                    userType.AddMemberName("SelectionMode");
                    userType.AddMemberName("SelectedItems");
                    userType.AddMemberName("ExpandOnClick");
                    userType.AddMemberName("ExpandMode");
                    userType.AddMemberName("ScrollBarStyle");
                    userType.AddMemberName("AutoScrollMode");
                    userType.AddMemberName("EditTemplate");
                    userType.AddMemberName("LineThickness");
                    userType.AddMemberName("LineStroke");
                    userType.AddMemberName("ShowLines");
                    userType.AddMemberName("LineDashArray");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.AddMemberName("IsFocused");
                    userType.AddMemberName("ValidationDecoratorStyle");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 119: // C1.Xaml.DropAction
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", DropAction.None);
                    userType.AddEnumValue("Move", DropAction.Move);
                    userType.AddEnumValue("Copy", DropAction.Copy);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 120: // C1.Xaml.C1TreeViewItem
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter"));
                    userType.Activator = Activate_120_C1TreeViewItem;
                    userType.AddMemberName("TreeView");
                    userType.AddMemberName("ParentItem");
                    userType.AddMemberName("Parent");
                    userType.AddMemberName("Index");
                    userType.AddMemberName("NextNode");
                    userType.AddMemberName("NextVisibleNode");
                    userType.AddMemberName("PrevNode");
                    userType.AddMemberName("PrevVisibleNode");
                    userType.AddMemberName("FirstNode");
                    userType.AddMemberName("LastNode");
                    userType.AddMemberName("TextAlignment");
                    userType.AddMemberName("TextWrapping");
                    userType.AddMemberName("IsSelected");
                    userType.AddMemberName("IsExpanded");
                    userType.AddMemberName("EditTemplate");
                    userType.AddMemberName("LineThickness");
                    userType.AddMemberName("LineStroke");
                    userType.AddMemberName("LineDashArray");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("SelectedBackground");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 121:
                    userType = new XamlUserType(this, typeName, type, null);
                    userType.CollectionAdd = VectorAdd_121_IList;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;

                case 122:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 123: // C1.Xaml.ExpandMode
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Single", ExpandMode.Single);
                    userType.AddEnumValue("Multiple", ExpandMode.Multiple);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 124: // C1.Xaml.AutoScrollMode
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Vertical", AutoScrollMode.Vertical);
                    userType.AddEnumValue("Both", AutoScrollMode.Both);
                    userType.AddEnumValue("None", AutoScrollMode.None);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 125: // C1.Xaml.C1TreeViewLine
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_125_C1TreeViewLine;
                    userType.AddMemberName("Stroke");
                    userType.AddMemberName("StrokeThickness");
                    userType.AddMemberName("StrokeDashArray");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 126: // C1.Xaml.C1TreeViewLinePanel
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Canvas"));
                    userType.Activator = Activate_126_C1TreeViewLinePanel;
                    userType.AddMemberName("LineStroke");
                    userType.AddMemberName("LineThickness");
                    userType.AddMemberName("LineDashArray");
                    userType.AddMemberName("LineStyle");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 127:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 128: // C1.Xaml.C1TreeViewExpandButton
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Primitives.ToggleButton"));
                    userType.Activator = Activate_128_C1TreeViewExpandButton;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 129:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 130: // C1.Xaml.MetadataWorkaround
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Page"));
                    userType.Activator = Activate_130_MetadataWorkaround;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 131:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 132:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 133: // C1.Xaml.C1NumericBox
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_133_C1NumericBox;
                    userType.AddMemberName("ButtonBackground");
                    userType.AddMemberName("ButtonForeground");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("FocusBrush");
                    userType.AddMemberName("TextAlignment");
                    userType.AddMemberName("Interval");
                    userType.AddMemberName("Delay");
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("Culture");
                    userType.AddMemberName("Format");
                    userType.AddMemberName("Maximum");
                    userType.AddMemberName("Minimum");
                    userType.AddMemberName("Increment");
                    userType.AddMemberName("Value");
                    userType.AddMemberName("ShowButtons");
                    userType.AddMemberName("IsReadOnly");
                    userType.AddMemberName("SelectionStart");
                    userType.AddMemberName("SelectionLength");
                    userType.AddMemberName("AllowNull");
                    userType.AddMemberName("InputScope");
                    userType.AddMemberName("Watermark");
                    userType.AddMemberName("HandleUpDownKeys");
                    userType.AddMemberName("RangeValidationMode");
                    userType.AddMemberName("SelectOnFocus");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.AddMemberName("IsMouseOver");
                    userType.AddMemberName("IsFocused");
                    userType.AddMemberName("ValidationDecoratorStyle");
                    userType.AddMemberName("SelectionBackground");
                    userType.AddMemberName("SelectionForeground");
                    userType.AddMemberName("CaretBrush");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 134:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;

                case 135:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 136: // C1.Xaml.RangeValidationMode
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Always", RangeValidationMode.Always);
                    userType.AddEnumValue("AlwaysTruncate", RangeValidationMode.AlwaysTruncate);
                    userType.AddEnumValue("OnLostFocus", RangeValidationMode.OnLostFocus);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 137: // C1.Xaml.SelectOnFocusCondition
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Never", SelectOnFocusCondition.Never);
                    userType.AddEnumValue("Always", SelectOnFocusCondition.Always);
                    userType.AddEnumValue("OnDefaultSelection", SelectOnFocusCondition.OnDefaultSelection);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 138: // C1.Xaml.C1TextBoxBase
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1IMETextBox"));
                    userType.Activator = Activate_138_C1TextBoxBase;
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("Watermark");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.AddMemberName("C1Text");
                    userType.AddMemberName("IsWatermarked");
                    userType.AddMemberName("IsFocused");
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("SelectOnFocus");
                    userType.AddMemberName("ValidationDecoratorStyle");
                    userType.AddMemberName("FocusBrush");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 139: // C1.Xaml.C1IMETextBox
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.TextBox"));
                    userType.Activator = Activate_139_C1IMETextBox;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 140:
                    xamlType = new XamlSystemBaseType(typeName, type);
                    break;

                case 141: // C1.Xaml.VisibilityConverter
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_141_VisibilityConverter;
                    userType.AddMemberName("Opposite");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 142: // C1.Xaml.C1SideThicknessConverter
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_142_C1SideThicknessConverter;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 143: // C1.Xaml.C1SideRadiusConverter
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_143_C1SideRadiusConverter;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 144: // C1.Xaml.C1ProjectThicknessConverter
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_144_C1ProjectThicknessConverter;
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 145:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;

                case 146: // C1.Xaml.C1DateSelector
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_146_C1DateSelector;
                    userType.AddMemberName("SelectedDate");
                    userType.AddMemberName("ItemStyle");
                    userType.AddMemberName("FirstYear");
                    userType.AddMemberName("LastYear");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 147:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;

                case 148: // C1.Xaml.C1TimeSelector
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_148_C1TimeSelector;
                    userType.AddMemberName("SelectedTime");
                    userType.AddMemberName("ItemStyle");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 149:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;

                case 150: // C1.Xaml.C1DateTimeSelector
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_150_C1DateTimeSelector;
                    userType.AddMemberName("SelectedDate");
                    userType.AddMemberName("MinDate");
                    userType.AddMemberName("MaxDate");
                    userType.AddMemberName("AllowNull");
                    userType.AddMemberName("DateFormat");
                    userType.AddMemberName("TimeFormat");
                    userType.AddMemberName("EditMode");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 151:
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                    break;

                case 152: // C1.Xaml.C1DateTimePickerEditMode
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Date", C1DateTimePickerEditMode.Date);
                    userType.AddEnumValue("Time", C1DateTimePickerEditMode.Time);
                    userType.AddEnumValue("DateTime", C1DateTimePickerEditMode.DateTime);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 153: // C1.Xaml.C1WrapPanel
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType.Activator = Activate_153_C1WrapPanel;
                    userType.AddMemberName("Orientation");
                    userType.AddMemberName("ItemWidth");
                    userType.AddMemberName("ItemHeight");
                    userType.AddMemberName("BreakLine");
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;

                case 154: // C1.Xaml.BreakLine
                    userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", BreakLine.None);
                    userType.AddEnumValue("After", BreakLine.After);
                    userType.AddEnumValue("Before", BreakLine.Before);
                    userType.AddEnumValue("AfterAndBefore", BreakLine.AfterAndBefore);
                    userType.SetIsLocalType();
                    xamlType = userType;
                    break;
            }
            return xamlType;
        }
    }
}
