using System;
using System.Linq;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Interop;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;

// Disable CS0105 duplicate using clause outputted by XmlnsDefinitions and XmlnsPrefix.
#pragma warning disable 0105

namespace C1.Xaml.RichTextBox.Menu.C1_Xaml_RichTextBox_Menu_XamlTypeInfo
{
    #pragma warning disable
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks","4.0.0.0")]
    internal partial class XamlTypeInfoProvider
    {
        private IXamlType CreateXamlType(
            int typeIndex)
        {
            XamlSystemBaseType xamlType = null;
            XamlUserType userType;
            string typeName = _typeNameTable[typeIndex];
            Type type = _typeTable[typeIndex];

            switch( typeIndex)
            {

                case 0 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Silverlight.Resources.Common`1<C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar>"));
                userType.Activator = Activate_0_C1_Silverlight_RichTextBox_Toolbar;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 1 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.Activator = Activate_1_Common;
                xamlType = userType;
                break;

                case 2 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 3 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ListMenuTool"));
                userType.Activator = Activate_3_C1BulletsMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 4 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_4_C1ListMenuTool;
                userType.AddMemberName("MarkerStyle");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 5 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1RadialMenuItem"));
                userType.AddMemberName("RichTextBox");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 6 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                userType.Activator = Activate_6_C1RadialMenuItem;
                userType.AddMemberName("Icon");
                userType.AddMemberName("ToolTip");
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
                userType.AddMemberName("IconStyle");
                userType.AddMemberName("IsCheckable");
                userType.AddMemberName("IsChecked");
                userType.AddMemberName("IsHighlighted");
                userType.AddMemberName("IsPointerOver");
                userType.AddMemberName("TextAlignment");
                userType.AddMemberName("TextWrapping");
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
                xamlType = userType;
                break;

                case 7 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 8 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                userType.Activator = Activate_8_C1RichTextBox;
                userType.SetContentPropertyName("C1.Xaml.RichTextBox.C1RichTextBox.Document");
                userType.AddMemberName("Document");
                xamlType = userType;
                break;

                case 9 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 10 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement"));
                userType.Activator = Activate_10_BeldaTor;
                userType.SetContentPropertyName("C1.Xaml.RichTextBox.Documents.BeldaTor.Blocks");
                userType.AddMemberName("Blocks");
                xamlType = userType;
                break;

                case 11 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.Activator = Activate_11_C1TextElement;
                userType.AddMemberName("Background");
                userType.AddMemberName("FontFamily");
                userType.AddMemberName("FontSize");
                userType.AddMemberName("FontStyle");
                userType.AddMemberName("FontWeight");
                userType.AddMemberName("Foreground");
                userType.AddMemberName("TextDecorations");
                userType.AddMemberName("VerticalAlignment");
                userType.AddMemberName("LineHeight");
                userType.AddMemberName("Margin");
                userType.AddMemberName("Padding");
                userType.AddMemberName("BorderThickness");
                userType.AddMemberName("CornerRadius");
                userType.AddMemberName("BorderBrush");
                userType.AddMemberName("Cursor");
                userType.AddMemberName("ToolTip");
                userType.AddMemberName("IsEditable");
                userType.AddMemberName("Visibility");
                userType.AddMemberName("Width");
                userType.AddMemberName("Height");
                userType.AddMemberName("MaxWidth");
                userType.AddMemberName("MaxHeight");
                userType.AddMemberName("MinWidth");
                userType.AddMemberName("MinHeight");
                userType.AddMemberName("Children");
                userType.AddMemberName("Index");
                userType.AddMemberName("IsCollapsed");
                userType.AddMemberName("Id");
                userType.AddMemberName("Name");
                userType.AddMemberName("ContentStart");
                userType.AddMemberName("ContentEnd");
                userType.AddMemberName("ContentRange");
                userType.AddMemberName("StartTag");
                userType.AddMemberName("EndTag");
                userType.AddMemberName("Parent");
                userType.AddMemberName("PreviousSibling");
                userType.AddMemberName("NextSibling");
                userType.AddMemberName("IsLeaf");
                userType.AddMemberName("IsRoot");
                userType.AddMemberName("Root");
                userType.AddMemberName("Style");
                xamlType = userType;
                break;

                case 12 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object") );
                userType.CollectionAdd = VectorAdd_12_ProxyCollection;
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 13 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement"));
                userType.AddMemberName("TextAlignment");
                userType.AddMemberName("TextIndent");
                userType.AddMemberName("PageBreakBefore");
                userType.AddMemberName("PageBreakAfter");
                xamlType = userType;
                break;

                case 14 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Center",  C1.Xaml.RichTextBox.Documents.C1TextAlignment.Center);
                userType.AddEnumValue("Left",  C1.Xaml.RichTextBox.Documents.C1TextAlignment.Left);
                userType.AddEnumValue("Right",  C1.Xaml.RichTextBox.Documents.C1TextAlignment.Right);
                userType.AddEnumValue("Justify",  C1.Xaml.RichTextBox.Documents.C1TextAlignment.Justify);
                xamlType = userType;
                break;

                case 15 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                xamlType = userType;
                break;

                case 16 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                xamlType = userType;
                break;

                case 17 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 18 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Auto",  C1.Xaml.RichTextBox.Documents.PageBreak.Auto);
                userType.AddEnumValue("Always",  C1.Xaml.RichTextBox.Documents.PageBreak.Always);
                xamlType = userType;
                break;

                case 19 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 20 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 21 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Normal",  Windows.UI.Text.FontStyle.Normal);
                userType.AddEnumValue("Oblique",  Windows.UI.Text.FontStyle.Oblique);
                userType.AddEnumValue("Italic",  Windows.UI.Text.FontStyle.Italic);
                xamlType = userType;
                break;

                case 22 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 23 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.RichTextBox.Documents.C1TextDecoration>") );
                userType.CollectionAdd = VectorAdd_23_C1TextDecorationCollection;
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 24 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.Activator = Activate_24_Collection;
                userType.CollectionAdd = VectorAdd_24_Collection;
                xamlType = userType;
                break;

                case 25 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.Activator = Activate_25_C1TextDecoration;
                userType.AddMemberName("Style");
                userType.AddMemberName("Location");
                userType.AddMemberName("Thickness");
                userType.AddMemberName("ThicknessUnit");
                userType.AddMemberName("LocationOffset");
                userType.AddMemberName("LocationOffsetUnit");
                xamlType = userType;
                break;

                case 26 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 27 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Underline",  C1.Xaml.RichTextBox.Documents.C1TextDecorationLocation.Underline);
                userType.AddEnumValue("OverLine",  C1.Xaml.RichTextBox.Documents.C1TextDecorationLocation.OverLine);
                userType.AddEnumValue("Strikethrough",  C1.Xaml.RichTextBox.Documents.C1TextDecorationLocation.Strikethrough);
                userType.AddEnumValue("Baseline",  C1.Xaml.RichTextBox.Documents.C1TextDecorationLocation.Baseline);
                userType.AddEnumValue("Line",  C1.Xaml.RichTextBox.Documents.C1TextDecorationLocation.Line);
                xamlType = userType;
                break;

                case 28 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Pixel",  C1.Xaml.RichTextBox.Documents.C1TextDecorationUnit.Pixel);
                userType.AddEnumValue("Font",  C1.Xaml.RichTextBox.Documents.C1TextDecorationUnit.Font);
                userType.AddEnumValue("Line",  C1.Xaml.RichTextBox.Documents.C1TextDecorationUnit.Line);
                xamlType = userType;
                break;

                case 29 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Baseline",  C1.Xaml.RichTextBox.Documents.C1VerticalAlignment.Baseline);
                userType.AddEnumValue("Top",  C1.Xaml.RichTextBox.Documents.C1VerticalAlignment.Top);
                userType.AddEnumValue("Bottom",  C1.Xaml.RichTextBox.Documents.C1VerticalAlignment.Bottom);
                userType.AddEnumValue("Middle",  C1.Xaml.RichTextBox.Documents.C1VerticalAlignment.Middle);
                userType.AddEnumValue("Super",  C1.Xaml.RichTextBox.Documents.C1VerticalAlignment.Super);
                userType.AddEnumValue("Sub",  C1.Xaml.RichTextBox.Documents.C1VerticalAlignment.Sub);
                xamlType = userType;
                break;

                case 30 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 31 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 32 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 33 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 34 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Visible",  C1.Xaml.RichTextBox.Documents.C1Visibility.Visible);
                userType.AddEnumValue("Hidden",  C1.Xaml.RichTextBox.Documents.C1Visibility.Hidden);
                userType.AddEnumValue("Collapsed",  C1.Xaml.RichTextBox.Documents.C1Visibility.Collapsed);
                xamlType = userType;
                break;

                case 35 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 36 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object") );
                userType.CollectionAdd = VectorAdd_36_Collection;
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 37 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 38 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 39 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 40 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 41 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.Tag"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 42 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object") );
                xamlType = userType;
                break;

                case 43 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.Tag"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 44 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object") );
                userType.DictionaryAdd = MapAdd_44_C1TextElementStyle;
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 45 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.AddMemberName("DefaultValue");
                userType.AddMemberName("Inherited");
                xamlType = userType;
                break;

                case 46 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("None",  C1.Xaml.RichTextBox.Documents.TextMarkerStyle.None);
                userType.AddEnumValue("Disc",  C1.Xaml.RichTextBox.Documents.TextMarkerStyle.Disc);
                userType.AddEnumValue("Circle",  C1.Xaml.RichTextBox.Documents.TextMarkerStyle.Circle);
                userType.AddEnumValue("Square",  C1.Xaml.RichTextBox.Documents.TextMarkerStyle.Square);
                userType.AddEnumValue("Box",  C1.Xaml.RichTextBox.Documents.TextMarkerStyle.Box);
                userType.AddEnumValue("LowerRoman",  C1.Xaml.RichTextBox.Documents.TextMarkerStyle.LowerRoman);
                userType.AddEnumValue("UpperRoman",  C1.Xaml.RichTextBox.Documents.TextMarkerStyle.UpperRoman);
                userType.AddEnumValue("LowerLatin",  C1.Xaml.RichTextBox.Documents.TextMarkerStyle.LowerLatin);
                userType.AddEnumValue("UpperLatin",  C1.Xaml.RichTextBox.Documents.TextMarkerStyle.UpperLatin);
                userType.AddEnumValue("Decimal",  C1.Xaml.RichTextBox.Documents.TextMarkerStyle.Decimal);
                xamlType = userType;
                break;

                case 47 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ItemsControl"));
                userType.Activator = Activate_47_C1RadialMenu;
                userType.AddMemberName("ItemIconStyle");
                userType.AddMemberName("AccentBrush");
                userType.AddMemberName("SectorCount");
                userType.AddMemberName("Icon");
                userType.AddMemberName("HasItems");
                userType.AddMemberName("IsCollapsed");
                userType.AddMemberName("RootElement");
                userType.AddMemberName("CurrentItem");
                userType.AddMemberName("AutoCollapse");
                userType.AddMemberName("ExpandAreaThickness");
                userType.AddMemberName("ColorItemStyle");
                userType.AddMemberName("RadialSliderStyle");
                userType.AddMemberName("NavigationButtonRelativeSize");
                userType.AddMemberName("NavigationButtonStyle");
                userType.AddMemberName("Offset");
                userType.AddMemberName("PlacementTarget");
                userType.AddMemberName("ToolTipPlacement");
                userType.AddMemberName("ToolTipTemplate");
                userType.AddMemberName("ShowToolTip");
                userType.AddMemberName("BackIcon");
                xamlType = userType;
                break;

                case 48 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 49 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 50 :
                userType = new XamlUserType(this, typeName, type, null);
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 51 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 52 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 53 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 54 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("None",  C1.Xaml.SelectedItemOptions.None);
                userType.AddEnumValue("Header",  C1.Xaml.SelectedItemOptions.Header);
                userType.AddEnumValue("Icon",  C1.Xaml.SelectedItemOptions.Icon);
                userType.AddEnumValue("All",  C1.Xaml.SelectedItemOptions.All);
                xamlType = userType;
                break;

                case 55 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 56 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ListMenuTool"));
                userType.Activator = Activate_56_C1NumberingMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 57 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_57_C1UndoMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 58 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1RadialMenuItem"));
                userType.AddMemberName("RichTextBox");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 59 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_59_C1RedoMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 60 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_60_C1ClearFormattingMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 61 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_61_C1SelectAllMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 62 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_62_C1InsertImageMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 63 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_63_C1LeftAlignMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 64 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_64_C1CenterAlignMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 65 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_65_C1RightAlignMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 66 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_66_C1JustifyMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 67 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_67_C1InsertHyperlinkMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 68 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_68_C1RemoveHyperlinkMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 69 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_69_C1InsertTableMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 70 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_70_C1CopyMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 71 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_71_C1CutMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 72 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_72_C1PasteMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 73 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1SizeMenuTool"));
                userType.Activator = Activate_73_C1FontSizeMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 74 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1RadialNumericItem"));
                userType.AddMemberName("RichTextBox");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 75 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1RadialMenuItem"));
                userType.Activator = Activate_75_C1RadialNumericItem;
                userType.AddMemberName("Minimum");
                userType.AddMemberName("Maximum");
                userType.AddMemberName("MarkStartAngle");
                userType.AddMemberName("MarkEndAngle");
                userType.AddMemberName("Value");
                userType.AddMemberName("Interval");
                userType.AddMemberName("GaugeStartAngle");
                userType.AddMemberName("SliderMargin");
                userType.AddMemberName("PointerStyle");
                userType.AddMemberName("MarkStyle");
                userType.AddMemberName("FocusCuesVisibility");
                userType.AddMemberName("DisabledCuesVisibility");
                xamlType = userType;
                break;

                case 76 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ApplyColorMenuTool"));
                userType.Activator = Activate_76_C1ApplyColorMenuToolGroup;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 77 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1RadialMenuItem"));
                userType.AddMemberName("RichTextBox");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 78 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ApplyColorMenuTool"));
                userType.Activator = Activate_78_C1FontColorMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 79 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ApplyColorMenuTool"));
                userType.Activator = Activate_79_C1TextHighlightMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 80 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ApplyColorMenuTool"));
                userType.Activator = Activate_80_C1FillColorMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 81 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_81_C1FontFamilyMenuTool;
                userType.AddMemberName("FontFamilies");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 82 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object") );
                userType.CollectionAdd = VectorAdd_82_List;
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 83 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_83_C1SubscriptMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 84 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_84_C1SuperscriptMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 85 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_85_C1StrikethroughMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 86 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_86_C1UnderlineMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 87 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_87_C1BoldMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 88 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_88_C1ItalicMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 89 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_89_C1UnmergeCellMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 90 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_90_C1TopAlignMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 91 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_91_C1VerticalCenterAlignMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 92 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool"));
                userType.Activator = Activate_92_C1BottomAlignMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 93 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_93_C1MergeCellsMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 94 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_94_C1InsertColumnsLeftMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 95 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_95_C1InsertRowsAboveMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 96 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_96_C1InsertColumnsRightMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 97 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_97_C1InsertRowsBelowMenuTool;
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 98 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                userType.Activator = Activate_98_C1RichTextBoxMenu;
                userType.AddMemberName("AccentBrush");
                userType.AddMemberName("BorderBrush");
                userType.AddMemberName("PlacementTarget");
                userType.AddMemberName("RichTextBox");
                userType.AddMemberName("Offset");
                userType.AddMemberName("FontFamilies");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 99 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 100 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                userType.Activator = Activate_100_C1ImageDialog;
                userType.AddMemberName("Url");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 101 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                userType.Activator = Activate_101_C1HyperlinkDialog;
                userType.AddMemberName("Text");
                userType.AddMemberName("Url");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 102 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                userType.Activator = Activate_102_C1TableDialog;
                userType.AddMemberName("ColumnsNumber");
                userType.AddMemberName("RowsNumber");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 103 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                userType.Activator = Activate_103_C1FontFamilyPicker;
                userType.AddMemberName("FontFamilies");
                userType.AddMemberName("SelectedFont");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 104 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                userType.Activator = Activate_104_C1NumericBox;
                userType.AddMemberName("Minimum");
                userType.AddMemberName("Value");
                userType.AddMemberName("Culture");
                userType.AddMemberName("Format");
                userType.AddMemberName("Maximum");
                userType.AddMemberName("Increment");
                userType.AddMemberName("ShowButtons");
                userType.AddMemberName("IsReadOnly");
                userType.AddMemberName("TextAlignment");
                userType.AddMemberName("SelectionStart");
                userType.AddMemberName("SelectionLength");
                userType.AddMemberName("AllowNull");
                userType.AddMemberName("Delay");
                userType.AddMemberName("Interval");
                userType.AddMemberName("InputScope");
                userType.AddMemberName("Watermark");
                userType.AddMemberName("HandleUpDownKeys");
                userType.AddMemberName("RangeValidationMode");
                userType.AddMemberName("CornerRadius");
                userType.AddMemberName("SelectOnFocus");
                userType.AddMemberName("FocusCuesVisibility");
                userType.AddMemberName("DisabledCuesVisibility");
                userType.AddMemberName("IsMouseOver");
                userType.AddMemberName("IsFocused");
                userType.AddMemberName("ValidationDecoratorStyle");
                userType.AddMemberName("MouseOverBrush");
                userType.AddMemberName("SelectionBackground");
                userType.AddMemberName("SelectionForeground");
                userType.AddMemberName("CaretBrush");
                userType.AddMemberName("PressedBrush");
                userType.AddMemberName("FocusBrush");
                userType.AddMemberName("ButtonBackground");
                userType.AddMemberName("ButtonForeground");
                xamlType = userType;
                break;

                case 105 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 106 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 107 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Always",  C1.Xaml.RangeValidationMode.Always);
                userType.AddEnumValue("AlwaysTruncate",  C1.Xaml.RangeValidationMode.AlwaysTruncate);
                userType.AddEnumValue("OnLostFocus",  C1.Xaml.RangeValidationMode.OnLostFocus);
                xamlType = userType;
                break;

                case 108 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Never",  C1.Xaml.SelectOnFocusCondition.Never);
                userType.AddEnumValue("Always",  C1.Xaml.SelectOnFocusCondition.Always);
                userType.AddEnumValue("OnDefaultSelection",  C1.Xaml.SelectOnFocusCondition.OnDefaultSelection);
                xamlType = userType;
                break;

                case 109 :
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

                case 110 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_110_C1DeleteTableMenuTool;
                userType.AddMemberName("TargetType");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 111 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Table",  Menu.TableTargetType.Table);
                userType.AddEnumValue("Row",  Menu.TableTargetType.Row);
                userType.AddEnumValue("Column",  Menu.TableTargetType.Column);
                userType.AddEnumValue("Cell",  Menu.TableTargetType.Cell);
                userType.AddEnumValue("Range",  Menu.TableTargetType.Range);
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 112 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1RadialColorItem"));
                userType.Activator = Activate_112_C1ColorMenuTool;
                userType.AddMemberName("RichTextBox");
                userType.SetIsLocalType();
                xamlType = userType;
                break;

                case 113 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1RadialMenuItem"));
                userType.Activator = Activate_113_C1RadialColorItem;
                userType.AddMemberName("Color");
                userType.AddMemberName("Brush");
                userType.AddMemberName("HasContent");
                userType.AddMemberName("Index");
                userType.AddMemberName("FocusCuesVisibility");
                userType.AddMemberName("DisabledCuesVisibility");
                xamlType = userType;
                break;

                case 114 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                userType.SetIsReturnTypeStub();
                xamlType = userType;
                break;

                case 115 :
                userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool"));
                userType.Activator = Activate_115_C1SelectTableMenuTool;
                userType.AddMemberName("TargetType");
                userType.SetIsLocalType();
                xamlType = userType;
                break;
            }
            return xamlType;
        }
    }
}
