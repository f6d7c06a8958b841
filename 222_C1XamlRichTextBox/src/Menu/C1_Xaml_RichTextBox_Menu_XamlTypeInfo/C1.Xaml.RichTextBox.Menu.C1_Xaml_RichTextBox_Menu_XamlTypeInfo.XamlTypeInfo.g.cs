#pragma warning disable 108 // new keyword hiding



#pragma warning disable 419 // warning CS1584: The / character_multiple occurrences of  ... /// <see cref="..."/>...

#pragma warning disable 1591 // disable warning CS1591: Missing XML comment for publicly visible type or member 'x'

#pragma warning disable 1587 // disable warning CS1587: XML comment is not placed on a valid language element



namespace C1.Xaml.RichTextBox.Menu.C1_Xaml_RichTextBox_Menu_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private System.Collections.Generic.List<Windows.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
        {
            get
            {
                if (_otherProviders == null)
                {
                    _otherProviders = new System.Collections.Generic.List<Windows.UI.Xaml.Markup.IXamlMetadataProvider>();

                    Windows.UI.Xaml.Markup.IXamlMetadataProvider p;
                    p = new C1.Xaml.C1_Xaml_XamlTypeInfo.XamlMetaDataProvider();
                    _otherProviders.Add(p);
                    p = new C1.Xaml.RichTextBox.C1_Xaml_RichTextBox_XamlTypeInfo.XamlMetaDataProvider();
                    _otherProviders.Add(p);
                }
                return _otherProviders;
            }
        }

        private Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {
            Windows.UI.Xaml.Markup.IXamlType xamlType = null;
            Windows.UI.Xaml.Markup.IXamlType noSetterType = null;
            foreach (Windows.UI.Xaml.Markup.IXamlMetadataProvider provider in OtherProviders)
            {
                xamlType = provider.GetXamlType(typeName);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    } else {
                        noSetterType = xamlType;
                    }
                }
            }
            return noSetterType;
        }

        private Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(System.Type type)
        {
            Windows.UI.Xaml.Markup.IXamlType xamlType = null;
            Windows.UI.Xaml.Markup.IXamlType noSetterType = null;
            foreach (Windows.UI.Xaml.Markup.IXamlMetadataProvider provider in OtherProviders)
            {
                xamlType = provider.GetXamlType(type);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    } else {
                        noSetterType = xamlType;
                    }
                }
            }
            return noSetterType;
        }
        private object get_0_C1ToggleMenuTool_RichTextBox(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Menu.C1ToggleMenuTool)instance;
            return that.RichTextBox;
        }
        private void set_0_C1ToggleMenuTool_RichTextBox(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Menu.C1ToggleMenuTool)instance;
            that.RichTextBox = (C1.Xaml.RichTextBox.C1RichTextBox)Value;
        }

        private object get_1_C1RichTextBox_Document(object instance)
        {
            var that = (C1.Xaml.RichTextBox.C1RichTextBox)instance;
            return that.Document;
        }
        private void set_1_C1RichTextBox_Document(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.C1RichTextBox)instance;
            that.Document = (C1.Xaml.RichTextBox.Documents.BeldaTor)Value;
        }




        private object get_2_BeldaTor_Blocks(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.BeldaTor)instance;

            return that.Blocks;
        }


        private object get_3_C1Block_TextAlignment(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1Block)instance;
            return that.TextAlignment;
        }
        private void set_3_C1Block_TextAlignment(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1Block)instance;
            that.TextAlignment = (C1.Xaml.RichTextBox.Documents.C1TextAlignment)Value;
        }

        private object get_4_C1Block_TextIndent(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1Block)instance;
            return that.TextIndent;
        }
        private void set_4_C1Block_TextIndent(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1Block)instance;
            that.TextIndent = (double)Value;
        }

        private object get_5_C1Block_PageBreakBefore(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1Block)instance;
            return that.PageBreakBefore;
        }
        private void set_5_C1Block_PageBreakBefore(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1Block)instance;
            that.PageBreakBefore = (C1.Xaml.RichTextBox.Documents.PageBreak)Value;
        }

        private object get_6_C1Block_PageBreakAfter(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1Block)instance;
            return that.PageBreakAfter;
        }
        private void set_6_C1Block_PageBreakAfter(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1Block)instance;
            that.PageBreakAfter = (C1.Xaml.RichTextBox.Documents.PageBreak)Value;
        }

        private object get_7_C1TextElement_Background(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Background;
        }
        private void set_7_C1TextElement_Background(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.Background = (Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_8_C1TextElement_FontFamily(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.FontFamily;
        }
        private void set_8_C1TextElement_FontFamily(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.FontFamily = (Windows.UI.Xaml.Media.FontFamily)Value;
        }

        private object get_9_C1TextElement_FontSize(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.FontSize;
        }
        private void set_9_C1TextElement_FontSize(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.FontSize = (double)Value;
        }

        private object get_10_C1TextElement_FontStyle(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.FontStyle;
        }
        private void set_10_C1TextElement_FontStyle(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.FontStyle = (Windows.UI.Text.FontStyle)Value;
        }

        private object get_11_C1TextElement_FontWeight(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.FontWeight;
        }
        private void set_11_C1TextElement_FontWeight(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.FontWeight = (Windows.UI.Text.FontWeight)Value;
        }

        private object get_12_C1TextElement_Foreground(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Foreground;
        }
        private void set_12_C1TextElement_Foreground(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.Foreground = (Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_13_C1TextElement_TextDecorations(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.TextDecorations;
        }
        private void set_13_C1TextElement_TextDecorations(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.TextDecorations = (C1.Xaml.RichTextBox.Documents.C1TextDecorationCollection)Value;
        }

        private object get_14_C1TextDecoration_Style(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextDecoration)instance;
            return that.Style;
        }
        private void set_14_C1TextDecoration_Style(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextDecoration)instance;
            that.Style = (Windows.UI.Xaml.Style)Value;
        }

        private object get_15_C1TextDecoration_Location(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextDecoration)instance;
            return that.Location;
        }
        private void set_15_C1TextDecoration_Location(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextDecoration)instance;
            that.Location = (C1.Xaml.RichTextBox.Documents.C1TextDecorationLocation)Value;
        }

        private object get_16_C1TextDecoration_Thickness(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextDecoration)instance;
            return that.Thickness;
        }
        private void set_16_C1TextDecoration_Thickness(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextDecoration)instance;
            that.Thickness = (double)Value;
        }

        private object get_17_C1TextDecoration_ThicknessUnit(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextDecoration)instance;
            return that.ThicknessUnit;
        }
        private void set_17_C1TextDecoration_ThicknessUnit(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextDecoration)instance;
            that.ThicknessUnit = (C1.Xaml.RichTextBox.Documents.C1TextDecorationUnit)Value;
        }

        private object get_18_C1TextDecoration_LocationOffset(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextDecoration)instance;
            return that.LocationOffset;
        }
        private void set_18_C1TextDecoration_LocationOffset(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextDecoration)instance;
            that.LocationOffset = (double)Value;
        }

        private object get_19_C1TextDecoration_LocationOffsetUnit(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextDecoration)instance;
            return that.LocationOffsetUnit;
        }
        private void set_19_C1TextDecoration_LocationOffsetUnit(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextDecoration)instance;
            that.LocationOffsetUnit = (C1.Xaml.RichTextBox.Documents.C1TextDecorationUnit)Value;
        }

        private object get_20_C1TextElement_VerticalAlignment(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.VerticalAlignment;
        }
        private void set_20_C1TextElement_VerticalAlignment(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.VerticalAlignment = (C1.Xaml.RichTextBox.Documents.C1VerticalAlignment)Value;
        }

        private object get_21_C1TextElement_LineHeight(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.LineHeight;
        }
        private void set_21_C1TextElement_LineHeight(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.LineHeight = (double)Value;
        }

        private object get_22_C1TextElement_Margin(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Margin;
        }
        private void set_22_C1TextElement_Margin(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.Margin = (Windows.UI.Xaml.Thickness)Value;
        }

        private object get_23_C1TextElement_Padding(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Padding;
        }
        private void set_23_C1TextElement_Padding(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.Padding = (Windows.UI.Xaml.Thickness)Value;
        }

        private object get_24_C1TextElement_BorderThickness(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.BorderThickness;
        }
        private void set_24_C1TextElement_BorderThickness(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.BorderThickness = (Windows.UI.Xaml.Thickness)Value;
        }

        private object get_25_C1TextElement_CornerRadius(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.CornerRadius;
        }
        private void set_25_C1TextElement_CornerRadius(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.CornerRadius = (Windows.UI.Xaml.CornerRadius)Value;
        }

        private object get_26_C1TextElement_BorderBrush(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.BorderBrush;
        }
        private void set_26_C1TextElement_BorderBrush(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.BorderBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }

        private object get_27_C1TextElement_Cursor(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Cursor;
        }
        private void set_27_C1TextElement_Cursor(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.Cursor = (Windows.UI.Core.CoreCursor)Value;
        }

        private object get_28_C1TextElement_ToolTip(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.ToolTip;
        }
        private void set_28_C1TextElement_ToolTip(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.ToolTip = (object)Value;
        }

        private object get_29_C1TextElement_IsEditable(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.IsEditable;
        }
        private void set_29_C1TextElement_IsEditable(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.IsEditable = (bool)Value;
        }

        private object get_30_C1TextElement_Visibility(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Visibility;
        }
        private void set_30_C1TextElement_Visibility(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.Visibility = (C1.Xaml.RichTextBox.Documents.C1Visibility)Value;
        }

        private object get_31_C1TextElement_Width(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Width;
        }
        private void set_31_C1TextElement_Width(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.Width = (C1.Xaml.RichTextBox.Documents.C1Length)Value;
        }

        private object get_32_C1TextElement_Height(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Height;
        }
        private void set_32_C1TextElement_Height(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.Height = (C1.Xaml.RichTextBox.Documents.C1Length)Value;
        }

        private object get_33_C1TextElement_MaxWidth(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.MaxWidth;
        }
        private void set_33_C1TextElement_MaxWidth(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.MaxWidth = (C1.Xaml.RichTextBox.Documents.C1Length)Value;
        }

        private object get_34_C1TextElement_MaxHeight(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.MaxHeight;
        }
        private void set_34_C1TextElement_MaxHeight(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.MaxHeight = (C1.Xaml.RichTextBox.Documents.C1Length)Value;
        }

        private object get_35_C1TextElement_MinWidth(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.MinWidth;
        }
        private void set_35_C1TextElement_MinWidth(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.MinWidth = (C1.Xaml.RichTextBox.Documents.C1Length)Value;
        }

        private object get_36_C1TextElement_MinHeight(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.MinHeight;
        }
        private void set_36_C1TextElement_MinHeight(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.MinHeight = (C1.Xaml.RichTextBox.Documents.C1Length)Value;
        }

        private object get_37_C1TextElement_Children(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;

            return that.Children;
        }


        private object get_38_C1TextElement_Index(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Index;
        }


        private object get_39_C1TextElement_IsCollapsed(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.IsCollapsed;
        }


        private object get_40_C1TextElement_Id(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Id;
        }
        private void set_40_C1TextElement_Id(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.Id = (string)Value;
        }

        private object get_41_C1TextElement_Name(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Name;
        }
        private void set_41_C1TextElement_Name(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            that.Name = (string)Value;
        }

        private object get_42_C1TextElement_ContentStart(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.ContentStart;
        }


        private object get_43_C1TextElement_ContentEnd(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.ContentEnd;
        }


        private object get_44_C1TextElement_ContentRange(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.ContentRange;
        }


        private object get_45_C1TextElement_StartTag(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.StartTag;
        }


        private object get_46_C1TextElement_EndTag(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.EndTag;
        }


        private object get_47_C1TextElement_Parent(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Parent;
        }


        private object get_48_C1TextElement_PreviousSibling(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.PreviousSibling;
        }


        private object get_49_C1TextElement_NextSibling(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.NextSibling;
        }


        private object get_50_C1TextElement_IsLeaf(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.IsLeaf;
        }


        private object get_51_C1TextElement_IsRoot(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.IsRoot;
        }


        private object get_52_C1TextElement_Root(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Root;
        }


        private object get_53_C1TextElement_Style(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.C1TextElement)instance;
            return that.Style;
        }


        private object get_54_StyleProperty_DefaultValue(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.StyleProperty)instance;
            return that.DefaultValue;
        }


        private object get_55_StyleProperty_Inherited(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Documents.StyleProperty)instance;
            return that.Inherited;
        }
        private object get_56_C1ListMenuTool_MarkerStyle(object instance)
        {
            var that = (C1.Xaml.RichTextBox.Menu.C1ListMenuTool)instance;
            return that.MarkerStyle;
        }
        private void set_56_C1ListMenuTool_MarkerStyle(object instance, object Value)
        {
            var that = (C1.Xaml.RichTextBox.Menu.C1ListMenuTool)instance;
            that.MarkerStyle = (C1.Xaml.RichTextBox.Documents.TextMarkerStyle)Value;
        }

        private object get_57_C1RadialMenuItem_Icon(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.Icon;
        }
        private void set_57_C1RadialMenuItem_Icon(object instance, object Value)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            that.Icon = (object)Value;
        }

        private object get_58_C1RadialMenuItem_ToolTip(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.ToolTip;
        }
        private void set_58_C1RadialMenuItem_ToolTip(object instance, object Value)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            that.ToolTip = (object)Value;
        }

        private object get_59_C1RadialMenuItem_Index(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.Index;
        }


        private object get_60_C1RadialMenuItem_HasItems(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.HasItems;
        }


        private object get_61_C1RadialMenuItem_HasContent(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.HasContent;
        }


        private object get_62_C1RadialMenuItem_ParentItem(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.ParentItem;
        }


        private object get_63_C1RadialMenuItem_Menu(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.Menu;
        }


        private object get_64_C1RadialMenuItem_Angle(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.Angle;
        }
        private void set_64_C1RadialMenuItem_Angle(object instance, object Value)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            that.Angle = (double)Value;
        }

        private object get_65_C1RadialMenuItem_ExpandAreaThickness(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.ExpandAreaThickness;
        }
        private void set_65_C1RadialMenuItem_ExpandAreaThickness(object instance, object Value)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            that.ExpandAreaThickness = (double)Value;
        }

        private object get_66_C1RadialMenuItem_CenterPoint(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.CenterPoint;
        }
        private void set_66_C1RadialMenuItem_CenterPoint(object instance, object Value)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            that.CenterPoint = (Windows.Foundation.Point)Value;
        }

        private object get_67_C1RadialMenuItem_OuterArc(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.OuterArc;
        }
        private void set_67_C1RadialMenuItem_OuterArc(object instance, object Value)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            that.OuterArc = (C1.Xaml.ArcSegmentDef)Value;
        }

        private object get_68_C1RadialMenuItem_ExpandArc(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.ExpandArc;
        }
        private void set_68_C1RadialMenuItem_ExpandArc(object instance, object Value)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            that.ExpandArc = (C1.Xaml.ArcSegmentDef)Value;
        }

        private object get_69_C1RadialMenuItem_CheckArc(object instance)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            return that.CheckArc;
        }
        private void set_69_C1RadialMenuItem_CheckArc(object instance, object Value)
        {
            var that = (C1.Xaml.C1RadialMenuItem)instance;
            that.CheckArc = (C1.Xaml.ArcSegmentDef)Value;
        }
    }
}
