using C1.Xaml;
using C1.Xaml.RichTextBox;
using C1.Xaml.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox.Menu.C1_Xaml_RichTextBox_Menu_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private Windows.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            XamlMember member = null;

            switch (longMemberName)
            {
            case "C1.Xaml.RichTextBox.C1ToggleMenuTool.RichTextBox":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1ToggleMenuTool");
                member = new XamlMember(this, "RichTextBox", "C1.Xaml.RichTextBox.C1RichTextBox");
                member.SetIsDependencyProperty();
                member.Getter = get_0_C1ToggleMenuTool_RichTextBox;
                member.Setter = set_0_C1ToggleMenuTool_RichTextBox;
                break;
            case "C1.Xaml.RichTextBox.C1RichTextBox.Document":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1RichTextBox");
                member = new XamlMember(this, "Document", "C1.Xaml.RichTextBox.Documents.BeldaTor");
                member.SetIsDependencyProperty();
                member.Getter = get_1_C1RichTextBox_Document;
                member.Setter = set_1_C1RichTextBox_Document;
                break;
            case "C1.Xaml.RichTextBox.Documents.BeldaTor.Blocks":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.BeldaTor");
                member = new XamlMember(this, "Blocks", "C1.Xaml.RichTextBox.ProxyCollection`1<C1.Xaml.RichTextBox.Documents.C1Block>");
                member.Getter = get_2_BeldaTor_Blocks;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1Block.TextAlignment":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1Block");
                member = new XamlMember(this, "TextAlignment", "C1.Xaml.RichTextBox.Documents.C1TextAlignment");
                member.Getter = get_3_C1Block_TextAlignment;
                member.Setter = set_3_C1Block_TextAlignment;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1Block.TextIndent":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1Block");
                member = new XamlMember(this, "TextIndent", "Double");
                member.Getter = get_4_C1Block_TextIndent;
                member.Setter = set_4_C1Block_TextIndent;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1Block.PageBreakBefore":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1Block");
                member = new XamlMember(this, "PageBreakBefore", "C1.Xaml.RichTextBox.Documents.PageBreak");
                member.Getter = get_5_C1Block_PageBreakBefore;
                member.Setter = set_5_C1Block_PageBreakBefore;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1Block.PageBreakAfter":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1Block");
                member = new XamlMember(this, "PageBreakAfter", "C1.Xaml.RichTextBox.Documents.PageBreak");
                member.Getter = get_6_C1Block_PageBreakAfter;
                member.Setter = set_6_C1Block_PageBreakAfter;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Background":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Background", "Windows.UI.Xaml.Media.Brush");
                member.Getter = get_7_C1TextElement_Background;
                member.Setter = set_7_C1TextElement_Background;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.FontFamily":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "FontFamily", "Windows.UI.Xaml.Media.FontFamily");
                member.Getter = get_8_C1TextElement_FontFamily;
                member.Setter = set_8_C1TextElement_FontFamily;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.FontSize":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "FontSize", "Double");
                member.Getter = get_9_C1TextElement_FontSize;
                member.Setter = set_9_C1TextElement_FontSize;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.FontStyle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "FontStyle", "Windows.UI.Text.FontStyle");
                member.Getter = get_10_C1TextElement_FontStyle;
                member.Setter = set_10_C1TextElement_FontStyle;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.FontWeight":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "FontWeight", "Windows.UI.Text.FontWeight");
                member.Getter = get_11_C1TextElement_FontWeight;
                member.Setter = set_11_C1TextElement_FontWeight;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Foreground":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Foreground", "Windows.UI.Xaml.Media.Brush");
                member.Getter = get_12_C1TextElement_Foreground;
                member.Setter = set_12_C1TextElement_Foreground;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.TextDecorations":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "TextDecorations", "C1.Xaml.RichTextBox.Documents.C1TextDecorationCollection");
                member.Getter = get_13_C1TextElement_TextDecorations;
                member.Setter = set_13_C1TextElement_TextDecorations;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextDecoration.Style":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextDecoration");
                member = new XamlMember(this, "Style", "Windows.UI.Xaml.Style");
                member.Getter = get_14_C1TextDecoration_Style;
                member.Setter = set_14_C1TextDecoration_Style;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextDecoration.Location":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextDecoration");
                member = new XamlMember(this, "Location", "C1.Xaml.RichTextBox.Documents.C1TextDecorationLocation");
                member.Getter = get_15_C1TextDecoration_Location;
                member.Setter = set_15_C1TextDecoration_Location;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextDecoration.Thickness":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextDecoration");
                member = new XamlMember(this, "Thickness", "Double");
                member.Getter = get_16_C1TextDecoration_Thickness;
                member.Setter = set_16_C1TextDecoration_Thickness;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextDecoration.ThicknessUnit":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextDecoration");
                member = new XamlMember(this, "ThicknessUnit", "C1.Xaml.RichTextBox.Documents.C1TextDecorationUnit");
                member.Getter = get_17_C1TextDecoration_ThicknessUnit;
                member.Setter = set_17_C1TextDecoration_ThicknessUnit;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextDecoration.LocationOffset":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextDecoration");
                member = new XamlMember(this, "LocationOffset", "Double");
                member.Getter = get_18_C1TextDecoration_LocationOffset;
                member.Setter = set_18_C1TextDecoration_LocationOffset;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextDecoration.LocationOffsetUnit":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextDecoration");
                member = new XamlMember(this, "LocationOffsetUnit", "C1.Xaml.RichTextBox.Documents.C1TextDecorationUnit");
                member.Getter = get_19_C1TextDecoration_LocationOffsetUnit;
                member.Setter = set_19_C1TextDecoration_LocationOffsetUnit;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.VerticalAlignment":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "VerticalAlignment", "C1.Xaml.RichTextBox.Documents.C1VerticalAlignment");
                member.Getter = get_20_C1TextElement_VerticalAlignment;
                member.Setter = set_20_C1TextElement_VerticalAlignment;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.LineHeight":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "LineHeight", "Double");
                member.Getter = get_21_C1TextElement_LineHeight;
                member.Setter = set_21_C1TextElement_LineHeight;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Margin":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Margin", "Windows.UI.Xaml.Thickness");
                member.Getter = get_22_C1TextElement_Margin;
                member.Setter = set_22_C1TextElement_Margin;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Padding":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Padding", "Windows.UI.Xaml.Thickness");
                member.Getter = get_23_C1TextElement_Padding;
                member.Setter = set_23_C1TextElement_Padding;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.BorderThickness":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "BorderThickness", "Windows.UI.Xaml.Thickness");
                member.Getter = get_24_C1TextElement_BorderThickness;
                member.Setter = set_24_C1TextElement_BorderThickness;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.CornerRadius":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                member.Getter = get_25_C1TextElement_CornerRadius;
                member.Setter = set_25_C1TextElement_CornerRadius;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.BorderBrush":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "BorderBrush", "Windows.UI.Xaml.Media.Brush");
                member.Getter = get_26_C1TextElement_BorderBrush;
                member.Setter = set_26_C1TextElement_BorderBrush;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Cursor":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Cursor", "Windows.UI.Core.CoreCursor");
                member.Getter = get_27_C1TextElement_Cursor;
                member.Setter = set_27_C1TextElement_Cursor;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.ToolTip":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "ToolTip", "Object");
                member.Getter = get_28_C1TextElement_ToolTip;
                member.Setter = set_28_C1TextElement_ToolTip;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.IsEditable":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "IsEditable", "Boolean");
                member.Getter = get_29_C1TextElement_IsEditable;
                member.Setter = set_29_C1TextElement_IsEditable;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Visibility":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Visibility", "C1.Xaml.RichTextBox.Documents.C1Visibility");
                member.Getter = get_30_C1TextElement_Visibility;
                member.Setter = set_30_C1TextElement_Visibility;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Width":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Width", "C1.Xaml.RichTextBox.Documents.C1Length");
                member.Getter = get_31_C1TextElement_Width;
                member.Setter = set_31_C1TextElement_Width;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Height":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Height", "C1.Xaml.RichTextBox.Documents.C1Length");
                member.Getter = get_32_C1TextElement_Height;
                member.Setter = set_32_C1TextElement_Height;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.MaxWidth":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "MaxWidth", "C1.Xaml.RichTextBox.Documents.C1Length");
                member.Getter = get_33_C1TextElement_MaxWidth;
                member.Setter = set_33_C1TextElement_MaxWidth;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.MaxHeight":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "MaxHeight", "C1.Xaml.RichTextBox.Documents.C1Length");
                member.Getter = get_34_C1TextElement_MaxHeight;
                member.Setter = set_34_C1TextElement_MaxHeight;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.MinWidth":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "MinWidth", "C1.Xaml.RichTextBox.Documents.C1Length");
                member.Getter = get_35_C1TextElement_MinWidth;
                member.Setter = set_35_C1TextElement_MinWidth;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.MinHeight":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "MinHeight", "C1.Xaml.RichTextBox.Documents.C1Length");
                member.Getter = get_36_C1TextElement_MinHeight;
                member.Setter = set_36_C1TextElement_MinHeight;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Children":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Children", "System.Collections.ObjectModel.Collection`1<C1.Xaml.RichTextBox.Documents.C1TextElement>");
                member.Getter = get_37_C1TextElement_Children;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Index":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Index", "Int32");
                member.Getter = get_38_C1TextElement_Index;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.IsCollapsed":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "IsCollapsed", "Boolean");
                member.Getter = get_39_C1TextElement_IsCollapsed;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Id":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Id", "String");
                member.Getter = get_40_C1TextElement_Id;
                member.Setter = set_40_C1TextElement_Id;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Name":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Name", "String");
                member.Getter = get_41_C1TextElement_Name;
                member.Setter = set_41_C1TextElement_Name;
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.ContentStart":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "ContentStart", "C1.Xaml.RichTextBox.Documents.C1TextPointer");
                member.Getter = get_42_C1TextElement_ContentStart;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.ContentEnd":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "ContentEnd", "C1.Xaml.RichTextBox.Documents.C1TextPointer");
                member.Getter = get_43_C1TextElement_ContentEnd;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.ContentRange":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "ContentRange", "C1.Xaml.RichTextBox.Documents.C1TextRange");
                member.Getter = get_44_C1TextElement_ContentRange;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.StartTag":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "StartTag", "C1.Xaml.RichTextBox.Documents.StartTag");
                member.Getter = get_45_C1TextElement_StartTag;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.EndTag":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "EndTag", "C1.Xaml.RichTextBox.Documents.EndTag");
                member.Getter = get_46_C1TextElement_EndTag;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Parent":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Parent", "C1.Xaml.RichTextBox.Documents.C1TextElement");
                member.Getter = get_47_C1TextElement_Parent;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.PreviousSibling":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "PreviousSibling", "C1.Xaml.RichTextBox.Documents.C1TextElement");
                member.Getter = get_48_C1TextElement_PreviousSibling;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.NextSibling":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "NextSibling", "C1.Xaml.RichTextBox.Documents.C1TextElement");
                member.Getter = get_49_C1TextElement_NextSibling;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.IsLeaf":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "IsLeaf", "Boolean");
                member.Getter = get_50_C1TextElement_IsLeaf;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.IsRoot":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "IsRoot", "Boolean");
                member.Getter = get_51_C1TextElement_IsRoot;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Root":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Root", "C1.Xaml.RichTextBox.Documents.C1TextElement");
                member.Getter = get_52_C1TextElement_Root;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.C1TextElement.Style":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.C1TextElement");
                member = new XamlMember(this, "Style", "C1.Xaml.RichTextBox.Documents.C1TextElementStyle");
                member.Getter = get_53_C1TextElement_Style;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.StyleProperty.DefaultValue":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.StyleProperty");
                member = new XamlMember(this, "DefaultValue", "Object");
                member.Getter = get_54_StyleProperty_DefaultValue;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.Documents.StyleProperty.Inherited":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.Documents.StyleProperty");
                member = new XamlMember(this, "Inherited", "Boolean");
                member.Getter = get_55_StyleProperty_Inherited;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.C1ListMenuTool.MarkerStyle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1ListMenuTool");
                member = new XamlMember(this, "MarkerStyle", "C1.Xaml.RichTextBox.Documents.TextMarkerStyle");
                member.Getter = get_56_C1ListMenuTool_MarkerStyle;
                member.Setter = set_56_C1ListMenuTool_MarkerStyle;
                break;
            case "C1.Xaml.C1RadialMenuItem.Icon":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "Icon", "Object");
                member.SetIsDependencyProperty();
                member.Getter = get_57_C1RadialMenuItem_Icon;
                member.Setter = set_57_C1RadialMenuItem_Icon;
                break;
            case "C1.Xaml.C1RadialMenuItem.ToolTip":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "ToolTip", "Object");
                member.SetIsDependencyProperty();
                member.Getter = get_58_C1RadialMenuItem_ToolTip;
                member.Setter = set_58_C1RadialMenuItem_ToolTip;
                break;
            case "C1.Xaml.C1RadialMenuItem.Index":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "Index", "Int32");
                member.Getter = get_59_C1RadialMenuItem_Index;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1RadialMenuItem.HasItems":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "HasItems", "Boolean");
                member.Getter = get_60_C1RadialMenuItem_HasItems;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1RadialMenuItem.HasContent":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "HasContent", "Boolean");
                member.Getter = get_61_C1RadialMenuItem_HasContent;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1RadialMenuItem.ParentItem":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "ParentItem", "Windows.UI.Xaml.Controls.ItemsControl");
                member.Getter = get_62_C1RadialMenuItem_ParentItem;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1RadialMenuItem.Menu":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "Menu", "C1.Xaml.C1RadialMenu");
                member.Getter = get_63_C1RadialMenuItem_Menu;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1RadialMenuItem.Angle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "Angle", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_64_C1RadialMenuItem_Angle;
                member.Setter = set_64_C1RadialMenuItem_Angle;
                break;
            case "C1.Xaml.C1RadialMenuItem.ExpandAreaThickness":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "ExpandAreaThickness", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_65_C1RadialMenuItem_ExpandAreaThickness;
                member.Setter = set_65_C1RadialMenuItem_ExpandAreaThickness;
                break;
            case "C1.Xaml.C1RadialMenuItem.CenterPoint":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "CenterPoint", "Windows.Foundation.Point");
                member.SetIsDependencyProperty();
                member.Getter = get_66_C1RadialMenuItem_CenterPoint;
                member.Setter = set_66_C1RadialMenuItem_CenterPoint;
                break;
            case "C1.Xaml.C1RadialMenuItem.OuterArc":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "OuterArc", "C1.Xaml.ArcSegmentDef");
                member.SetIsDependencyProperty();
                member.Getter = get_67_C1RadialMenuItem_OuterArc;
                member.Setter = set_67_C1RadialMenuItem_OuterArc;
                break;
            case "C1.Xaml.C1RadialMenuItem.ExpandArc":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "ExpandArc", "C1.Xaml.ArcSegmentDef");
                member.SetIsDependencyProperty();
                member.Getter = get_68_C1RadialMenuItem_ExpandArc;
                member.Setter = set_68_C1RadialMenuItem_ExpandArc;
                break;
            case "C1.Xaml.C1RadialMenuItem.CheckArc":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "CheckArc", "C1.Xaml.ArcSegmentDef");
                member.SetIsDependencyProperty();
                member.Getter = get_69_C1RadialMenuItem_CheckArc;
                member.Setter = set_69_C1RadialMenuItem_CheckArc;
                break;
            case "C1.Xaml.C1RadialMenuItem.Command":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "Command", "System.Windows.Input.ICommand");
                member.SetIsDependencyProperty();
                member.Getter = get_70_C1RadialMenuItem_Command;
                member.Setter = set_70_C1RadialMenuItem_Command;
                break;
            case "C1.Xaml.C1RadialMenuItem.CommandParameter":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "CommandParameter", "Object");
                member.SetIsDependencyProperty();
                member.Getter = get_71_C1RadialMenuItem_CommandParameter;
                member.Setter = set_71_C1RadialMenuItem_CommandParameter;
                break;
            case "C1.Xaml.C1RadialMenuItem.GroupName":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "GroupName", "String");
                member.SetIsDependencyProperty();
                member.Getter = get_72_C1RadialMenuItem_GroupName;
                member.Setter = set_72_C1RadialMenuItem_GroupName;
                break;
            case "C1.Xaml.C1RadialMenuItem.Header":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "Header", "Object");
                member.SetIsDependencyProperty();
                member.Getter = get_73_C1RadialMenuItem_Header;
                member.Setter = set_73_C1RadialMenuItem_Header;
                break;
            case "C1.Xaml.C1RadialMenuItem.HeaderTemplate":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "HeaderTemplate", "Windows.UI.Xaml.DataTemplate");
                member.SetIsDependencyProperty();
                member.Getter = get_74_C1RadialMenuItem_HeaderTemplate;
                member.Setter = set_74_C1RadialMenuItem_HeaderTemplate;
                break;
            case "C1.Xaml.C1RadialMenuItem.AccentBrush":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "AccentBrush", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_75_C1RadialMenuItem_AccentBrush;
                member.Setter = set_75_C1RadialMenuItem_AccentBrush;
                break;
            case "C1.Xaml.C1RadialMenuItem.IconStyle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "IconStyle", "Windows.UI.Xaml.Style");
                member.SetIsDependencyProperty();
                member.Getter = get_76_C1RadialMenuItem_IconStyle;
                member.Setter = set_76_C1RadialMenuItem_IconStyle;
                break;
            case "C1.Xaml.C1RadialMenuItem.IsCheckable":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "IsCheckable", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_77_C1RadialMenuItem_IsCheckable;
                member.Setter = set_77_C1RadialMenuItem_IsCheckable;
                break;
            case "C1.Xaml.C1RadialMenuItem.IsChecked":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "IsChecked", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_78_C1RadialMenuItem_IsChecked;
                member.Setter = set_78_C1RadialMenuItem_IsChecked;
                break;
            case "C1.Xaml.C1RadialMenuItem.IsHighlighted":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "IsHighlighted", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_79_C1RadialMenuItem_IsHighlighted;
                member.Setter = set_79_C1RadialMenuItem_IsHighlighted;
                break;
            case "C1.Xaml.C1RadialMenuItem.IsPointerOver":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "IsPointerOver", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_80_C1RadialMenuItem_IsPointerOver;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1RadialMenuItem.TextAlignment":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "TextAlignment", "Windows.UI.Xaml.TextAlignment");
                member.SetIsDependencyProperty();
                member.Getter = get_81_C1RadialMenuItem_TextAlignment;
                member.Setter = set_81_C1RadialMenuItem_TextAlignment;
                break;
            case "C1.Xaml.C1RadialMenuItem.TextWrapping":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "TextWrapping", "Windows.UI.Xaml.TextWrapping");
                member.SetIsDependencyProperty();
                member.Getter = get_82_C1RadialMenuItem_TextWrapping;
                member.Setter = set_82_C1RadialMenuItem_TextWrapping;
                break;
            case "C1.Xaml.C1RadialMenuItem.ShowSelectedItem":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "ShowSelectedItem", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_83_C1RadialMenuItem_ShowSelectedItem;
                member.Setter = set_83_C1RadialMenuItem_ShowSelectedItem;
                break;
            case "C1.Xaml.C1RadialMenuItem.SelectedItemOptions":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "SelectedItemOptions", "C1.Xaml.SelectedItemOptions");
                member.SetIsDependencyProperty();
                member.Getter = get_84_C1RadialMenuItem_SelectedItemOptions;
                member.Setter = set_84_C1RadialMenuItem_SelectedItemOptions;
                break;
            case "C1.Xaml.C1RadialMenuItem.SelectedIndex":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "SelectedIndex", "Int32");
                member.SetIsDependencyProperty();
                member.Getter = get_85_C1RadialMenuItem_SelectedIndex;
                member.Setter = set_85_C1RadialMenuItem_SelectedIndex;
                break;
            case "C1.Xaml.C1RadialMenuItem.AutoSelect":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "AutoSelect", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_86_C1RadialMenuItem_AutoSelect;
                member.Setter = set_86_C1RadialMenuItem_AutoSelect;
                break;
            case "C1.Xaml.C1RadialMenuItem.IsSelectable":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "IsSelectable", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_87_C1RadialMenuItem_IsSelectable;
                member.Setter = set_87_C1RadialMenuItem_IsSelectable;
                break;
            case "C1.Xaml.C1RadialMenuItem.SectorCount":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "SectorCount", "Int32");
                member.SetIsDependencyProperty();
                member.Getter = get_88_C1RadialMenuItem_SectorCount;
                member.Setter = set_88_C1RadialMenuItem_SectorCount;
                break;
            case "C1.Xaml.C1RadialMenuItem.DisplayIndex":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "DisplayIndex", "Int32");
                member.SetIsDependencyProperty();
                member.Getter = get_89_C1RadialMenuItem_DisplayIndex;
                member.Setter = set_89_C1RadialMenuItem_DisplayIndex;
                break;
            case "C1.Xaml.C1RadialMenuItem.ItemContainerStyle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "ItemContainerStyle", "Windows.UI.Xaml.Style");
                member.SetIsDependencyProperty();
                member.Getter = get_90_C1RadialMenuItem_ItemContainerStyle;
                member.Setter = set_90_C1RadialMenuItem_ItemContainerStyle;
                break;
            case "C1.Xaml.C1RadialMenuItem.CollapseOnClick":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "CollapseOnClick", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_91_C1RadialMenuItem_CollapseOnClick;
                member.Setter = set_91_C1RadialMenuItem_CollapseOnClick;
                break;
            case "C1.Xaml.C1RadialMenuItem.FocusCuesVisibility":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                member.SetIsDependencyProperty();
                member.Getter = get_92_C1RadialMenuItem_FocusCuesVisibility;
                member.Setter = set_92_C1RadialMenuItem_FocusCuesVisibility;
                break;
            case "C1.Xaml.C1RadialMenuItem.DisabledCuesVisibility":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                member.SetIsDependencyProperty();
                member.Getter = get_93_C1RadialMenuItem_DisabledCuesVisibility;
                member.Setter = set_93_C1RadialMenuItem_DisabledCuesVisibility;
                break;
            case "C1.Xaml.C1RadialMenuItem.HeaderBackground":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "HeaderBackground", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_94_C1RadialMenuItem_HeaderBackground;
                member.Setter = set_94_C1RadialMenuItem_HeaderBackground;
                break;
            case "C1.Xaml.C1RadialMenuItem.HeaderForeground":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
                member = new XamlMember(this, "HeaderForeground", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_95_C1RadialMenuItem_HeaderForeground;
                member.Setter = set_95_C1RadialMenuItem_HeaderForeground;
                break;
            case "C1.Xaml.RichTextBox.C1MenuTool.RichTextBox":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1MenuTool");
                member = new XamlMember(this, "RichTextBox", "C1.Xaml.RichTextBox.C1RichTextBox");
                member.SetIsDependencyProperty();
                member.Getter = get_96_C1MenuTool_RichTextBox;
                member.Setter = set_96_C1MenuTool_RichTextBox;
                break;
            case "C1.Xaml.RichTextBox.C1SizeMenuTool.RichTextBox":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1SizeMenuTool");
                member = new XamlMember(this, "RichTextBox", "C1.Xaml.RichTextBox.C1RichTextBox");
                member.SetIsDependencyProperty();
                member.Getter = get_97_C1SizeMenuTool_RichTextBox;
                member.Setter = set_97_C1SizeMenuTool_RichTextBox;
                break;
            case "C1.Xaml.C1RadialNumericItem.Minimum":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialNumericItem");
                member = new XamlMember(this, "Minimum", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_98_C1RadialNumericItem_Minimum;
                member.Setter = set_98_C1RadialNumericItem_Minimum;
                break;
            case "C1.Xaml.C1RadialNumericItem.Maximum":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialNumericItem");
                member = new XamlMember(this, "Maximum", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_99_C1RadialNumericItem_Maximum;
                member.Setter = set_99_C1RadialNumericItem_Maximum;
                break;
            case "C1.Xaml.C1RadialNumericItem.MarkStartAngle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialNumericItem");
                member = new XamlMember(this, "MarkStartAngle", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_100_C1RadialNumericItem_MarkStartAngle;
                member.Setter = set_100_C1RadialNumericItem_MarkStartAngle;
                break;
            case "C1.Xaml.C1RadialNumericItem.MarkEndAngle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialNumericItem");
                member = new XamlMember(this, "MarkEndAngle", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_101_C1RadialNumericItem_MarkEndAngle;
                member.Setter = set_101_C1RadialNumericItem_MarkEndAngle;
                break;
            case "C1.Xaml.C1RadialNumericItem.Value":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialNumericItem");
                member = new XamlMember(this, "Value", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_102_C1RadialNumericItem_Value;
                member.Setter = set_102_C1RadialNumericItem_Value;
                break;
            case "C1.Xaml.C1RadialNumericItem.Interval":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialNumericItem");
                member = new XamlMember(this, "Interval", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_103_C1RadialNumericItem_Interval;
                member.Setter = set_103_C1RadialNumericItem_Interval;
                break;
            case "C1.Xaml.C1RadialNumericItem.GaugeStartAngle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialNumericItem");
                member = new XamlMember(this, "GaugeStartAngle", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_104_C1RadialNumericItem_GaugeStartAngle;
                member.Setter = set_104_C1RadialNumericItem_GaugeStartAngle;
                break;
            case "C1.Xaml.C1RadialNumericItem.SliderMargin":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialNumericItem");
                member = new XamlMember(this, "SliderMargin", "Windows.UI.Xaml.Thickness");
                member.SetIsDependencyProperty();
                member.Getter = get_105_C1RadialNumericItem_SliderMargin;
                member.Setter = set_105_C1RadialNumericItem_SliderMargin;
                break;
            case "C1.Xaml.C1RadialNumericItem.PointerStyle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialNumericItem");
                member = new XamlMember(this, "PointerStyle", "Windows.UI.Xaml.Style");
                member.SetIsDependencyProperty();
                member.Getter = get_106_C1RadialNumericItem_PointerStyle;
                member.Setter = set_106_C1RadialNumericItem_PointerStyle;
                break;
            case "C1.Xaml.C1RadialNumericItem.MarkStyle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialNumericItem");
                member = new XamlMember(this, "MarkStyle", "Windows.UI.Xaml.Style");
                member.SetIsDependencyProperty();
                member.Getter = get_107_C1RadialNumericItem_MarkStyle;
                member.Setter = set_107_C1RadialNumericItem_MarkStyle;
                break;
            case "C1.Xaml.C1RadialNumericItem.FocusCuesVisibility":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialNumericItem");
                member = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                member.SetIsDependencyProperty();
                member.Getter = get_108_C1RadialNumericItem_FocusCuesVisibility;
                member.Setter = set_108_C1RadialNumericItem_FocusCuesVisibility;
                break;
            case "C1.Xaml.C1RadialNumericItem.DisabledCuesVisibility":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialNumericItem");
                member = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                member.SetIsDependencyProperty();
                member.Getter = get_109_C1RadialNumericItem_DisabledCuesVisibility;
                member.Setter = set_109_C1RadialNumericItem_DisabledCuesVisibility;
                break;
            case "C1.Xaml.RichTextBox.C1ApplyColorMenuTool.RichTextBox":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1ApplyColorMenuTool");
                member = new XamlMember(this, "RichTextBox", "C1.Xaml.RichTextBox.C1RichTextBox");
                member.SetIsDependencyProperty();
                member.Getter = get_110_C1ApplyColorMenuTool_RichTextBox;
                member.Setter = set_110_C1ApplyColorMenuTool_RichTextBox;
                break;
            case "C1.Xaml.RichTextBox.C1FontFamilyMenuTool.FontFamilies":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1FontFamilyMenuTool");
                member = new XamlMember(this, "FontFamilies", "System.Collections.Generic.List`1<String>");
                member.SetIsDependencyProperty();
                member.Getter = get_111_C1FontFamilyMenuTool_FontFamilies;
                member.Setter = set_111_C1FontFamilyMenuTool_FontFamilies;
                break;
            case "C1.Xaml.RichTextBox.C1RichTextBoxMenu.AccentBrush":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1RichTextBoxMenu");
                member = new XamlMember(this, "AccentBrush", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_112_C1RichTextBoxMenu_AccentBrush;
                member.Setter = set_112_C1RichTextBoxMenu_AccentBrush;
                break;
            case "C1.Xaml.RichTextBox.C1RichTextBoxMenu.BorderBrush":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1RichTextBoxMenu");
                member = new XamlMember(this, "BorderBrush", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_113_C1RichTextBoxMenu_BorderBrush;
                member.Setter = set_113_C1RichTextBoxMenu_BorderBrush;
                break;
            case "C1.Xaml.RichTextBox.C1RichTextBoxMenu.PlacementTarget":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1RichTextBoxMenu");
                member = new XamlMember(this, "PlacementTarget", "Windows.UI.Xaml.FrameworkElement");
                member.Getter = get_114_C1RichTextBoxMenu_PlacementTarget;
                member.Setter = set_114_C1RichTextBoxMenu_PlacementTarget;
                break;
            case "C1.Xaml.RichTextBox.C1RichTextBoxMenu.RichTextBox":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1RichTextBoxMenu");
                member = new XamlMember(this, "RichTextBox", "C1.Xaml.RichTextBox.C1RichTextBox");
                member.SetIsDependencyProperty();
                member.Getter = get_115_C1RichTextBoxMenu_RichTextBox;
                member.Setter = set_115_C1RichTextBoxMenu_RichTextBox;
                break;
            case "C1.Xaml.RichTextBox.C1RichTextBoxMenu.Offset":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1RichTextBoxMenu");
                member = new XamlMember(this, "Offset", "Windows.Foundation.Point");
                member.SetIsDependencyProperty();
                member.Getter = get_116_C1RichTextBoxMenu_Offset;
                member.Setter = set_116_C1RichTextBoxMenu_Offset;
                break;
            case "C1.Xaml.RichTextBox.C1RichTextBoxMenu.FontFamilies":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1RichTextBoxMenu");
                member = new XamlMember(this, "FontFamilies", "System.Collections.Generic.List`1<String>");
                member.SetIsDependencyProperty();
                member.Getter = get_117_C1RichTextBoxMenu_FontFamilies;
                member.Setter = set_117_C1RichTextBoxMenu_FontFamilies;
                break;
            case "C1.Xaml.RichTextBox.C1ImageDialog.Url":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1ImageDialog");
                member = new XamlMember(this, "Url", "String");
                member.SetIsDependencyProperty();
                member.Getter = get_118_C1ImageDialog_Url;
                member.Setter = set_118_C1ImageDialog_Url;
                break;
            case "C1.Xaml.RichTextBox.C1HyperlinkDialog.Text":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1HyperlinkDialog");
                member = new XamlMember(this, "Text", "String");
                member.SetIsDependencyProperty();
                member.Getter = get_119_C1HyperlinkDialog_Text;
                member.Setter = set_119_C1HyperlinkDialog_Text;
                break;
            case "C1.Xaml.RichTextBox.C1HyperlinkDialog.Url":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1HyperlinkDialog");
                member = new XamlMember(this, "Url", "String");
                member.SetIsDependencyProperty();
                member.Getter = get_120_C1HyperlinkDialog_Url;
                member.Setter = set_120_C1HyperlinkDialog_Url;
                break;
            case "C1.Xaml.RichTextBox.C1TableDialog.ColumnsNumber":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1TableDialog");
                member = new XamlMember(this, "ColumnsNumber", "Int32");
                member.Getter = get_121_C1TableDialog_ColumnsNumber;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.C1TableDialog.RowsNumber":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1TableDialog");
                member = new XamlMember(this, "RowsNumber", "Int32");
                member.Getter = get_122_C1TableDialog_RowsNumber;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.C1FontFamilyPicker.FontFamilies":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1FontFamilyPicker");
                member = new XamlMember(this, "FontFamilies", "System.Collections.Generic.List`1<String>");
                member.Getter = get_123_C1FontFamilyPicker_FontFamilies;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.RichTextBox.C1FontFamilyPicker.SelectedFont":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1FontFamilyPicker");
                member = new XamlMember(this, "SelectedFont", "String");
                member.Getter = get_124_C1FontFamilyPicker_SelectedFont;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1NumericBox.Minimum":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "Minimum", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_125_C1NumericBox_Minimum;
                member.Setter = set_125_C1NumericBox_Minimum;
                break;
            case "C1.Xaml.C1NumericBox.Value":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "Value", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_126_C1NumericBox_Value;
                member.Setter = set_126_C1NumericBox_Value;
                break;
            case "C1.Xaml.C1NumericBox.Culture":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "Culture", "System.Globalization.CultureInfo");
                member.SetIsDependencyProperty();
                member.Getter = get_127_C1NumericBox_Culture;
                member.Setter = set_127_C1NumericBox_Culture;
                break;
            case "C1.Xaml.C1NumericBox.Format":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "Format", "String");
                member.SetIsDependencyProperty();
                member.Getter = get_128_C1NumericBox_Format;
                member.Setter = set_128_C1NumericBox_Format;
                break;
            case "C1.Xaml.C1NumericBox.Maximum":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "Maximum", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_129_C1NumericBox_Maximum;
                member.Setter = set_129_C1NumericBox_Maximum;
                break;
            case "C1.Xaml.C1NumericBox.Increment":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "Increment", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_130_C1NumericBox_Increment;
                member.Setter = set_130_C1NumericBox_Increment;
                break;
            case "C1.Xaml.C1NumericBox.ShowButtons":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "ShowButtons", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_131_C1NumericBox_ShowButtons;
                member.Setter = set_131_C1NumericBox_ShowButtons;
                break;
            case "C1.Xaml.C1NumericBox.IsReadOnly":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "IsReadOnly", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_132_C1NumericBox_IsReadOnly;
                member.Setter = set_132_C1NumericBox_IsReadOnly;
                break;
            case "C1.Xaml.C1NumericBox.TextAlignment":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "TextAlignment", "Windows.UI.Xaml.TextAlignment");
                member.SetIsDependencyProperty();
                member.Getter = get_133_C1NumericBox_TextAlignment;
                member.Setter = set_133_C1NumericBox_TextAlignment;
                break;
            case "C1.Xaml.C1NumericBox.SelectionStart":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "SelectionStart", "Int32");
                member.SetIsDependencyProperty();
                member.Getter = get_134_C1NumericBox_SelectionStart;
                member.Setter = set_134_C1NumericBox_SelectionStart;
                break;
            case "C1.Xaml.C1NumericBox.SelectionLength":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "SelectionLength", "Int32");
                member.SetIsDependencyProperty();
                member.Getter = get_135_C1NumericBox_SelectionLength;
                member.Setter = set_135_C1NumericBox_SelectionLength;
                break;
            case "C1.Xaml.C1NumericBox.AllowNull":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "AllowNull", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_136_C1NumericBox_AllowNull;
                member.Setter = set_136_C1NumericBox_AllowNull;
                break;
            case "C1.Xaml.C1NumericBox.Delay":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "Delay", "Int32");
                member.SetIsDependencyProperty();
                member.Getter = get_137_C1NumericBox_Delay;
                member.Setter = set_137_C1NumericBox_Delay;
                break;
            case "C1.Xaml.C1NumericBox.Interval":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "Interval", "Int32");
                member.SetIsDependencyProperty();
                member.Getter = get_138_C1NumericBox_Interval;
                member.Setter = set_138_C1NumericBox_Interval;
                break;
            case "C1.Xaml.C1NumericBox.InputScope":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "InputScope", "Windows.UI.Xaml.Input.InputScope");
                member.SetIsDependencyProperty();
                member.Getter = get_139_C1NumericBox_InputScope;
                member.Setter = set_139_C1NumericBox_InputScope;
                break;
            case "C1.Xaml.C1NumericBox.Watermark":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "Watermark", "Object");
                member.SetIsDependencyProperty();
                member.Getter = get_140_C1NumericBox_Watermark;
                member.Setter = set_140_C1NumericBox_Watermark;
                break;
            case "C1.Xaml.C1NumericBox.HandleUpDownKeys":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "HandleUpDownKeys", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_141_C1NumericBox_HandleUpDownKeys;
                member.Setter = set_141_C1NumericBox_HandleUpDownKeys;
                break;
            case "C1.Xaml.C1NumericBox.RangeValidationMode":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "RangeValidationMode", "C1.Xaml.RangeValidationMode");
                member.SetIsDependencyProperty();
                member.Getter = get_142_C1NumericBox_RangeValidationMode;
                member.Setter = set_142_C1NumericBox_RangeValidationMode;
                break;
            case "C1.Xaml.C1NumericBox.CornerRadius":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                member.SetIsDependencyProperty();
                member.Getter = get_143_C1NumericBox_CornerRadius;
                member.Setter = set_143_C1NumericBox_CornerRadius;
                break;
            case "C1.Xaml.C1NumericBox.SelectOnFocus":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "SelectOnFocus", "C1.Xaml.SelectOnFocusCondition");
                member.SetIsDependencyProperty();
                member.Getter = get_144_C1NumericBox_SelectOnFocus;
                member.Setter = set_144_C1NumericBox_SelectOnFocus;
                break;
            case "C1.Xaml.C1NumericBox.FocusCuesVisibility":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                member.SetIsDependencyProperty();
                member.Getter = get_145_C1NumericBox_FocusCuesVisibility;
                member.Setter = set_145_C1NumericBox_FocusCuesVisibility;
                break;
            case "C1.Xaml.C1NumericBox.DisabledCuesVisibility":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                member.SetIsDependencyProperty();
                member.Getter = get_146_C1NumericBox_DisabledCuesVisibility;
                member.Setter = set_146_C1NumericBox_DisabledCuesVisibility;
                break;
            case "C1.Xaml.C1NumericBox.IsMouseOver":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "IsMouseOver", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_147_C1NumericBox_IsMouseOver;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1NumericBox.IsFocused":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "IsFocused", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_148_C1NumericBox_IsFocused;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1NumericBox.ValidationDecoratorStyle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
                member.SetIsDependencyProperty();
                member.Getter = get_149_C1NumericBox_ValidationDecoratorStyle;
                member.Setter = set_149_C1NumericBox_ValidationDecoratorStyle;
                break;
            case "C1.Xaml.C1NumericBox.MouseOverBrush":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_150_C1NumericBox_MouseOverBrush;
                member.Setter = set_150_C1NumericBox_MouseOverBrush;
                break;
            case "C1.Xaml.C1NumericBox.SelectionBackground":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "SelectionBackground", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_151_C1NumericBox_SelectionBackground;
                member.Setter = set_151_C1NumericBox_SelectionBackground;
                break;
            case "C1.Xaml.C1NumericBox.SelectionForeground":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "SelectionForeground", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_152_C1NumericBox_SelectionForeground;
                member.Setter = set_152_C1NumericBox_SelectionForeground;
                break;
            case "C1.Xaml.C1NumericBox.CaretBrush":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "CaretBrush", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_153_C1NumericBox_CaretBrush;
                member.Setter = set_153_C1NumericBox_CaretBrush;
                break;
            case "C1.Xaml.C1NumericBox.PressedBrush":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_154_C1NumericBox_PressedBrush;
                member.Setter = set_154_C1NumericBox_PressedBrush;
                break;
            case "C1.Xaml.C1NumericBox.FocusBrush":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_155_C1NumericBox_FocusBrush;
                member.Setter = set_155_C1NumericBox_FocusBrush;
                break;
            case "C1.Xaml.C1NumericBox.ButtonBackground":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_156_C1NumericBox_ButtonBackground;
                member.Setter = set_156_C1NumericBox_ButtonBackground;
                break;
            case "C1.Xaml.C1NumericBox.ButtonForeground":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1NumericBox");
                member = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_157_C1NumericBox_ButtonForeground;
                member.Setter = set_157_C1NumericBox_ButtonForeground;
                break;
            case "C1.Xaml.C1RadialMenu.ItemIconStyle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "ItemIconStyle", "Windows.UI.Xaml.Style");
                member.SetIsDependencyProperty();
                member.Getter = get_158_C1RadialMenu_ItemIconStyle;
                member.Setter = set_158_C1RadialMenu_ItemIconStyle;
                break;
            case "C1.Xaml.C1RadialMenu.AccentBrush":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "AccentBrush", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_159_C1RadialMenu_AccentBrush;
                member.Setter = set_159_C1RadialMenu_AccentBrush;
                break;
            case "C1.Xaml.C1RadialMenu.SectorCount":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "SectorCount", "Int32");
                member.SetIsDependencyProperty();
                member.Getter = get_160_C1RadialMenu_SectorCount;
                member.Setter = set_160_C1RadialMenu_SectorCount;
                break;
            case "C1.Xaml.C1RadialMenu.Icon":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "Icon", "Object");
                member.SetIsDependencyProperty();
                member.Getter = get_161_C1RadialMenu_Icon;
                member.Setter = set_161_C1RadialMenu_Icon;
                break;
            case "C1.Xaml.C1RadialMenu.HasItems":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "HasItems", "Boolean");
                member.Getter = get_162_C1RadialMenu_HasItems;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1RadialMenu.IsCollapsed":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "IsCollapsed", "Boolean");
                member.Getter = get_163_C1RadialMenu_IsCollapsed;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1RadialMenu.RootElement":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "RootElement", "Windows.UI.Xaml.FrameworkElement");
                member.Getter = get_164_C1RadialMenu_RootElement;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1RadialMenu.CurrentItem":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "CurrentItem", "Windows.UI.Xaml.Controls.ItemsControl");
                member.SetIsDependencyProperty();
                member.Getter = get_165_C1RadialMenu_CurrentItem;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1RadialMenu.AutoCollapse":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "AutoCollapse", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_166_C1RadialMenu_AutoCollapse;
                member.Setter = set_166_C1RadialMenu_AutoCollapse;
                break;
            case "C1.Xaml.C1RadialMenu.ExpandAreaThickness":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "ExpandAreaThickness", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_167_C1RadialMenu_ExpandAreaThickness;
                member.Setter = set_167_C1RadialMenu_ExpandAreaThickness;
                break;
            case "C1.Xaml.C1RadialMenu.ColorItemStyle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "ColorItemStyle", "Windows.UI.Xaml.Style");
                member.SetIsDependencyProperty();
                member.Getter = get_168_C1RadialMenu_ColorItemStyle;
                member.Setter = set_168_C1RadialMenu_ColorItemStyle;
                break;
            case "C1.Xaml.C1RadialMenu.RadialSliderStyle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "RadialSliderStyle", "Windows.UI.Xaml.Style");
                member.SetIsDependencyProperty();
                member.Getter = get_169_C1RadialMenu_RadialSliderStyle;
                member.Setter = set_169_C1RadialMenu_RadialSliderStyle;
                break;
            case "C1.Xaml.C1RadialMenu.NavigationButtonRelativeSize":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "NavigationButtonRelativeSize", "Double");
                member.SetIsDependencyProperty();
                member.Getter = get_170_C1RadialMenu_NavigationButtonRelativeSize;
                member.Setter = set_170_C1RadialMenu_NavigationButtonRelativeSize;
                break;
            case "C1.Xaml.C1RadialMenu.NavigationButtonStyle":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "NavigationButtonStyle", "Windows.UI.Xaml.Style");
                member.SetIsDependencyProperty();
                member.Getter = get_171_C1RadialMenu_NavigationButtonStyle;
                member.Setter = set_171_C1RadialMenu_NavigationButtonStyle;
                break;
            case "C1.Xaml.C1RadialMenu.Offset":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "Offset", "Windows.Foundation.Point");
                member.SetIsDependencyProperty();
                member.Getter = get_172_C1RadialMenu_Offset;
                member.Setter = set_172_C1RadialMenu_Offset;
                break;
            case "C1.Xaml.C1RadialMenu.PlacementTarget":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "PlacementTarget", "Windows.UI.Xaml.FrameworkElement");
                member.SetIsDependencyProperty();
                member.Getter = get_173_C1RadialMenu_PlacementTarget;
                member.Setter = set_173_C1RadialMenu_PlacementTarget;
                break;
            case "C1.Xaml.C1RadialMenu.ToolTipPlacement":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "ToolTipPlacement", "Windows.UI.Xaml.Controls.Primitives.PlacementMode");
                member.SetIsDependencyProperty();
                member.Getter = get_174_C1RadialMenu_ToolTipPlacement;
                member.Setter = set_174_C1RadialMenu_ToolTipPlacement;
                break;
            case "C1.Xaml.C1RadialMenu.ToolTipTemplate":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "ToolTipTemplate", "Windows.UI.Xaml.DataTemplate");
                member.SetIsDependencyProperty();
                member.Getter = get_175_C1RadialMenu_ToolTipTemplate;
                member.Setter = set_175_C1RadialMenu_ToolTipTemplate;
                break;
            case "C1.Xaml.C1RadialMenu.ShowToolTip":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "ShowToolTip", "Boolean");
                member.SetIsDependencyProperty();
                member.Getter = get_176_C1RadialMenu_ShowToolTip;
                member.Setter = set_176_C1RadialMenu_ShowToolTip;
                break;
            case "C1.Xaml.C1RadialMenu.BackIcon":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialMenu");
                member = new XamlMember(this, "BackIcon", "Object");
                member.SetIsDependencyProperty();
                member.Getter = get_177_C1RadialMenu_BackIcon;
                member.Setter = set_177_C1RadialMenu_BackIcon;
                break;
            case "C1.Xaml.RichTextBox.C1DeleteTableMenuTool.TargetType":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1DeleteTableMenuTool");
                member = new XamlMember(this, "TargetType", "C1.Xaml.RichTextBox.TableTargetType");
                member.SetIsDependencyProperty();
                member.Getter = get_178_C1DeleteTableMenuTool_TargetType;
                member.Setter = set_178_C1DeleteTableMenuTool_TargetType;
                break;
            case "C1.Xaml.RichTextBox.C1ColorMenuTool.RichTextBox":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1ColorMenuTool");
                member = new XamlMember(this, "RichTextBox", "C1.Xaml.RichTextBox.C1RichTextBox");
                member.SetIsDependencyProperty();
                member.Getter = get_179_C1ColorMenuTool_RichTextBox;
                member.Setter = set_179_C1ColorMenuTool_RichTextBox;
                break;
            case "C1.Xaml.C1RadialColorItem.Color":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialColorItem");
                member = new XamlMember(this, "Color", "Windows.UI.Color");
                member.SetIsDependencyProperty();
                member.Getter = get_180_C1RadialColorItem_Color;
                member.Setter = set_180_C1RadialColorItem_Color;
                break;
            case "C1.Xaml.C1RadialColorItem.Brush":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialColorItem");
                member = new XamlMember(this, "Brush", "Windows.UI.Xaml.Media.Brush");
                member.SetIsDependencyProperty();
                member.Getter = get_181_C1RadialColorItem_Brush;
                member.Setter = set_181_C1RadialColorItem_Brush;
                break;
            case "C1.Xaml.C1RadialColorItem.HasContent":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialColorItem");
                member = new XamlMember(this, "HasContent", "Boolean");
                member.Getter = get_182_C1RadialColorItem_HasContent;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1RadialColorItem.Index":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialColorItem");
                member = new XamlMember(this, "Index", "Int32");
                member.Getter = get_183_C1RadialColorItem_Index;
                member.SetIsReadOnly();
                break;
            case "C1.Xaml.C1RadialColorItem.FocusCuesVisibility":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialColorItem");
                member = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
                member.SetIsDependencyProperty();
                member.Getter = get_184_C1RadialColorItem_FocusCuesVisibility;
                member.Setter = set_184_C1RadialColorItem_FocusCuesVisibility;
                break;
            case "C1.Xaml.C1RadialColorItem.DisabledCuesVisibility":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1RadialColorItem");
                member = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
                member.SetIsDependencyProperty();
                member.Getter = get_185_C1RadialColorItem_DisabledCuesVisibility;
                member.Setter = set_185_C1RadialColorItem_DisabledCuesVisibility;
                break;
            case "C1.Xaml.RichTextBox.C1SelectTableMenuTool.TargetType":
                _ = (XamlUserType)GetXamlTypeByName("C1.Xaml.RichTextBox.C1SelectTableMenuTool");
                member = new XamlMember(this, "TargetType", "C1.Xaml.RichTextBox.TableTargetType");
                member.SetIsDependencyProperty();
                member.Getter = get_186_C1SelectTableMenuTool_TargetType;
                member.Setter = set_186_C1SelectTableMenuTool_TargetType;
                break;
            }
            return member;
        }
    }
}
