namespace C1.Xaml.C1_UWP_XamlTypeInfo{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Interop;
    using Windows.UI.Xaml.Markup;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Animation;

    internal partial class XamlTypeInfoProvider
    {
        private Windows.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex)
        {
            XamlSystemBaseType xamlType = null;
            string typeName = _typeNameTable[typeIndex];
            Type type = _typeTable[typeIndex];

            switch (typeIndex)
            {
                case 0:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType.Activator = Activate_0_ClearStyleExtensions;
                    userType.AddMemberName("ButtonBackground");
                    userType.AddMemberName("ButtonForeground");
                    userType.AddMemberName("CaretBrush");
                    userType.AddMemberName("FocusBrush");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("ScrollBarStyle");
                    userType.AddMemberName("ButtonCornerRadius");
                    userType.AddMemberName("CornerRadius");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 1:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 2:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 3:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 4:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 5:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 6: // Class.C1.Xaml.C1HeaderedContentControl
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_6_C1HeaderedContentControl;
                    userType.AddMemberName("HeaderFontStretch");
                    userType.AddMemberName("HeaderFontStyle");
                    userType.AddMemberName("Header");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("HeaderFontFamily");
                    userType.AddMemberName("HeaderFontSize");
                    userType.AddMemberName("HeaderFontWeight");
                    userType.AddMemberName("HeaderPadding");
                    userType.AddMemberName("HorizontalHeaderAlignment");
                    userType.AddMemberName("VerticalHeaderAlignment");
                    userType.AddMemberName("HeaderBackground");
                    userType.AddMemberName("HeaderForeground");
                    userType.AddMemberName("IsMouseOver");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 7:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 8: // Enum.Windows.UI.Text.FontStretch
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Undefined", Windows.UI.Text.FontStretch.Undefined);
                    userType.AddEnumValue("UltraCondensed", Windows.UI.Text.FontStretch.UltraCondensed);
                    userType.AddEnumValue("ExtraCondensed", Windows.UI.Text.FontStretch.ExtraCondensed);
                    userType.AddEnumValue("Condensed", Windows.UI.Text.FontStretch.Condensed);
                    userType.AddEnumValue("SemiCondensed", Windows.UI.Text.FontStretch.SemiCondensed);
                    userType.AddEnumValue("Normal", Windows.UI.Text.FontStretch.Normal);
                    userType.AddEnumValue("SemiExpanded", Windows.UI.Text.FontStretch.SemiExpanded);
                    userType.AddEnumValue("Expanded", Windows.UI.Text.FontStretch.Expanded);
                    userType.AddEnumValue("ExtraExpanded", Windows.UI.Text.FontStretch.ExtraExpanded);
                    userType.AddEnumValue("UltraExpanded", Windows.UI.Text.FontStretch.UltraExpanded);
                    xamlType=userType ;
                }
                break ;
                case 9:
                {
                    xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                }
                break ;
                case 10:
                {
                    xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                }
                break ;
                case 11:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 12: // Enum.Windows.UI.Text.FontStyle
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Normal", Windows.UI.Text.FontStyle.Normal);
                    userType.AddEnumValue("Oblique", Windows.UI.Text.FontStyle.Oblique);
                    userType.AddEnumValue("Italic", Windows.UI.Text.FontStyle.Italic);
                    xamlType=userType ;
                }
                break ;
                case 13:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 14:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 15:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 16:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 17:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 18:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 19:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 20:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 21:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Page"));
                    userType.Activator = Activate_21_MetadataWorkaround;
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 22:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 23:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 24: // Class.C1.Xaml.C1DropDownButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl"));
                    userType.Activator = Activate_24_C1DropDownButton;
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("PressedBrush");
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
                    userType.AddMemberName("FocusBrush");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 25: // Enum.C1.Xaml.DropDownDirection
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("BelowOrAbove", DropDownDirection.BelowOrAbove);
                    userType.AddEnumValue("AboveOrBelow", DropDownDirection.AboveOrBelow);
                    userType.AddEnumValue("ForceBelow", DropDownDirection.ForceBelow);
                    userType.AddEnumValue("ForceAbove", DropDownDirection.ForceAbove);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 26: // Enum.C1.Xaml.AutoSizeMode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("GrowAndShrink", AutoSizeMode.GrowAndShrink);
                    userType.AddEnumValue("GrowOnly", AutoSizeMode.GrowOnly);
                    userType.AddEnumValue("GrowHorizontally", AutoSizeMode.GrowHorizontally);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 27: // Class.C1.Xaml.C1DropDown
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1DropDownButton"));
                    userType.Activator = Activate_27_C1DropDown;
                    userType.AddMemberName("ShowButton");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 28:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 29: // Enum.C1.Xaml.ValidationState
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Valid", ValidationState.Valid);
                    userType.AddEnumValue("InvalidFocused", ValidationState.InvalidFocused);
                    userType.AddEnumValue("InvalidUnfocused", ValidationState.InvalidUnfocused);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 30: // Class.C1.Xaml.C1ValidationDecorator
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_30_C1ValidationDecorator;
                    userType.AddMemberName("Target");
                    userType.AddMemberName("ValidationState");
                    userType.AddMemberName("CornerRadius");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 31:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 32: // Class.C1.Xaml.C1FullscreenDialog
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_32_C1FullscreenDialog;
                    userType.AddMemberName("DialogResult");
                    userType.AddMemberName("HideStatusBarWhenOpen");
                    userType.AddMemberName("IsOpen");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 33: // Enum.C1.Xaml.MessageBoxResult
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", MessageBoxResult.None);
                    userType.AddEnumValue("OK", MessageBoxResult.OK);
                    userType.AddEnumValue("Cancel", MessageBoxResult.Cancel);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 34: // Class.C1.Xaml.C1GridSplitter
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_34_C1GridSplitter;
                    userType.AddMemberName("PreviewStyle");
                    userType.AddMemberName("ResizeBehavior");
                    userType.AddMemberName("ResizeDirection");
                    userType.AddMemberName("KeyboardIncrement");
                    userType.AddMemberName("ShowsPreview");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 35: // Enum.C1.Xaml.GridResizeBehavior
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("BasedOnAlignment", GridResizeBehavior.BasedOnAlignment);
                    userType.AddEnumValue("CurrentAndNext", GridResizeBehavior.CurrentAndNext);
                    userType.AddEnumValue("PreviousAndCurrent", GridResizeBehavior.PreviousAndCurrent);
                    userType.AddEnumValue("PreviousAndNext", GridResizeBehavior.PreviousAndNext);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 36: // Enum.C1.Xaml.GridResizeDirection
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Auto", GridResizeDirection.Auto);
                    userType.AddEnumValue("Columns", GridResizeDirection.Columns);
                    userType.AddEnumValue("Rows", GridResizeDirection.Rows);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 37: // Class.C1.Xaml.C1FontIcon
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1Icon"));
                    userType.Activator = Activate_37_C1FontIcon;
                    userType.AddMemberName("Text");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 38: // Class.C1.Xaml.C1Icon
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 39:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 40:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1Icon"));
                    userType.AddMemberName("ViewBox");
                    userType.AddMemberName("StrokeThickness");
                    userType.AddMemberName("StrokeBrush");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 41:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 42: // Class.C1.Xaml.C1PolygonIcon
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1VectorIcon"));
                    userType.Activator = Activate_42_C1PolygonIcon;
                    userType.AddMemberName("Points");
                    userType.AddMemberName("IsClosed");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 43:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Array"));
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 44:
                {
                    xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                }
                break ;
                case 45:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 46: // Class.C1.Xaml.C1PathIcon
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1VectorIcon"));
                    userType.Activator = Activate_46_C1PathIcon;
                    userType.AddMemberName("Data");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 47: // Class.C1.Xaml.C1BitmapIcon
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1Icon"));
                    userType.Activator = Activate_47_C1BitmapIcon;
                    userType.AddMemberName("Source");
                    userType.AddMemberName("ShowAsMonochrome");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 48:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 49: // Class.C1.Xaml.C1CompositeIcon
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1Icon"));
                    userType.Activator = Activate_49_C1CompositeIcon;
                    userType.SetContentPropertyName("C1.Xaml.C1CompositeIcon.Icons");
                    userType.AddMemberName("Icons");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 50:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.C1Icon>"));
                    userType.CollectionAdd = VectorAdd_50_ObservableCollection;
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 51:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_51_Collection;
                    userType.CollectionAdd = VectorAdd_51_Collection;
                    xamlType=userType ;
                }
                break ;
                case 52: // Class.C1.Xaml.C1LayoutTransformer
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_52_C1LayoutTransformer;
                    userType.AddMemberName("LayoutTransform");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 53:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 54: // Class.C1.Xaml.C1ListViewer
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ItemsControl"));
                    userType.Activator = Activate_54_C1ListViewer;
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
                    xamlType=userType ;
                }
                break ;
                case 55: // Class.C1.Xaml.C1ItemsControl
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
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
                    xamlType=userType ;
                }
                break ;
                case 56: // Class.C1.Xaml.C1ItemCollection
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.CollectionAdd = VectorAdd_56_C1ItemCollection;
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 57:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 58:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 59:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 60:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 61:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 62:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.DataTemplateSelector"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 63:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 64:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, null);
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 65:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 66: // Class.C1.Xaml.C1ListBox
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ListViewer"));
                    userType.Activator = Activate_66_C1ListBox;
                    userType.SetContentPropertyName("C1.Xaml.C1ItemsControl.Items");
                    userType.AddMemberName("SelectedBackground");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("SelectionMode");
                    userType.AddMemberName("SelectedItem");
                    userType.AddMemberName("SelectedItems");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 67: // Enum.C1.Xaml.C1SelectionMode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", C1SelectionMode.None);
                    userType.AddEnumValue("Single", C1SelectionMode.Single);
                    userType.AddEnumValue("Multiple", C1SelectionMode.Multiple);
                    userType.AddEnumValue("Extended", C1SelectionMode.Extended);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 68: // Class.C1.Xaml.C1TileListBox
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ListBox"));
                    userType.Activator = Activate_68_C1TileListBox;
                    userType.SetContentPropertyName("C1.Xaml.C1ItemsControl.Items");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 69: // Class.C1.Xaml.C1ListViewerItem
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_69_C1ListViewerItem;
                    userType.AddMemberName("State");
                    userType.AddMemberName("PreviewContent");
                    userType.AddMemberName("PreviewContentTemplate");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 70: // Enum.C1.Xaml.C1ListBoxItemState
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Preview", C1ListBoxItemState.Preview);
                    userType.AddEnumValue("Full", C1ListBoxItemState.Full);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 71: // Class.C1.Xaml.C1ListBoxItem
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ListViewerItem"));
                    userType.Activator = Activate_71_C1ListBoxItem;
                    userType.AddMemberName("IsSelected");
                    userType.AddMemberName("SelectedBackground");
                    userType.AddMemberName("MouseOverBrush");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 72: // Class.C1.Xaml.C1BrushBuilder
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.FrameworkElement"));
                    userType.Activator = Activate_72_C1BrushBuilder;
                    userType.AddMemberName("Input");
                    userType.AddMemberName("DesignColor");
                    userType.AddMemberName("DesignBrush");
                    userType.AddMemberName("ExtrapolationMethod");
                    userType.AddMemberName("Output");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 73:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.AddMemberName("A");
                    userType.AddMemberName("B");
                    userType.AddMemberName("G");
                    userType.AddMemberName("R");
                    xamlType=userType ;
                }
                break ;
                case 74: // Enum.C1.Xaml.BrushBuilderExtrapolationMethod
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Absolute", BrushBuilderExtrapolationMethod.Absolute);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 75: // Class.C1.Xaml.C1TileListBoxPanel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ListViewerPanel"));
                    userType.Activator = Activate_75_C1TileListBoxPanel;
                    userType.AddMemberName("VisibleColumnsCount");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 76: // Class.C1.Xaml.C1ListViewerPanel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1VirtualizingPanel"));
                    userType.Activator = Activate_76_C1ListViewerPanel;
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
                    xamlType=userType ;
                }
                break ;
                case 77: // Class.C1.Xaml.C1VirtualizingPanel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType.Activator = Activate_77_C1VirtualizingPanel;
                    userType.AddMemberName("ItemContainerGenerator");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 78:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 79:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 80: // Class.C1.Xaml.C1MenuItem
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter"));
                    userType.Activator = Activate_80_C1MenuItem;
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
                    xamlType=userType ;
                }
                break ;
                case 81: // Class.C1.Xaml.C1HierarchicalPresenter
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_81_C1HierarchicalPresenter;
                    userType.AddMemberName("HasItems");
                    userType.AddMemberName("ParentCollection");
                    userType.AddMemberName("ParentItemsSource");
                    userType.AddMemberName("Header");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("IsMouseOver");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 82:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 83: // Class.C1.Xaml.C1Menu
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter"));
                    userType.Activator = Activate_83_C1Menu;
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
                    xamlType=userType ;
                }
                break ;
                case 84:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 85:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 86:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, null);
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 87:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, null);
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 88: // Class.C1.Xaml.C1Separator
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_88_C1Separator;
                    userType.AddMemberName("FirstLevelTemplate");
                    userType.AddMemberName("Orientation");
                    userType.AddMemberName("IsMouseOver");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 89:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 90: // Class.C1.Xaml.C1ContextMenu
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1Menu"));
                    userType.Activator = Activate_90_C1ContextMenu;
                    userType.AddMemberName("HighlightedBackground");
                    userType.AddMemberName("OpenedBackground");
                    userType.AddMemberName("Offset");
                    userType.AddMemberName("PlacementTarget");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 91: // Class.C1.Xaml.C1MenuList
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1Menu"));
                    userType.Activator = Activate_91_C1MenuList;
                    userType.AddMemberName("HighlightedBackground");
                    userType.AddMemberName("OpenedBackground");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 92: // Class.C1.Xaml.C1ScrollViewer
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_92_C1ScrollViewer;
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
                    xamlType=userType ;
                }
                break ;
                case 93:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 94: // Class.C1.Xaml.C1ProgressBar
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Primitives.RangeBase"));
                    userType.Activator = Activate_94_C1ProgressBar;
                    userType.AddMemberName("IndeterminateForeground");
                    userType.AddMemberName("CornerRadius");
                    userType.AddMemberName("TemplateSettings");
                    userType.AddMemberName("IsIndeterminate");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 95:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 96:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 97: // Class.C1.Xaml.C1ProgressIndicator
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_97_C1ProgressIndicator;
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
                    xamlType=userType ;
                }
                break ;
                case 98: // Class.C1.Xaml.AngleConverter
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_98_AngleConverter;
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 99: // Class.C1.Xaml.DoubleToThicknessConverter
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_99_DoubleToThicknessConverter;
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 100: // Class.C1.Xaml.C1RadialMenuItem
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_100_C1RadialMenuItem;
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
                    xamlType=userType ;
                }
                break ;
                case 101: // Class.C1.Xaml.C1RadialMenu
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_101_C1RadialMenu;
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
                    xamlType=userType ;
                }
                break ;
                case 102:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 103: // Enum.C1.Xaml.SelectedItemOptions
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", SelectedItemOptions.None);
                    userType.AddEnumValue("Header", SelectedItemOptions.Header);
                    userType.AddEnumValue("Icon", SelectedItemOptions.Icon);
                    userType.AddEnumValue("All", SelectedItemOptions.All);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 104: // Class.C1.Xaml.C1RadialColorItem
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1RadialMenuItem"));
                    userType.Activator = Activate_104_C1RadialColorItem;
                    userType.AddMemberName("HasContent");
                    userType.AddMemberName("Index");
                    userType.AddMemberName("Brush");
                    userType.AddMemberName("Color");
                    userType.AddMemberName("FocusCuesVisibility");
                    userType.AddMemberName("DisabledCuesVisibility");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 105: // Class.C1.Xaml.C1RadialBackgroundPresenter
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_105_C1RadialBackgroundPresenter;
                    userType.AddMemberName("Menu");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 106: // Class.C1.Xaml.C1RadialSlider
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_106_C1RadialSlider;
                    userType.AddMemberName("PointerStyle");
                    userType.AddMemberName("CircularBrush");
                    userType.AddMemberName("Menu");
                    userType.AddMemberName("RadialNumericItem");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 107:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1RadialMenuItem"));
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 108:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 109: // Class.C1.Xaml.C1RadialColorItemsPresenter
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_109_C1RadialColorItemsPresenter;
                    userType.AddMemberName("Menu");
                    userType.AddMemberName("CurrentItem");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 110: // Class.C1.Xaml.C1RadialMenuItemsPresenter
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                    userType.Activator = Activate_110_C1RadialMenuItemsPresenter;
                    userType.AddMemberName("Menu");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 111: // Class.C1.Xaml.C1RadialPanel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType.Activator = Activate_111_C1RadialPanel;
                    userType.AddMemberName("StartAngle");
                    userType.AddMemberName("EndAngle");
                    userType.AddMemberName("SetExplicitAngles");
                    userType.AddMemberName("RotateChildren");
                    userType.AddMemberName("ArcThickness");
                    userType.AddMemberName("ArcRelativeRadius");
                    userType.AddMemberName("ArcSegmentDefinition");
                    userType.AddMemberName("Angle");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 112: // Class.C1.Xaml.C1RangeSlider
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_112_C1RangeSlider;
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
                    userType.AddMemberName("ScrollBehavior");
                    userType.AddMemberName("IsMouseOver");
                    userType.AddMemberName("IsFocused");
                    userType.AddMemberName("ValidationDecoratorStyle");
                    userType.AddMemberName("FocusBrush");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 113: // Enum.C1.Xaml.RangeSliderScrollBehavior
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", RangeSliderScrollBehavior.None);
                    userType.AddEnumValue("Thumb", RangeSliderScrollBehavior.Thumb);
                    userType.AddEnumValue("Range", RangeSliderScrollBehavior.Range);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 114: // Class.C1.Xaml.C1TabItemBorder
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_114_C1TabItemBorder;
                    userType.AddMemberName("Shape");
                    userType.AddMemberName("CornerRadius");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 115: // Enum.C1.Xaml.C1TabItemShape
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Rectangle", C1TabItemShape.Rectangle);
                    userType.AddEnumValue("Rounded", C1TabItemShape.Rounded);
                    userType.AddEnumValue("Sloped", C1TabItemShape.Sloped);
                    userType.AddEnumValue("Ribbon", C1TabItemShape.Ribbon);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 116: // Class.C1.Xaml.C1TabItemPresenter
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_116_C1TabItemPresenter;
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
                    xamlType=userType ;
                }
                break ;
                case 117: // Enum.C1.Xaml.Dock
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Left", Dock.Left);
                    userType.AddEnumValue("Right", Dock.Right);
                    userType.AddEnumValue("Top", Dock.Top);
                    userType.AddEnumValue("Bottom", Dock.Bottom);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 118: // Class.C1.Xaml.C1TabItem
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_118_C1TabItem;
                    userType.AddMemberName("Header");
                    userType.AddMemberName("HeaderTemplateSelector");
                    userType.AddMemberName("ContentTemplateSelector");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("IsSelected");
                    userType.AddMemberName("TabShape");
                    userType.AddMemberName("CanUserClose");
                    userType.AddMemberName("IsSelectable");
                    userType.AddMemberName("CanUserPin");
                    userType.AddMemberName("UnselectedContentMode");
                    userType.AddMemberName("IsMouseOver");
                    userType.AddMemberName("MouseOverBrush");
                    userType.AddMemberName("PressedBrush");
                    userType.AddMemberName("SelectedBackground");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 119: // Enum.C1.Xaml.UnselectedContentMode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Default", UnselectedContentMode.Default);
                    userType.AddEnumValue("OutsideVisualTree", UnselectedContentMode.OutsideVisualTree);
                    userType.AddEnumValue("Collapsed", UnselectedContentMode.Collapsed);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 120: // Class.C1.Xaml.C1TabControl
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ItemsControl"));
                    userType.Activator = Activate_120_C1TabControl;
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
                    userType.AddMemberName("IsEnabled");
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
                    xamlType=userType ;
                }
                break ;
                case 121:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.CollectionAdd = VectorAdd_121_ReadOnlyCollection;
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 122: // Enum.C1.Xaml.C1TabPanelOverlapDirection
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Right", C1TabPanelOverlapDirection.Right);
                    userType.AddEnumValue("Left", C1TabPanelOverlapDirection.Left);
                    userType.AddEnumValue("RightLeftFromSelected", C1TabPanelOverlapDirection.RightLeftFromSelected);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 123: // Enum.C1.Xaml.C1TabItemCloseOptions
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", C1TabItemCloseOptions.None);
                    userType.AddEnumValue("InEachTab", C1TabItemCloseOptions.InEachTab);
                    userType.AddEnumValue("GlobalClose", C1TabItemCloseOptions.GlobalClose);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 124: // Class.C1.Xaml.C1LinePanel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType.Activator = Activate_124_C1LinePanel;
                    userType.AddMemberName("Orientation");
                    userType.AddMemberName("Reverse");
                    userType.AddMemberName("LineDefinitions");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 125: // Class.C1.Xaml.LineDefinitionCollection
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.LineDefinition>"));
                    userType.CollectionAdd = VectorAdd_125_LineDefinitionCollection;
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 126:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.LineDefinition>"));
                    userType.Activator = Activate_126_ObservableCollection;
                    userType.CollectionAdd = VectorAdd_126_ObservableCollection;
                    xamlType=userType ;
                }
                break ;
                case 127:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_127_Collection;
                    userType.CollectionAdd = VectorAdd_127_Collection;
                    xamlType=userType ;
                }
                break ;
                case 128: // Class.C1.Xaml.LineDefinition
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_128_LineDefinition;
                    userType.AddMemberName("Length");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 129:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 130: // Class.C1.Xaml.C1TabPanel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType.Activator = Activate_130_C1TabPanel;
                    userType.AddMemberName("Orientation");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 131: // Class.C1.Xaml.C1LayoutRounder
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentPresenter"));
                    userType.Activator = Activate_131_C1LayoutRounder;
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 132:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 133: // Class.C1.Xaml.C1TreeView
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter"));
                    userType.Activator = Activate_133_C1TreeView;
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
                    xamlType=userType ;
                }
                break ;
                case 134: // Enum.C1.Xaml.DropAction
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", DropAction.None);
                    userType.AddEnumValue("Move", DropAction.Move);
                    userType.AddEnumValue("Copy", DropAction.Copy);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 135: // Class.C1.Xaml.C1TreeViewItem
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter"));
                    userType.Activator = Activate_135_C1TreeViewItem;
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
                    xamlType=userType ;
                }
                break ;
                case 136:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, null);
                    userType.CollectionAdd = VectorAdd_136_IList;
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 137:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 138: // Enum.C1.Xaml.ExpandMode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Single", ExpandMode.Single);
                    userType.AddEnumValue("Multiple", ExpandMode.Multiple);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 139: // Enum.C1.Xaml.AutoScrollMode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Vertical", AutoScrollMode.Vertical);
                    userType.AddEnumValue("Both", AutoScrollMode.Both);
                    userType.AddEnumValue("None", AutoScrollMode.None);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 140: // Class.C1.Xaml.C1TreeViewLine
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_140_C1TreeViewLine;
                    userType.AddMemberName("Stroke");
                    userType.AddMemberName("StrokeThickness");
                    userType.AddMemberName("StrokeDashArray");
                    userType.AddMemberName("Data");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 141:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 142: // Class.C1.Xaml.C1TreeViewLinePanel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Canvas"));
                    userType.Activator = Activate_142_C1TreeViewLinePanel;
                    userType.AddMemberName("LineStroke");
                    userType.AddMemberName("LineThickness");
                    userType.AddMemberName("LineDashArray");
                    userType.AddMemberName("LineStyle");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 143:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 144: // Class.C1.Xaml.C1TreeViewExpandButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Primitives.ToggleButton"));
                    userType.Activator = Activate_144_C1TreeViewExpandButton;
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 145:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 146: // Class.C1.Xaml.C1NumericBox
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_146_C1NumericBox;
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
                    xamlType=userType ;
                }
                break ;
                case 147:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 148:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 149: // Enum.C1.Xaml.RangeValidationMode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Always", RangeValidationMode.Always);
                    userType.AddEnumValue("AlwaysTruncate", RangeValidationMode.AlwaysTruncate);
                    userType.AddEnumValue("OnLostFocus", RangeValidationMode.OnLostFocus);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 150: // Enum.C1.Xaml.SelectOnFocusCondition
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Never", SelectOnFocusCondition.Never);
                    userType.AddEnumValue("Always", SelectOnFocusCondition.Always);
                    userType.AddEnumValue("OnDefaultSelection", SelectOnFocusCondition.OnDefaultSelection);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 151: // Class.C1.Xaml.C1TextBoxBase
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.TextBox"));
                    userType.Activator = Activate_151_C1TextBoxBase;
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
                    xamlType=userType ;
                }
                break ;
                case 152:
                {
                    xamlType = new XamlSystemBaseType(typeName, type);
                }
                break ;
                case 153: // Class.C1.Xaml.VisibilityConverter
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_153_VisibilityConverter;
                    userType.AddMemberName("Opposite");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 154: // Class.C1.Xaml.C1SideThicknessConverter
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_154_C1SideThicknessConverter;
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 155: // Class.C1.Xaml.C1SideRadiusConverter
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_155_C1SideRadiusConverter;
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 156: // Class.C1.Xaml.C1ProjectThicknessConverter
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.Activator = Activate_156_C1ProjectThicknessConverter;
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 157:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 158: // Class.C1.Xaml.C1DateSelector
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_158_C1DateSelector;
                    userType.AddMemberName("SelectedDate");
                    userType.AddMemberName("IsTabStop");
                    userType.AddMemberName("ItemStyle");
                    userType.AddMemberName("FirstYear");
                    userType.AddMemberName("LastYear");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 159:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 160: // Class.C1.Xaml.C1TimeSelector
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_160_C1TimeSelector;
                    userType.AddMemberName("IsTabStop");
                    userType.AddMemberName("SelectedTime");
                    userType.AddMemberName("ItemStyle");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 161:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 162: // Class.C1.Xaml.C1DateTimeSelector
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_162_C1DateTimeSelector;
                    userType.AddMemberName("SelectedDate");
                    userType.AddMemberName("MinDate");
                    userType.AddMemberName("MaxDate");
                    userType.AddMemberName("IsTabStop");
                    userType.AddMemberName("AllowNull");
                    userType.AddMemberName("DateFormat");
                    userType.AddMemberName("TimeFormat");
                    userType.AddMemberName("EditMode");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 163:
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                    userType.SetIsReturnTypeStub();
                    xamlType=userType ;
                }
                break ;
                case 164: // Enum.C1.Xaml.C1DateTimePickerEditMode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("Date", C1DateTimePickerEditMode.Date);
                    userType.AddEnumValue("Time", C1DateTimePickerEditMode.Time);
                    userType.AddEnumValue("DateTime", C1DateTimePickerEditMode.DateTime);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 165: // Class.C1.Xaml.C1WrapPanel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType.Activator = Activate_165_C1WrapPanel;
                    userType.AddMemberName("Orientation");
                    userType.AddMemberName("ItemWidth");
                    userType.AddMemberName("ItemHeight");
                    userType.AddMemberName("BreakLine");
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
                case 166: // Enum.C1.Xaml.BreakLine
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.AddEnumValue("None", BreakLine.None);
                    userType.AddEnumValue("After", BreakLine.After);
                    userType.AddEnumValue("Before", BreakLine.Before);
                    userType.AddEnumValue("AfterAndBefore", BreakLine.AfterAndBefore);
                    userType.SetIsLocalType();
                    xamlType=userType ;
                }
                break ;
            }
            return xamlType;
        }
    }
}
