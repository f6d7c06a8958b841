using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Documents;
using System.Collections.Generic;

#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
#pragma warning disable 169 // Suppress unused fields in generated code
#pragma warning disable 649 // Suppress unassigned fields in generated code
#pragma warning disable 436 // Suppress different types warning for _XamlTypeInfoProvider
namespace C1.Xaml.C1_Xaml_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks","4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    partial class XamlTypeInfoProvider
    {
        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByType(global::System.Type type)
        {
            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            if (_xamlTypeCacheByType.TryGetValue(type, out xamlType)) {
                return xamlType;
            }
            var typeIndex = LookupTypeIndexByType(type);
            if(typeIndex != -1)
            {
                xamlType = CreateXamlType(typeIndex);
            }
            if(xamlType != null)
            {
                _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
            }
            return xamlType;
        }

        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName)) {
                return null;
            }
            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType)) {
                return xamlType;
            }
            var typeIndex = LookupTypeIndexByName(typeName);
            if(typeIndex != -1)
            {
                xamlType = CreateXamlType(typeIndex);
            }
            if(xamlType != null)
            {
                _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
            }
            return xamlType;
        }

        public global::Windows.UI.Xaml.Markup.IXamlMember GetMemberByLongName(string longMemberName)
        {
            if (string.IsNullOrEmpty(longMemberName)) {
                return null;
            }

            global::Windows.UI.Xaml.Markup.IXamlMember xamlMember;
            if (_xamlMembers.TryGetValue(longMemberName, out xamlMember)) {
                return xamlMember;
            }
            xamlMember = CreateXamlMember(longMemberName);
            if(xamlMember != null)
            {
                _xamlMembers.Add(longMemberName, xamlMember);
            }
            return xamlMember;
        }

        string[] _typeNameTable;
        Type[] _typeTable;

        void InitTypeTables()
        {
            _typeNameTable = new string[155];
            _typeNameTable[0] = "C1.Xaml.C1DropDownButton";
            _typeNameTable[1] = "C1.Xaml.C1HeaderedContentControl";
            _typeNameTable[2] = "Windows.UI.Xaml.Controls.ContentControl";
            _typeNameTable[3] = "Windows.UI.Xaml.Media.Brush";
            _typeNameTable[4] = "Windows.UI.Xaml.CornerRadius";
            _typeNameTable[5] = "Windows.UI.Xaml.VerticalAlignment";
            _typeNameTable[6] = "Windows.UI.Xaml.HorizontalAlignment";
            _typeNameTable[7] = "Windows.UI.Xaml.Thickness";
            _typeNameTable[8] = "Boolean";
            _typeNameTable[9] = "Double";
            _typeNameTable[10] = "C1.Xaml.DropDownDirection";
            _typeNameTable[11] = "System.Enum";
            _typeNameTable[12] = "System.ValueType";
            _typeNameTable[13] = "Object";
            _typeNameTable[14] = "C1.Xaml.AutoSizeMode";
            _typeNameTable[15] = "Windows.UI.Xaml.Style";
            _typeNameTable[16] = "Windows.UI.Xaml.DataTemplate";
            _typeNameTable[17] = "Windows.UI.Xaml.Media.FontFamily";
            _typeNameTable[18] = "Windows.UI.Text.FontStretch";
            _typeNameTable[19] = "Windows.UI.Text.FontStyle";
            _typeNameTable[20] = "Windows.UI.Text.FontWeight";
            _typeNameTable[21] = "C1.Xaml.C1DropDown";
            _typeNameTable[22] = "Windows.UI.Xaml.Visibility";
            _typeNameTable[23] = "C1.Xaml.ClearStyleExtensions";
            _typeNameTable[24] = "Windows.UI.Xaml.DependencyObject";
            _typeNameTable[25] = "Windows.UI.Xaml.FrameworkElement";
            _typeNameTable[26] = "C1.Xaml.ValidationState";
            _typeNameTable[27] = "C1.Xaml.C1ValidationDecorator";
            _typeNameTable[28] = "Windows.UI.Xaml.Controls.Control";
            _typeNameTable[29] = "C1.Xaml.C1FullscreenDialog";
            _typeNameTable[30] = "C1.Xaml.MessageBoxResult";
            _typeNameTable[31] = "C1.Xaml.C1GridSplitter";
            _typeNameTable[32] = "C1.Xaml.GridResizeBehavior";
            _typeNameTable[33] = "C1.Xaml.GridResizeDirection";
            _typeNameTable[34] = "C1.Xaml.C1LayoutTransformer";
            _typeNameTable[35] = "Windows.UI.Xaml.Media.Transform";
            _typeNameTable[36] = "C1.Xaml.C1ListViewer";
            _typeNameTable[37] = "C1.Xaml.C1ItemsControl";
            _typeNameTable[38] = "C1.Xaml.C1ItemCollection";
            _typeNameTable[39] = "Windows.UI.Xaml.Controls.Orientation";
            _typeNameTable[40] = "C1.Xaml.C1ZoomUnit";
            _typeNameTable[41] = "Windows.UI.Xaml.Controls.ZoomMode";
            _typeNameTable[42] = "Windows.UI.Xaml.Controls.ScrollBarVisibility";
            _typeNameTable[43] = "C1.Xaml.C1ItemContainerGenerator";
            _typeNameTable[44] = "C1.Xaml.C1DataTemplateSelector";
            _typeNameTable[45] = "Windows.UI.Xaml.Controls.DataTemplateSelector";
            _typeNameTable[46] = "System.Collections.IEnumerable";
            _typeNameTable[47] = "Windows.UI.Xaml.Media.Animation.TransitionCollection";
            _typeNameTable[48] = "String";
            _typeNameTable[49] = "C1.Xaml.C1ListBox";
            _typeNameTable[50] = "C1.Xaml.C1SelectionMode";
            _typeNameTable[51] = "C1.Xaml.C1TileListBox";
            _typeNameTable[52] = "C1.Xaml.C1ListViewerItem";
            _typeNameTable[53] = "C1.Xaml.C1ListBoxItemState";
            _typeNameTable[54] = "C1.Xaml.C1ListBoxItem";
            _typeNameTable[55] = "C1.Xaml.C1BrushBuilder";
            _typeNameTable[56] = "Windows.UI.Color";
            _typeNameTable[57] = "C1.Xaml.BrushBuilderExtrapolationMethod";
            _typeNameTable[58] = "C1.Xaml.C1TileListBoxPanel";
            _typeNameTable[59] = "C1.Xaml.C1ListViewerPanel";
            _typeNameTable[60] = "C1.Xaml.C1VirtualizingPanel";
            _typeNameTable[61] = "Windows.UI.Xaml.Controls.Panel";
            _typeNameTable[62] = "Int32";
            _typeNameTable[63] = "C1.Xaml.C1MenuItem";
            _typeNameTable[64] = "C1.Xaml.C1HierarchicalPresenter";
            _typeNameTable[65] = "Windows.UI.Xaml.Controls.ItemsControl";
            _typeNameTable[66] = "C1.Xaml.C1Menu";
            _typeNameTable[67] = "Windows.UI.Xaml.TextAlignment";
            _typeNameTable[68] = "Windows.UI.Xaml.TextWrapping";
            _typeNameTable[69] = "System.Windows.Input.ICommand";
            _typeNameTable[70] = "C1.Xaml.C1StyleSelector";
            _typeNameTable[71] = "Windows.UI.Xaml.Controls.StyleSelector";
            _typeNameTable[72] = "System.Collections.IList";
            _typeNameTable[73] = "C1.Xaml.C1Separator";
            _typeNameTable[74] = "Windows.UI.Xaml.Controls.ControlTemplate";
            _typeNameTable[75] = "C1.Xaml.C1ContextMenu";
            _typeNameTable[76] = "Windows.Foundation.Point";
            _typeNameTable[77] = "C1.Xaml.C1MenuList";
            _typeNameTable[78] = "C1.Xaml.C1ScrollViewer";
            _typeNameTable[79] = "Windows.UI.Xaml.Controls.ClickMode";
            _typeNameTable[80] = "C1.Xaml.C1ProgressBar";
            _typeNameTable[81] = "Windows.UI.Xaml.Controls.Primitives.RangeBase";
            _typeNameTable[82] = "C1.Xaml.C1ProgressBarTemplateSettings";
            _typeNameTable[83] = "C1.Xaml.C1ProgressIndicator";
            _typeNameTable[84] = "C1.Xaml.AngleConverter";
            _typeNameTable[85] = "C1.Xaml.DoubleToThicknessConverter";
            _typeNameTable[86] = "C1.Xaml.C1RadialMenuItem";
            _typeNameTable[87] = "C1.Xaml.C1RadialMenu";
            _typeNameTable[88] = "C1.Xaml.ArcSegmentDef";
            _typeNameTable[89] = "C1.Xaml.SelectedItemOptions";
            _typeNameTable[90] = "C1.Xaml.C1RadialColorItem";
            _typeNameTable[91] = "C1.Xaml.C1RadialBackgroundPresenter";
            _typeNameTable[92] = "C1.Xaml.C1RadialSlider";
            _typeNameTable[93] = "C1.Xaml.C1RadialNumericItem";
            _typeNameTable[94] = "Windows.UI.Xaml.Controls.Primitives.PlacementMode";
            _typeNameTable[95] = "C1.Xaml.C1RadialColorItemsPresenter";
            _typeNameTable[96] = "C1.Xaml.C1RadialMenuItemsPresenter";
            _typeNameTable[97] = "C1.Xaml.C1RadialPanel";
            _typeNameTable[98] = "C1.Xaml.C1RangeSlider";
            _typeNameTable[99] = "C1.Xaml.C1TabItemBorder";
            _typeNameTable[100] = "C1.Xaml.C1TabItemShape";
            _typeNameTable[101] = "C1.Xaml.C1TabItemPresenter";
            _typeNameTable[102] = "C1.Xaml.Dock";
            _typeNameTable[103] = "C1.Xaml.C1TabItem";
            _typeNameTable[104] = "C1.Xaml.C1TabControl";
            _typeNameTable[105] = "System.Collections.ObjectModel.ReadOnlyCollection`1<Object>";
            _typeNameTable[106] = "C1.Xaml.C1TabPanelOverlapDirection";
            _typeNameTable[107] = "C1.Xaml.C1TabItemCloseOptions";
            _typeNameTable[108] = "C1.Xaml.UnselectedContentMode";
            _typeNameTable[109] = "C1.Xaml.C1LinePanel";
            _typeNameTable[110] = "C1.Xaml.LineDefinitionCollection";
            _typeNameTable[111] = "System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.LineDefinition>";
            _typeNameTable[112] = "System.Collections.ObjectModel.Collection`1<C1.Xaml.LineDefinition>";
            _typeNameTable[113] = "C1.Xaml.LineDefinition";
            _typeNameTable[114] = "Windows.UI.Xaml.GridLength";
            _typeNameTable[115] = "C1.Xaml.C1TabPanel";
            _typeNameTable[116] = "C1.Xaml.C1LayoutRounder";
            _typeNameTable[117] = "Windows.UI.Xaml.Controls.ContentPresenter";
            _typeNameTable[118] = "C1.Xaml.C1TreeView";
            _typeNameTable[119] = "C1.Xaml.DropAction";
            _typeNameTable[120] = "C1.Xaml.C1TreeViewItem";
            _typeNameTable[121] = "System.Collections.Generic.IList`1<C1.Xaml.C1TreeViewItem>";
            _typeNameTable[122] = "Windows.UI.Xaml.Media.DoubleCollection";
            _typeNameTable[123] = "C1.Xaml.ExpandMode";
            _typeNameTable[124] = "C1.Xaml.AutoScrollMode";
            _typeNameTable[125] = "C1.Xaml.C1TreeViewLine";
            _typeNameTable[126] = "C1.Xaml.C1TreeViewLinePanel";
            _typeNameTable[127] = "Windows.UI.Xaml.Controls.Canvas";
            _typeNameTable[128] = "C1.Xaml.C1TreeViewExpandButton";
            _typeNameTable[129] = "Windows.UI.Xaml.Controls.Primitives.ToggleButton";
            _typeNameTable[130] = "C1.Xaml.MetadataWorkaround";
            _typeNameTable[131] = "Windows.UI.Xaml.Controls.Page";
            _typeNameTable[132] = "Windows.UI.Xaml.Controls.UserControl";
            _typeNameTable[133] = "C1.Xaml.C1NumericBox";
            _typeNameTable[134] = "System.Globalization.CultureInfo";
            _typeNameTable[135] = "Windows.UI.Xaml.Input.InputScope";
            _typeNameTable[136] = "C1.Xaml.RangeValidationMode";
            _typeNameTable[137] = "C1.Xaml.SelectOnFocusCondition";
            _typeNameTable[138] = "C1.Xaml.C1TextBoxBase";
            _typeNameTable[139] = "C1.Xaml.C1IMETextBox";
            _typeNameTable[140] = "Windows.UI.Xaml.Controls.TextBox";
            _typeNameTable[141] = "C1.Xaml.VisibilityConverter";
            _typeNameTable[142] = "C1.Xaml.C1SideThicknessConverter";
            _typeNameTable[143] = "C1.Xaml.C1SideRadiusConverter";
            _typeNameTable[144] = "C1.Xaml.C1ProjectThicknessConverter";
            _typeNameTable[145] = "Byte";
            _typeNameTable[146] = "C1.Xaml.C1DateSelector";
            _typeNameTable[147] = "System.DateTime";
            _typeNameTable[148] = "C1.Xaml.C1TimeSelector";
            _typeNameTable[149] = "TimeSpan";
            _typeNameTable[150] = "C1.Xaml.C1DateTimeSelector";
            _typeNameTable[151] = "System.Nullable`1<System.DateTime>";
            _typeNameTable[152] = "C1.Xaml.C1DateTimePickerEditMode";
            _typeNameTable[153] = "C1.Xaml.C1WrapPanel";
            _typeNameTable[154] = "C1.Xaml.BreakLine";

            _typeTable = new Type[155];
            _typeTable[0] = typeof(global::C1.Xaml.C1DropDownButton);
            _typeTable[1] = typeof(global::C1.Xaml.C1HeaderedContentControl);
            _typeTable[2] = typeof(global::Windows.UI.Xaml.Controls.ContentControl);
            _typeTable[3] = typeof(global::Windows.UI.Xaml.Media.Brush);
            _typeTable[4] = typeof(global::Windows.UI.Xaml.CornerRadius);
            _typeTable[5] = typeof(global::Windows.UI.Xaml.VerticalAlignment);
            _typeTable[6] = typeof(global::Windows.UI.Xaml.HorizontalAlignment);
            _typeTable[7] = typeof(global::Windows.UI.Xaml.Thickness);
            _typeTable[8] = typeof(bool);
            _typeTable[9] = typeof(double);
            _typeTable[10] = typeof(global::C1.Xaml.DropDownDirection);
            _typeTable[11] = typeof(global::System.Enum);
            _typeTable[12] = typeof(global::System.ValueType);
            _typeTable[13] = typeof(object);
            _typeTable[14] = typeof(global::C1.Xaml.AutoSizeMode);
            _typeTable[15] = typeof(global::Windows.UI.Xaml.Style);
            _typeTable[16] = typeof(global::Windows.UI.Xaml.DataTemplate);
            _typeTable[17] = typeof(global::Windows.UI.Xaml.Media.FontFamily);
            _typeTable[18] = typeof(global::Windows.UI.Text.FontStretch);
            _typeTable[19] = typeof(global::Windows.UI.Text.FontStyle);
            _typeTable[20] = typeof(global::Windows.UI.Text.FontWeight);
            _typeTable[21] = typeof(global::C1.Xaml.C1DropDown);
            _typeTable[22] = typeof(global::Windows.UI.Xaml.Visibility);
            _typeTable[23] = typeof(global::C1.Xaml.ClearStyleExtensions);
            _typeTable[24] = typeof(global::Windows.UI.Xaml.DependencyObject);
            _typeTable[25] = typeof(global::Windows.UI.Xaml.FrameworkElement);
            _typeTable[26] = typeof(global::C1.Xaml.ValidationState);
            _typeTable[27] = typeof(global::C1.Xaml.C1ValidationDecorator);
            _typeTable[28] = typeof(global::Windows.UI.Xaml.Controls.Control);
            _typeTable[29] = typeof(global::C1.Xaml.C1FullscreenDialog);
            _typeTable[30] = typeof(global::C1.Xaml.MessageBoxResult);
            _typeTable[31] = typeof(global::C1.Xaml.C1GridSplitter);
            _typeTable[32] = typeof(global::C1.Xaml.GridResizeBehavior);
            _typeTable[33] = typeof(global::C1.Xaml.GridResizeDirection);
            _typeTable[34] = typeof(global::C1.Xaml.C1LayoutTransformer);
            _typeTable[35] = typeof(global::Windows.UI.Xaml.Media.Transform);
            _typeTable[36] = typeof(global::C1.Xaml.C1ListViewer);
            _typeTable[37] = typeof(global::C1.Xaml.C1ItemsControl);
            _typeTable[38] = typeof(global::C1.Xaml.C1ItemCollection);
            _typeTable[39] = typeof(global::Windows.UI.Xaml.Controls.Orientation);
            _typeTable[40] = typeof(global::C1.Xaml.C1ZoomUnit);
            _typeTable[41] = typeof(global::Windows.UI.Xaml.Controls.ZoomMode);
            _typeTable[42] = typeof(global::Windows.UI.Xaml.Controls.ScrollBarVisibility);
            _typeTable[43] = typeof(global::C1.Xaml.C1ItemContainerGenerator);
            _typeTable[44] = typeof(global::C1.Xaml.C1DataTemplateSelector);
            _typeTable[45] = typeof(global::Windows.UI.Xaml.Controls.DataTemplateSelector);
            _typeTable[46] = typeof(global::System.Collections.IEnumerable);
            _typeTable[47] = typeof(global::Windows.UI.Xaml.Media.Animation.TransitionCollection);
            _typeTable[48] = typeof(string);
            _typeTable[49] = typeof(global::C1.Xaml.C1ListBox);
            _typeTable[50] = typeof(global::C1.Xaml.C1SelectionMode);
            _typeTable[51] = typeof(global::C1.Xaml.C1TileListBox);
            _typeTable[52] = typeof(global::C1.Xaml.C1ListViewerItem);
            _typeTable[53] = typeof(global::C1.Xaml.C1ListBoxItemState);
            _typeTable[54] = typeof(global::C1.Xaml.C1ListBoxItem);
            _typeTable[55] = typeof(global::C1.Xaml.C1BrushBuilder);
            _typeTable[56] = typeof(global::Windows.UI.Color);
            _typeTable[57] = typeof(global::C1.Xaml.BrushBuilderExtrapolationMethod);
            _typeTable[58] = typeof(global::C1.Xaml.C1TileListBoxPanel);
            _typeTable[59] = typeof(global::C1.Xaml.C1ListViewerPanel);
            _typeTable[60] = typeof(global::C1.Xaml.C1VirtualizingPanel);
            _typeTable[61] = typeof(global::Windows.UI.Xaml.Controls.Panel);
            _typeTable[62] = typeof(int);
            _typeTable[63] = typeof(global::C1.Xaml.C1MenuItem);
            _typeTable[64] = typeof(global::C1.Xaml.C1HierarchicalPresenter);
            _typeTable[65] = typeof(global::Windows.UI.Xaml.Controls.ItemsControl);
            _typeTable[66] = typeof(global::C1.Xaml.C1Menu);
            _typeTable[67] = typeof(global::Windows.UI.Xaml.TextAlignment);
            _typeTable[68] = typeof(global::Windows.UI.Xaml.TextWrapping);
            _typeTable[69] = typeof(global::System.Windows.Input.ICommand);
            _typeTable[70] = typeof(global::C1.Xaml.C1StyleSelector);
            _typeTable[71] = typeof(global::Windows.UI.Xaml.Controls.StyleSelector);
            _typeTable[72] = typeof(global::System.Collections.IList);
            _typeTable[73] = typeof(global::C1.Xaml.C1Separator);
            _typeTable[74] = typeof(global::Windows.UI.Xaml.Controls.ControlTemplate);
            _typeTable[75] = typeof(global::C1.Xaml.C1ContextMenu);
            _typeTable[76] = typeof(global::Windows.Foundation.Point);
            _typeTable[77] = typeof(global::C1.Xaml.C1MenuList);
            _typeTable[78] = typeof(global::C1.Xaml.C1ScrollViewer);
            _typeTable[79] = typeof(global::Windows.UI.Xaml.Controls.ClickMode);
            _typeTable[80] = typeof(global::C1.Xaml.C1ProgressBar);
            _typeTable[81] = typeof(global::Windows.UI.Xaml.Controls.Primitives.RangeBase);
            _typeTable[82] = typeof(global::C1.Xaml.C1ProgressBarTemplateSettings);
            _typeTable[83] = typeof(global::C1.Xaml.C1ProgressIndicator);
            _typeTable[84] = typeof(global::C1.Xaml.AngleConverter);
            _typeTable[85] = typeof(global::C1.Xaml.DoubleToThicknessConverter);
            _typeTable[86] = typeof(global::C1.Xaml.C1RadialMenuItem);
            _typeTable[87] = typeof(global::C1.Xaml.C1RadialMenu);
            _typeTable[88] = typeof(global::C1.Xaml.ArcSegmentDef);
            _typeTable[89] = typeof(global::C1.Xaml.SelectedItemOptions);
            _typeTable[90] = typeof(global::C1.Xaml.C1RadialColorItem);
            _typeTable[91] = typeof(global::C1.Xaml.C1RadialBackgroundPresenter);
            _typeTable[92] = typeof(global::C1.Xaml.C1RadialSlider);
            _typeTable[93] = typeof(global::C1.Xaml.C1RadialNumericItem);
            _typeTable[94] = typeof(global::Windows.UI.Xaml.Controls.Primitives.PlacementMode);
            _typeTable[95] = typeof(global::C1.Xaml.C1RadialColorItemsPresenter);
            _typeTable[96] = typeof(global::C1.Xaml.C1RadialMenuItemsPresenter);
            _typeTable[97] = typeof(global::C1.Xaml.C1RadialPanel);
            _typeTable[98] = typeof(global::C1.Xaml.C1RangeSlider);
            _typeTable[99] = typeof(global::C1.Xaml.C1TabItemBorder);
            _typeTable[100] = typeof(global::C1.Xaml.C1TabItemShape);
            _typeTable[101] = typeof(global::C1.Xaml.C1TabItemPresenter);
            _typeTable[102] = typeof(global::C1.Xaml.Dock);
            _typeTable[103] = typeof(global::C1.Xaml.C1TabItem);
            _typeTable[104] = typeof(global::C1.Xaml.C1TabControl);
            _typeTable[105] = typeof(global::System.Collections.ObjectModel.ReadOnlyCollection<object>);
            _typeTable[106] = typeof(global::C1.Xaml.C1TabPanelOverlapDirection);
            _typeTable[107] = typeof(global::C1.Xaml.C1TabItemCloseOptions);
            _typeTable[108] = typeof(global::C1.Xaml.UnselectedContentMode);
            _typeTable[109] = typeof(global::C1.Xaml.C1LinePanel);
            _typeTable[110] = typeof(global::C1.Xaml.LineDefinitionCollection);
            _typeTable[111] = typeof(global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.LineDefinition>);
            _typeTable[112] = typeof(global::System.Collections.ObjectModel.Collection<global::C1.Xaml.LineDefinition>);
            _typeTable[113] = typeof(global::C1.Xaml.LineDefinition);
            _typeTable[114] = typeof(global::Windows.UI.Xaml.GridLength);
            _typeTable[115] = typeof(global::C1.Xaml.C1TabPanel);
            _typeTable[116] = typeof(global::C1.Xaml.C1LayoutRounder);
            _typeTable[117] = typeof(global::Windows.UI.Xaml.Controls.ContentPresenter);
            _typeTable[118] = typeof(global::C1.Xaml.C1TreeView);
            _typeTable[119] = typeof(global::C1.Xaml.DropAction);
            _typeTable[120] = typeof(global::C1.Xaml.C1TreeViewItem);
            _typeTable[121] = typeof(global::System.Collections.Generic.IList<global::C1.Xaml.C1TreeViewItem>);
            _typeTable[122] = typeof(global::Windows.UI.Xaml.Media.DoubleCollection);
            _typeTable[123] = typeof(global::C1.Xaml.ExpandMode);
            _typeTable[124] = typeof(global::C1.Xaml.AutoScrollMode);
            _typeTable[125] = typeof(global::C1.Xaml.C1TreeViewLine);
            _typeTable[126] = typeof(global::C1.Xaml.C1TreeViewLinePanel);
            _typeTable[127] = typeof(global::Windows.UI.Xaml.Controls.Canvas);
            _typeTable[128] = typeof(global::C1.Xaml.C1TreeViewExpandButton);
            _typeTable[129] = typeof(global::Windows.UI.Xaml.Controls.Primitives.ToggleButton);
            _typeTable[130] = typeof(global::C1.Xaml.MetadataWorkaround);
            _typeTable[131] = typeof(global::Windows.UI.Xaml.Controls.Page);
            _typeTable[132] = typeof(global::Windows.UI.Xaml.Controls.UserControl);
            _typeTable[133] = typeof(global::C1.Xaml.C1NumericBox);
            _typeTable[134] = typeof(global::System.Globalization.CultureInfo);
            _typeTable[135] = typeof(global::Windows.UI.Xaml.Input.InputScope);
            _typeTable[136] = typeof(global::C1.Xaml.RangeValidationMode);
            _typeTable[137] = typeof(global::C1.Xaml.SelectOnFocusCondition);
            _typeTable[138] = typeof(global::C1.Xaml.C1TextBoxBase);
            _typeTable[139] = typeof(global::C1.Xaml.C1IMETextBox);
            _typeTable[140] = typeof(global::Windows.UI.Xaml.Controls.TextBox);
            _typeTable[141] = typeof(global::C1.Xaml.VisibilityConverter);
            _typeTable[142] = typeof(global::C1.Xaml.C1SideThicknessConverter);
            _typeTable[143] = typeof(global::C1.Xaml.C1SideRadiusConverter);
            _typeTable[144] = typeof(global::C1.Xaml.C1ProjectThicknessConverter);
            _typeTable[145] = typeof(byte);
            _typeTable[146] = typeof(global::C1.Xaml.C1DateSelector);
            _typeTable[147] = typeof(global::System.DateTime);
            _typeTable[148] = typeof(global::C1.Xaml.C1TimeSelector);
            _typeTable[149] = typeof(global::System.TimeSpan);
            _typeTable[150] = typeof(global::C1.Xaml.C1DateTimeSelector);
            _typeTable[151] = typeof(global::System.Nullable<global::System.DateTime>);
            _typeTable[152] = typeof(global::C1.Xaml.C1DateTimePickerEditMode);
            _typeTable[153] = typeof(global::C1.Xaml.C1WrapPanel);
            _typeTable[154] = typeof(global::C1.Xaml.BreakLine);
        }

        int LookupTypeIndexByName(string typeName)
        {
            if (_typeNameTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeNameTable.Length; i++)
            {
                if(string.CompareOrdinal(_typeNameTable[i], typeName) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        int LookupTypeIndexByType(Type type)
        {
            if (_typeTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeTable.Length; i++)
            {
                if(type == _typeTable[i])
                {
                    return i;
                }
            }
            return -1;
        }

        object Activate_0_C1DropDownButton() { return new global::C1.Xaml.C1DropDownButton(); }
        object Activate_1_C1HeaderedContentControl() { return new global::C1.Xaml.C1HeaderedContentControl(); }
        object Activate_21_C1DropDown() { return new global::C1.Xaml.C1DropDown(); }
        object Activate_23_ClearStyleExtensions() { return new global::C1.Xaml.ClearStyleExtensions(); }
        object Activate_27_C1ValidationDecorator() { return new global::C1.Xaml.C1ValidationDecorator(); }
        object Activate_29_C1FullscreenDialog() { return new global::C1.Xaml.C1FullscreenDialog(); }
        object Activate_31_C1GridSplitter() { return new global::C1.Xaml.C1GridSplitter(); }
        object Activate_34_C1LayoutTransformer() { return new global::C1.Xaml.C1LayoutTransformer(); }
        object Activate_36_C1ListViewer() { return new global::C1.Xaml.C1ListViewer(); }
        object Activate_38_C1ItemCollection() { return new global::C1.Xaml.C1ItemCollection(); }
        object Activate_44_C1DataTemplateSelector() { return new global::C1.Xaml.C1DataTemplateSelector(); }
        object Activate_49_C1ListBox() { return new global::C1.Xaml.C1ListBox(); }
        object Activate_51_C1TileListBox() { return new global::C1.Xaml.C1TileListBox(); }
        object Activate_52_C1ListViewerItem() { return new global::C1.Xaml.C1ListViewerItem(); }
        object Activate_54_C1ListBoxItem() { return new global::C1.Xaml.C1ListBoxItem(); }
        object Activate_55_C1BrushBuilder() { return new global::C1.Xaml.C1BrushBuilder(); }
        object Activate_58_C1TileListBoxPanel() { return new global::C1.Xaml.C1TileListBoxPanel(); }
        object Activate_59_C1ListViewerPanel() { return new global::C1.Xaml.C1ListViewerPanel(); }
        object Activate_60_C1VirtualizingPanel() { return new global::C1.Xaml.C1VirtualizingPanel(); }
        object Activate_63_C1MenuItem() { return new global::C1.Xaml.C1MenuItem(); }
        object Activate_64_C1HierarchicalPresenter() { return new global::C1.Xaml.C1HierarchicalPresenter(); }
        object Activate_66_C1Menu() { return new global::C1.Xaml.C1Menu(); }
        object Activate_70_C1StyleSelector() { return new global::C1.Xaml.C1StyleSelector(); }
        object Activate_73_C1Separator() { return new global::C1.Xaml.C1Separator(); }
        object Activate_75_C1ContextMenu() { return new global::C1.Xaml.C1ContextMenu(); }
        object Activate_77_C1MenuList() { return new global::C1.Xaml.C1MenuList(); }
        object Activate_78_C1ScrollViewer() { return new global::C1.Xaml.C1ScrollViewer(); }
        object Activate_80_C1ProgressBar() { return new global::C1.Xaml.C1ProgressBar(); }
        object Activate_83_C1ProgressIndicator() { return new global::C1.Xaml.C1ProgressIndicator(); }
        object Activate_84_AngleConverter() { return new global::C1.Xaml.AngleConverter(); }
        object Activate_85_DoubleToThicknessConverter() { return new global::C1.Xaml.DoubleToThicknessConverter(); }
        object Activate_86_C1RadialMenuItem() { return new global::C1.Xaml.C1RadialMenuItem(); }
        object Activate_87_C1RadialMenu() { return new global::C1.Xaml.C1RadialMenu(); }
        object Activate_88_ArcSegmentDef() { return new global::C1.Xaml.ArcSegmentDef(); }
        object Activate_90_C1RadialColorItem() { return new global::C1.Xaml.C1RadialColorItem(); }
        object Activate_91_C1RadialBackgroundPresenter() { return new global::C1.Xaml.C1RadialBackgroundPresenter(); }
        object Activate_92_C1RadialSlider() { return new global::C1.Xaml.C1RadialSlider(); }
        object Activate_93_C1RadialNumericItem() { return new global::C1.Xaml.C1RadialNumericItem(); }
        object Activate_95_C1RadialColorItemsPresenter() { return new global::C1.Xaml.C1RadialColorItemsPresenter(); }
        object Activate_96_C1RadialMenuItemsPresenter() { return new global::C1.Xaml.C1RadialMenuItemsPresenter(); }
        object Activate_97_C1RadialPanel() { return new global::C1.Xaml.C1RadialPanel(); }
        object Activate_98_C1RangeSlider() { return new global::C1.Xaml.C1RangeSlider(); }
        object Activate_99_C1TabItemBorder() { return new global::C1.Xaml.C1TabItemBorder(); }
        object Activate_101_C1TabItemPresenter() { return new global::C1.Xaml.C1TabItemPresenter(); }
        object Activate_103_C1TabItem() { return new global::C1.Xaml.C1TabItem(); }
        object Activate_104_C1TabControl() { return new global::C1.Xaml.C1TabControl(); }
        object Activate_109_C1LinePanel() { return new global::C1.Xaml.C1LinePanel(); }
        object Activate_110_LineDefinitionCollection() { return new global::C1.Xaml.LineDefinitionCollection(); }
        object Activate_111_ObservableCollection() { return new global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.LineDefinition>(); }
        object Activate_112_Collection() { return new global::System.Collections.ObjectModel.Collection<global::C1.Xaml.LineDefinition>(); }
        object Activate_113_LineDefinition() { return new global::C1.Xaml.LineDefinition(); }
        object Activate_115_C1TabPanel() { return new global::C1.Xaml.C1TabPanel(); }
        object Activate_116_C1LayoutRounder() { return new global::C1.Xaml.C1LayoutRounder(); }
        object Activate_118_C1TreeView() { return new global::C1.Xaml.C1TreeView(); }
        object Activate_120_C1TreeViewItem() { return new global::C1.Xaml.C1TreeViewItem(); }
        object Activate_125_C1TreeViewLine() { return new global::C1.Xaml.C1TreeViewLine(); }
        object Activate_126_C1TreeViewLinePanel() { return new global::C1.Xaml.C1TreeViewLinePanel(); }
        object Activate_128_C1TreeViewExpandButton() { return new global::C1.Xaml.C1TreeViewExpandButton(); }
        object Activate_130_MetadataWorkaround() { return new global::C1.Xaml.MetadataWorkaround(); }
        object Activate_133_C1NumericBox() { return new global::C1.Xaml.C1NumericBox(); }
        object Activate_138_C1TextBoxBase() { return new global::C1.Xaml.C1TextBoxBase(); }
        object Activate_139_C1IMETextBox() { return new global::C1.Xaml.C1IMETextBox(); }
        object Activate_141_VisibilityConverter() { return new global::C1.Xaml.VisibilityConverter(); }
        object Activate_142_C1SideThicknessConverter() { return new global::C1.Xaml.C1SideThicknessConverter(); }
        object Activate_143_C1SideRadiusConverter() { return new global::C1.Xaml.C1SideRadiusConverter(); }
        object Activate_144_C1ProjectThicknessConverter() { return new global::C1.Xaml.C1ProjectThicknessConverter(); }
        object Activate_146_C1DateSelector() { return new global::C1.Xaml.C1DateSelector(); }
        object Activate_148_C1TimeSelector() { return new global::C1.Xaml.C1TimeSelector(); }
        object Activate_150_C1DateTimeSelector() { return new global::C1.Xaml.C1DateTimeSelector(); }
        object Activate_153_C1WrapPanel() { return new global::C1.Xaml.C1WrapPanel(); }
        void VectorAdd_38_C1ItemCollection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<object> collection = (global::System.Collections.Generic.ICollection<object>)instance;
            object vectorItem = item;
            collection.Add(vectorItem);
        }
    }
}
