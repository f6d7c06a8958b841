#pragma warning disable 1591

namespace C1.Xaml.RichTextBox.Menu.C1_Xaml_RichTextBox_Menu_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks","4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal partial class XamlTypeInfoProvider
    {
        private string[] _typeNameTable = null;
        
        private global::System.Type[] _typeTable = null;

        private global::System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;

        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByType(global::System.Type type)
        {
            global::Windows.UI.Xaml.Markup.IXamlType xamlType;

            if(_xamlTypeCacheByType.TryGetValue(type, out xamlType))
            {
                return xamlType;
            }

            int typeIndex = LookupTypeIndexByType(type);
            if (typeIndex != -1)
            {
                xamlType = CreateXamlType(typeIndex);
            }

            var userType = xamlType as global::C1.Xaml.RichTextBox.Menu.C1_Xaml_RichTextBox_Menu_XamlTypeInfo.XamlUserType;

            if (xamlType == null || (userType != null && userType.IsReturnTypeStub && !userType.IsLocalType))
            {  
                global::Windows.UI.Xaml.Markup.IXamlType newUserType = CheckOtherMetadataProvidersForType(type);
                if (newUserType != null)
                {
                    if(newUserType.IsConstructible || xamlType == null)
                    {
                        xamlType = newUserType;
                    }
                }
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
            if (string.IsNullOrEmpty(typeName))
                return null;

            global::Windows.UI.Xaml.Markup.IXamlType xamlType;

            if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
            {
                return xamlType;
            }

            int typeIndex = LookupTypeIndexByName(typeName);
            if (typeIndex != -1)
            {
                xamlType = CreateXamlType(typeIndex);
            }
            
            var userType = xamlType as global::C1.Xaml.RichTextBox.Menu.C1_Xaml_RichTextBox_Menu_XamlTypeInfo.XamlUserType;

            if (xamlType == null || (userType != null && userType.IsReturnTypeStub && !userType.IsLocalType))
            {  
                global::Windows.UI.Xaml.Markup.IXamlType newUserType = CheckOtherMetadataProvidersForName(typeName);
                if (newUserType != null)
                {
                    if(newUserType.IsConstructible || xamlType == null)
                    {
                        xamlType = newUserType;
                    }
                }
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
            if (string.IsNullOrEmpty(longMemberName))
                return null;

            global::Windows.UI.Xaml.Markup.IXamlMember xamlMember;

            if (_xamlMembers.TryGetValue(longMemberName, out xamlMember))
            {
                return xamlMember;
            }

            xamlMember = CreateXamlMember(longMemberName);

            if(xamlMember != null)
            {
                _xamlMembers.Add(longMemberName, xamlMember);
            }

		    return xamlMember;
        }

        private void InitTypeTables()
        {
            _typeNameTable = new string[116];
            _typeNameTable[0] = "C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar";
            _typeNameTable[1] = "C1.Silverlight.Resources.Common`1<C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar>";
            _typeNameTable[2] = "Object";
            _typeNameTable[3] = "C1.Xaml.RichTextBox.C1BulletsMenuTool";
            _typeNameTable[4] = "C1.Xaml.RichTextBox.C1ListMenuTool";
            _typeNameTable[5] = "C1.Xaml.RichTextBox.C1ToggleMenuTool";
            _typeNameTable[6] = "C1.Xaml.C1RadialMenuItem";
            _typeNameTable[7] = "Windows.UI.Xaml.Controls.ItemsControl";
            _typeNameTable[8] = "C1.Xaml.RichTextBox.C1RichTextBox";
            _typeNameTable[9] = "Windows.UI.Xaml.Controls.Control";
            _typeNameTable[10] = "C1.Xaml.RichTextBox.Documents.BeldaTor";
            _typeNameTable[11] = "C1.Xaml.RichTextBox.Documents.C1TextElement";
            _typeNameTable[12] = "C1.Xaml.RichTextBox.ProxyCollection`1<C1.Xaml.RichTextBox.Documents.C1Block>";
            _typeNameTable[13] = "C1.Xaml.RichTextBox.Documents.C1Block";
            _typeNameTable[14] = "C1.Xaml.RichTextBox.Documents.C1TextAlignment";
            _typeNameTable[15] = "System.Enum";
            _typeNameTable[16] = "System.ValueType";
            _typeNameTable[17] = "Double";
            _typeNameTable[18] = "C1.Xaml.RichTextBox.Documents.PageBreak";
            _typeNameTable[19] = "Windows.UI.Xaml.Media.Brush";
            _typeNameTable[20] = "Windows.UI.Xaml.Media.FontFamily";
            _typeNameTable[21] = "Windows.UI.Text.FontStyle";
            _typeNameTable[22] = "Windows.UI.Text.FontWeight";
            _typeNameTable[23] = "C1.Xaml.RichTextBox.Documents.C1TextDecorationCollection";
            _typeNameTable[24] = "System.Collections.ObjectModel.Collection`1<C1.Xaml.RichTextBox.Documents.C1TextDecoration>";
            _typeNameTable[25] = "C1.Xaml.RichTextBox.Documents.C1TextDecoration";
            _typeNameTable[26] = "Windows.UI.Xaml.Style";
            _typeNameTable[27] = "C1.Xaml.RichTextBox.Documents.C1TextDecorationLocation";
            _typeNameTable[28] = "C1.Xaml.RichTextBox.Documents.C1TextDecorationUnit";
            _typeNameTable[29] = "C1.Xaml.RichTextBox.Documents.C1VerticalAlignment";
            _typeNameTable[30] = "Windows.UI.Xaml.Thickness";
            _typeNameTable[31] = "Windows.UI.Xaml.CornerRadius";
            _typeNameTable[32] = "Windows.UI.Core.CoreCursor";
            _typeNameTable[33] = "Boolean";
            _typeNameTable[34] = "C1.Xaml.RichTextBox.Documents.C1Visibility";
            _typeNameTable[35] = "C1.Xaml.RichTextBox.Documents.C1Length";
            _typeNameTable[36] = "System.Collections.ObjectModel.Collection`1<C1.Xaml.RichTextBox.Documents.C1TextElement>";
            _typeNameTable[37] = "Int32";
            _typeNameTable[38] = "String";
            _typeNameTable[39] = "C1.Xaml.RichTextBox.Documents.C1TextPointer";
            _typeNameTable[40] = "C1.Xaml.RichTextBox.Documents.C1TextRange";
            _typeNameTable[41] = "C1.Xaml.RichTextBox.Documents.StartTag";
            _typeNameTable[42] = "C1.Xaml.RichTextBox.Documents.Tag";
            _typeNameTable[43] = "C1.Xaml.RichTextBox.Documents.EndTag";
            _typeNameTable[44] = "C1.Xaml.RichTextBox.Documents.C1TextElementStyle";
            _typeNameTable[45] = "C1.Xaml.RichTextBox.Documents.StyleProperty";
            _typeNameTable[46] = "C1.Xaml.RichTextBox.Documents.TextMarkerStyle";
            _typeNameTable[47] = "C1.Xaml.C1RadialMenu";
            _typeNameTable[48] = "Windows.Foundation.Point";
            _typeNameTable[49] = "C1.Xaml.ArcSegmentDef";
            _typeNameTable[50] = "System.Windows.Input.ICommand";
            _typeNameTable[51] = "Windows.UI.Xaml.DataTemplate";
            _typeNameTable[52] = "Windows.UI.Xaml.TextAlignment";
            _typeNameTable[53] = "Windows.UI.Xaml.TextWrapping";
            _typeNameTable[54] = "C1.Xaml.SelectedItemOptions";
            _typeNameTable[55] = "Windows.UI.Xaml.Visibility";
            _typeNameTable[56] = "C1.Xaml.RichTextBox.C1NumberingMenuTool";
            _typeNameTable[57] = "C1.Xaml.RichTextBox.C1UndoMenuTool";
            _typeNameTable[58] = "C1.Xaml.RichTextBox.C1MenuTool";
            _typeNameTable[59] = "C1.Xaml.RichTextBox.C1RedoMenuTool";
            _typeNameTable[60] = "C1.Xaml.RichTextBox.C1ClearFormattingMenuTool";
            _typeNameTable[61] = "C1.Xaml.RichTextBox.C1SelectAllMenuTool";
            _typeNameTable[62] = "C1.Xaml.RichTextBox.C1InsertImageMenuTool";
            _typeNameTable[63] = "C1.Xaml.RichTextBox.C1LeftAlignMenuTool";
            _typeNameTable[64] = "C1.Xaml.RichTextBox.C1CenterAlignMenuTool";
            _typeNameTable[65] = "C1.Xaml.RichTextBox.C1RightAlignMenuTool";
            _typeNameTable[66] = "C1.Xaml.RichTextBox.C1JustifyMenuTool";
            _typeNameTable[67] = "C1.Xaml.RichTextBox.C1InsertHyperlinkMenuTool";
            _typeNameTable[68] = "C1.Xaml.RichTextBox.C1RemoveHyperlinkMenuTool";
            _typeNameTable[69] = "C1.Xaml.RichTextBox.C1InsertTableMenuTool";
            _typeNameTable[70] = "C1.Xaml.RichTextBox.C1CopyMenuTool";
            _typeNameTable[71] = "C1.Xaml.RichTextBox.C1CutMenuTool";
            _typeNameTable[72] = "C1.Xaml.RichTextBox.C1PasteMenuTool";
            _typeNameTable[73] = "C1.Xaml.RichTextBox.C1FontSizeMenuTool";
            _typeNameTable[74] = "C1.Xaml.RichTextBox.C1SizeMenuTool";
            _typeNameTable[75] = "C1.Xaml.C1RadialNumericItem";
            _typeNameTable[76] = "C1.Xaml.RichTextBox.C1ApplyColorMenuToolGroup";
            _typeNameTable[77] = "C1.Xaml.RichTextBox.C1ApplyColorMenuTool";
            _typeNameTable[78] = "C1.Xaml.RichTextBox.C1FontColorMenuTool";
            _typeNameTable[79] = "C1.Xaml.RichTextBox.C1TextHighlightMenuTool";
            _typeNameTable[80] = "C1.Xaml.RichTextBox.C1FillColorMenuTool";
            _typeNameTable[81] = "C1.Xaml.RichTextBox.C1FontFamilyMenuTool";
            _typeNameTable[82] = "System.Collections.Generic.List`1<String>";
            _typeNameTable[83] = "C1.Xaml.RichTextBox.C1SubscriptMenuTool";
            _typeNameTable[84] = "C1.Xaml.RichTextBox.C1SuperscriptMenuTool";
            _typeNameTable[85] = "C1.Xaml.RichTextBox.C1StrikethroughMenuTool";
            _typeNameTable[86] = "C1.Xaml.RichTextBox.C1UnderlineMenuTool";
            _typeNameTable[87] = "C1.Xaml.RichTextBox.C1BoldMenuTool";
            _typeNameTable[88] = "C1.Xaml.RichTextBox.C1ItalicMenuTool";
            _typeNameTable[89] = "C1.Xaml.RichTextBox.C1UnmergeCellMenuTool";
            _typeNameTable[90] = "C1.Xaml.RichTextBox.C1TopAlignMenuTool";
            _typeNameTable[91] = "C1.Xaml.RichTextBox.C1VerticalCenterAlignMenuTool";
            _typeNameTable[92] = "C1.Xaml.RichTextBox.C1BottomAlignMenuTool";
            _typeNameTable[93] = "C1.Xaml.RichTextBox.C1MergeCellsMenuTool";
            _typeNameTable[94] = "C1.Xaml.RichTextBox.C1InsertColumnsLeftMenuTool";
            _typeNameTable[95] = "C1.Xaml.RichTextBox.C1InsertRowsAboveMenuTool";
            _typeNameTable[96] = "C1.Xaml.RichTextBox.C1InsertColumnsRightMenuTool";
            _typeNameTable[97] = "C1.Xaml.RichTextBox.C1InsertRowsBelowMenuTool";
            _typeNameTable[98] = "C1.Xaml.RichTextBox.C1RichTextBoxMenu";
            _typeNameTable[99] = "Windows.UI.Xaml.FrameworkElement";
            _typeNameTable[100] = "C1.Xaml.RichTextBox.C1ImageDialog";
            _typeNameTable[101] = "C1.Xaml.RichTextBox.C1HyperlinkDialog";
            _typeNameTable[102] = "C1.Xaml.RichTextBox.C1TableDialog";
            _typeNameTable[103] = "C1.Xaml.RichTextBox.C1FontFamilyPicker";
            _typeNameTable[104] = "C1.Xaml.C1NumericBox";
            _typeNameTable[105] = "System.Globalization.CultureInfo";
            _typeNameTable[106] = "Windows.UI.Xaml.Input.InputScope";
            _typeNameTable[107] = "C1.Xaml.RangeValidationMode";
            _typeNameTable[108] = "C1.Xaml.SelectOnFocusCondition";
            _typeNameTable[109] = "Windows.UI.Xaml.Controls.Primitives.PlacementMode";
            _typeNameTable[110] = "C1.Xaml.RichTextBox.C1DeleteTableMenuTool";
            _typeNameTable[111] = "C1.Xaml.RichTextBox.TableTargetType";
            _typeNameTable[112] = "C1.Xaml.RichTextBox.C1ColorMenuTool";
            _typeNameTable[113] = "C1.Xaml.C1RadialColorItem";
            _typeNameTable[114] = "Windows.UI.Color";
            _typeNameTable[115] = "C1.Xaml.RichTextBox.C1SelectTableMenuTool";

            _typeTable = new global::System.Type[116];
            _typeTable[0] = typeof(global::C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar);
            _typeTable[1] = typeof(global::C1.Silverlight.Resources.Common<global::C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar>);
            _typeTable[2] = typeof(object);
            _typeTable[3] = typeof(global::C1.Xaml.RichTextBox.C1BulletsMenuTool);
            _typeTable[4] = typeof(global::C1.Xaml.RichTextBox.C1ListMenuTool);
            _typeTable[5] = typeof(global::C1.Xaml.RichTextBox.C1ToggleMenuTool);
            _typeTable[6] = typeof(global::C1.Xaml.C1RadialMenuItem);
            _typeTable[7] = typeof(global::Windows.UI.Xaml.Controls.ItemsControl);
            _typeTable[8] = typeof(global::C1.Xaml.RichTextBox.C1RichTextBox);
            _typeTable[9] = typeof(global::Windows.UI.Xaml.Controls.Control);
            _typeTable[10] = typeof(global::C1.Xaml.RichTextBox.Documents.BeldaTor);
            _typeTable[11] = typeof(global::C1.Xaml.RichTextBox.Documents.C1TextElement);
            _typeTable[12] = typeof(global::C1.Xaml.RichTextBox.ProxyCollection<global::C1.Xaml.RichTextBox.Documents.C1Block>);
            _typeTable[13] = typeof(global::C1.Xaml.RichTextBox.Documents.C1Block);
            _typeTable[14] = typeof(global::C1.Xaml.RichTextBox.Documents.C1TextAlignment);
            _typeTable[15] = typeof(global::System.Enum);
            _typeTable[16] = typeof(global::System.ValueType);
            _typeTable[17] = typeof(double);
            _typeTable[18] = typeof(global::C1.Xaml.RichTextBox.Documents.PageBreak);
            _typeTable[19] = typeof(global::Windows.UI.Xaml.Media.Brush);
            _typeTable[20] = typeof(global::Windows.UI.Xaml.Media.FontFamily);
            _typeTable[21] = typeof(global::Windows.UI.Text.FontStyle);
            _typeTable[22] = typeof(global::Windows.UI.Text.FontWeight);
            _typeTable[23] = typeof(global::C1.Xaml.RichTextBox.Documents.C1TextDecorationCollection);
            _typeTable[24] = typeof(global::System.Collections.ObjectModel.Collection<global::C1.Xaml.RichTextBox.Documents.C1TextDecoration>);
            _typeTable[25] = typeof(global::C1.Xaml.RichTextBox.Documents.C1TextDecoration);
            _typeTable[26] = typeof(global::Windows.UI.Xaml.Style);
            _typeTable[27] = typeof(global::C1.Xaml.RichTextBox.Documents.C1TextDecorationLocation);
            _typeTable[28] = typeof(global::C1.Xaml.RichTextBox.Documents.C1TextDecorationUnit);
            _typeTable[29] = typeof(global::C1.Xaml.RichTextBox.Documents.C1VerticalAlignment);
            _typeTable[30] = typeof(global::Windows.UI.Xaml.Thickness);
            _typeTable[31] = typeof(global::Windows.UI.Xaml.CornerRadius);
            _typeTable[32] = typeof(global::Windows.UI.Core.CoreCursor);
            _typeTable[33] = typeof(bool);
            _typeTable[34] = typeof(global::C1.Xaml.RichTextBox.Documents.C1Visibility);
            _typeTable[35] = typeof(global::C1.Xaml.RichTextBox.Documents.C1Length);
            _typeTable[36] = typeof(global::System.Collections.ObjectModel.Collection<global::C1.Xaml.RichTextBox.Documents.C1TextElement>);
            _typeTable[37] = typeof(int);
            _typeTable[38] = typeof(string);
            _typeTable[39] = typeof(global::C1.Xaml.RichTextBox.Documents.C1TextPointer);
            _typeTable[40] = typeof(global::C1.Xaml.RichTextBox.Documents.C1TextRange);
            _typeTable[41] = typeof(global::C1.Xaml.RichTextBox.Documents.StartTag);
            _typeTable[42] = typeof(global::C1.Xaml.RichTextBox.Documents.Tag);
            _typeTable[43] = typeof(global::C1.Xaml.RichTextBox.Documents.EndTag);
            _typeTable[44] = typeof(global::C1.Xaml.RichTextBox.Documents.C1TextElementStyle);
            _typeTable[45] = typeof(global::C1.Xaml.RichTextBox.Documents.StyleProperty);
            _typeTable[46] = typeof(global::C1.Xaml.RichTextBox.Documents.TextMarkerStyle);
            _typeTable[47] = typeof(global::C1.Xaml.C1RadialMenu);
            _typeTable[48] = typeof(global::Windows.Foundation.Point);
            _typeTable[49] = typeof(global::C1.Xaml.ArcSegmentDef);
            _typeTable[50] = typeof(global::System.Windows.Input.ICommand);
            _typeTable[51] = typeof(global::Windows.UI.Xaml.DataTemplate);
            _typeTable[52] = typeof(global::Windows.UI.Xaml.TextAlignment);
            _typeTable[53] = typeof(global::Windows.UI.Xaml.TextWrapping);
            _typeTable[54] = typeof(global::C1.Xaml.SelectedItemOptions);
            _typeTable[55] = typeof(global::Windows.UI.Xaml.Visibility);
            _typeTable[56] = typeof(global::C1.Xaml.RichTextBox.C1NumberingMenuTool);
            _typeTable[57] = typeof(global::C1.Xaml.RichTextBox.C1UndoMenuTool);
            _typeTable[58] = typeof(global::C1.Xaml.RichTextBox.C1MenuTool);
            _typeTable[59] = typeof(global::C1.Xaml.RichTextBox.C1RedoMenuTool);
            _typeTable[60] = typeof(global::C1.Xaml.RichTextBox.C1ClearFormattingMenuTool);
            _typeTable[61] = typeof(global::C1.Xaml.RichTextBox.C1SelectAllMenuTool);
            _typeTable[62] = typeof(global::C1.Xaml.RichTextBox.C1InsertImageMenuTool);
            _typeTable[63] = typeof(global::C1.Xaml.RichTextBox.C1LeftAlignMenuTool);
            _typeTable[64] = typeof(global::C1.Xaml.RichTextBox.C1CenterAlignMenuTool);
            _typeTable[65] = typeof(global::C1.Xaml.RichTextBox.C1RightAlignMenuTool);
            _typeTable[66] = typeof(global::C1.Xaml.RichTextBox.C1JustifyMenuTool);
            _typeTable[67] = typeof(global::C1.Xaml.RichTextBox.C1InsertHyperlinkMenuTool);
            _typeTable[68] = typeof(global::C1.Xaml.RichTextBox.C1RemoveHyperlinkMenuTool);
            _typeTable[69] = typeof(global::C1.Xaml.RichTextBox.C1InsertTableMenuTool);
            _typeTable[70] = typeof(global::C1.Xaml.RichTextBox.C1CopyMenuTool);
            _typeTable[71] = typeof(global::C1.Xaml.RichTextBox.C1CutMenuTool);
            _typeTable[72] = typeof(global::C1.Xaml.RichTextBox.C1PasteMenuTool);
            _typeTable[73] = typeof(global::C1.Xaml.RichTextBox.C1FontSizeMenuTool);
            _typeTable[74] = typeof(global::C1.Xaml.RichTextBox.C1SizeMenuTool);
            _typeTable[75] = typeof(global::C1.Xaml.C1RadialNumericItem);
            _typeTable[76] = typeof(global::C1.Xaml.RichTextBox.C1ApplyColorMenuToolGroup);
            _typeTable[77] = typeof(global::C1.Xaml.RichTextBox.C1ApplyColorMenuTool);
            _typeTable[78] = typeof(global::C1.Xaml.RichTextBox.C1FontColorMenuTool);
            _typeTable[79] = typeof(global::C1.Xaml.RichTextBox.C1TextHighlightMenuTool);
            _typeTable[80] = typeof(global::C1.Xaml.RichTextBox.C1FillColorMenuTool);
            _typeTable[81] = typeof(global::C1.Xaml.RichTextBox.C1FontFamilyMenuTool);
            _typeTable[82] = typeof(global::System.Collections.Generic.List<string>);
            _typeTable[83] = typeof(global::C1.Xaml.RichTextBox.C1SubscriptMenuTool);
            _typeTable[84] = typeof(global::C1.Xaml.RichTextBox.C1SuperscriptMenuTool);
            _typeTable[85] = typeof(global::C1.Xaml.RichTextBox.C1StrikethroughMenuTool);
            _typeTable[86] = typeof(global::C1.Xaml.RichTextBox.C1UnderlineMenuTool);
            _typeTable[87] = typeof(global::C1.Xaml.RichTextBox.C1BoldMenuTool);
            _typeTable[88] = typeof(global::C1.Xaml.RichTextBox.C1ItalicMenuTool);
            _typeTable[89] = typeof(global::C1.Xaml.RichTextBox.C1UnmergeCellMenuTool);
            _typeTable[90] = typeof(global::C1.Xaml.RichTextBox.C1TopAlignMenuTool);
            _typeTable[91] = typeof(global::C1.Xaml.RichTextBox.C1VerticalCenterAlignMenuTool);
            _typeTable[92] = typeof(global::C1.Xaml.RichTextBox.C1BottomAlignMenuTool);
            _typeTable[93] = typeof(global::C1.Xaml.RichTextBox.C1MergeCellsMenuTool);
            _typeTable[94] = typeof(global::C1.Xaml.RichTextBox.C1InsertColumnsLeftMenuTool);
            _typeTable[95] = typeof(global::C1.Xaml.RichTextBox.C1InsertRowsAboveMenuTool);
            _typeTable[96] = typeof(global::C1.Xaml.RichTextBox.C1InsertColumnsRightMenuTool);
            _typeTable[97] = typeof(global::C1.Xaml.RichTextBox.C1InsertRowsBelowMenuTool);
            _typeTable[98] = typeof(global::C1.Xaml.RichTextBox.C1RichTextBoxMenu);
            _typeTable[99] = typeof(global::Windows.UI.Xaml.FrameworkElement);
            _typeTable[100] = typeof(global::C1.Xaml.RichTextBox.C1ImageDialog);
            _typeTable[101] = typeof(global::C1.Xaml.RichTextBox.C1HyperlinkDialog);
            _typeTable[102] = typeof(global::C1.Xaml.RichTextBox.C1TableDialog);
            _typeTable[103] = typeof(global::C1.Xaml.RichTextBox.C1FontFamilyPicker);
            _typeTable[104] = typeof(global::C1.Xaml.C1NumericBox);
            _typeTable[105] = typeof(global::System.Globalization.CultureInfo);
            _typeTable[106] = typeof(global::Windows.UI.Xaml.Input.InputScope);
            _typeTable[107] = typeof(global::C1.Xaml.RangeValidationMode);
            _typeTable[108] = typeof(global::C1.Xaml.SelectOnFocusCondition);
            _typeTable[109] = typeof(global::Windows.UI.Xaml.Controls.Primitives.PlacementMode);
            _typeTable[110] = typeof(global::C1.Xaml.RichTextBox.C1DeleteTableMenuTool);
            _typeTable[111] = typeof(global::C1.Xaml.RichTextBox.TableTargetType);
            _typeTable[112] = typeof(global::C1.Xaml.RichTextBox.C1ColorMenuTool);
            _typeTable[113] = typeof(global::C1.Xaml.C1RadialColorItem);
            _typeTable[114] = typeof(global::Windows.UI.Color);
            _typeTable[115] = typeof(global::C1.Xaml.RichTextBox.C1SelectTableMenuTool);
        }

        private int LookupTypeIndexByName(string typeName)
        {
            if(_typeNameTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeNameTable.Length; i++)
            {
                if(string.CompareOrdinal(_typeNameTable[i], typeName) == 0)
                    return i;
            }
            return -1;
        }

        private int LookupTypeIndexByType(global::System.Type type)
        {
            if(_typeTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeTable.Length; i++)
            {
                if(type == _typeTable[i])
                    return i;
            }
            return -1;
        }

        private object Activate_0_C1_Silverlight_RichTextBox_Toolbar() { return new global::C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar(); }
        private object Activate_1_Common() { return new global::C1.Silverlight.Resources.Common<global::C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar>(); }
        private object Activate_3_C1BulletsMenuTool() { return new global::C1.Xaml.RichTextBox.C1BulletsMenuTool(); }
        private object Activate_4_C1ListMenuTool() { return new global::C1.Xaml.RichTextBox.C1ListMenuTool(); }
        private object Activate_6_C1RadialMenuItem() { return new global::C1.Xaml.C1RadialMenuItem(); }
        private object Activate_8_C1RichTextBox() { return new global::C1.Xaml.RichTextBox.C1RichTextBox(); }
        private object Activate_10_BeldaTor() { return new global::C1.Xaml.RichTextBox.Documents.BeldaTor(); }
        private object Activate_11_C1TextElement() { return new global::C1.Xaml.RichTextBox.Documents.C1TextElement(); }
        private object Activate_23_C1TextDecorationCollection() { return new global::C1.Xaml.RichTextBox.Documents.C1TextDecorationCollection(); }
        private object Activate_24_Collection() { return new global::System.Collections.ObjectModel.Collection<global::C1.Xaml.RichTextBox.Documents.C1TextDecoration>(); }
        private object Activate_25_C1TextDecoration() { return new global::C1.Xaml.RichTextBox.Documents.C1TextDecoration(); }
        private object Activate_36_Collection() { return new global::System.Collections.ObjectModel.Collection<global::C1.Xaml.RichTextBox.Documents.C1TextElement>(); }
        private object Activate_44_C1TextElementStyle() { return new global::C1.Xaml.RichTextBox.Documents.C1TextElementStyle(); }
        private object Activate_47_C1RadialMenu() { return new global::C1.Xaml.C1RadialMenu(); }
        private object Activate_49_ArcSegmentDef() { return new global::C1.Xaml.ArcSegmentDef(); }
        private object Activate_56_C1NumberingMenuTool() { return new global::C1.Xaml.RichTextBox.C1NumberingMenuTool(); }
        private object Activate_57_C1UndoMenuTool() { return new global::C1.Xaml.RichTextBox.C1UndoMenuTool(); }
        private object Activate_59_C1RedoMenuTool() { return new global::C1.Xaml.RichTextBox.C1RedoMenuTool(); }
        private object Activate_60_C1ClearFormattingMenuTool() { return new global::C1.Xaml.RichTextBox.C1ClearFormattingMenuTool(); }
        private object Activate_61_C1SelectAllMenuTool() { return new global::C1.Xaml.RichTextBox.C1SelectAllMenuTool(); }
        private object Activate_62_C1InsertImageMenuTool() { return new global::C1.Xaml.RichTextBox.C1InsertImageMenuTool(); }
        private object Activate_63_C1LeftAlignMenuTool() { return new global::C1.Xaml.RichTextBox.C1LeftAlignMenuTool(); }
        private object Activate_64_C1CenterAlignMenuTool() { return new global::C1.Xaml.RichTextBox.C1CenterAlignMenuTool(); }
        private object Activate_65_C1RightAlignMenuTool() { return new global::C1.Xaml.RichTextBox.C1RightAlignMenuTool(); }
        private object Activate_66_C1JustifyMenuTool() { return new global::C1.Xaml.RichTextBox.C1JustifyMenuTool(); }
        private object Activate_67_C1InsertHyperlinkMenuTool() { return new global::C1.Xaml.RichTextBox.C1InsertHyperlinkMenuTool(); }
        private object Activate_68_C1RemoveHyperlinkMenuTool() { return new global::C1.Xaml.RichTextBox.C1RemoveHyperlinkMenuTool(); }
        private object Activate_69_C1InsertTableMenuTool() { return new global::C1.Xaml.RichTextBox.C1InsertTableMenuTool(); }
        private object Activate_70_C1CopyMenuTool() { return new global::C1.Xaml.RichTextBox.C1CopyMenuTool(); }
        private object Activate_71_C1CutMenuTool() { return new global::C1.Xaml.RichTextBox.C1CutMenuTool(); }
        private object Activate_72_C1PasteMenuTool() { return new global::C1.Xaml.RichTextBox.C1PasteMenuTool(); }
        private object Activate_73_C1FontSizeMenuTool() { return new global::C1.Xaml.RichTextBox.C1FontSizeMenuTool(); }
        private object Activate_75_C1RadialNumericItem() { return new global::C1.Xaml.C1RadialNumericItem(); }
        private object Activate_76_C1ApplyColorMenuToolGroup() { return new global::C1.Xaml.RichTextBox.C1ApplyColorMenuToolGroup(); }
        private object Activate_78_C1FontColorMenuTool() { return new global::C1.Xaml.RichTextBox.C1FontColorMenuTool(); }
        private object Activate_79_C1TextHighlightMenuTool() { return new global::C1.Xaml.RichTextBox.C1TextHighlightMenuTool(); }
        private object Activate_80_C1FillColorMenuTool() { return new global::C1.Xaml.RichTextBox.C1FillColorMenuTool(); }
        private object Activate_81_C1FontFamilyMenuTool() { return new global::C1.Xaml.RichTextBox.C1FontFamilyMenuTool(); }
        private object Activate_82_List() { return new global::System.Collections.Generic.List<string>(); }
        private object Activate_83_C1SubscriptMenuTool() { return new global::C1.Xaml.RichTextBox.C1SubscriptMenuTool(); }
        private object Activate_84_C1SuperscriptMenuTool() { return new global::C1.Xaml.RichTextBox.C1SuperscriptMenuTool(); }
        private object Activate_85_C1StrikethroughMenuTool() { return new global::C1.Xaml.RichTextBox.C1StrikethroughMenuTool(); }
        private object Activate_86_C1UnderlineMenuTool() { return new global::C1.Xaml.RichTextBox.C1UnderlineMenuTool(); }
        private object Activate_87_C1BoldMenuTool() { return new global::C1.Xaml.RichTextBox.C1BoldMenuTool(); }
        private object Activate_88_C1ItalicMenuTool() { return new global::C1.Xaml.RichTextBox.C1ItalicMenuTool(); }
        private object Activate_89_C1UnmergeCellMenuTool() { return new global::C1.Xaml.RichTextBox.C1UnmergeCellMenuTool(); }
        private object Activate_90_C1TopAlignMenuTool() { return new global::C1.Xaml.RichTextBox.C1TopAlignMenuTool(); }
        private object Activate_91_C1VerticalCenterAlignMenuTool() { return new global::C1.Xaml.RichTextBox.C1VerticalCenterAlignMenuTool(); }
        private object Activate_92_C1BottomAlignMenuTool() { return new global::C1.Xaml.RichTextBox.C1BottomAlignMenuTool(); }
        private object Activate_93_C1MergeCellsMenuTool() { return new global::C1.Xaml.RichTextBox.C1MergeCellsMenuTool(); }
        private object Activate_94_C1InsertColumnsLeftMenuTool() { return new global::C1.Xaml.RichTextBox.C1InsertColumnsLeftMenuTool(); }
        private object Activate_95_C1InsertRowsAboveMenuTool() { return new global::C1.Xaml.RichTextBox.C1InsertRowsAboveMenuTool(); }
        private object Activate_96_C1InsertColumnsRightMenuTool() { return new global::C1.Xaml.RichTextBox.C1InsertColumnsRightMenuTool(); }
        private object Activate_97_C1InsertRowsBelowMenuTool() { return new global::C1.Xaml.RichTextBox.C1InsertRowsBelowMenuTool(); }
        private object Activate_98_C1RichTextBoxMenu() { return new global::C1.Xaml.RichTextBox.C1RichTextBoxMenu(); }
        private object Activate_100_C1ImageDialog() { return new global::C1.Xaml.RichTextBox.C1ImageDialog(); }
        private object Activate_101_C1HyperlinkDialog() { return new global::C1.Xaml.RichTextBox.C1HyperlinkDialog(); }
        private object Activate_102_C1TableDialog() { return new global::C1.Xaml.RichTextBox.C1TableDialog(); }
        private object Activate_103_C1FontFamilyPicker() { return new global::C1.Xaml.RichTextBox.C1FontFamilyPicker(); }
        private object Activate_104_C1NumericBox() { return new global::C1.Xaml.C1NumericBox(); }
        private object Activate_110_C1DeleteTableMenuTool() { return new global::C1.Xaml.RichTextBox.C1DeleteTableMenuTool(); }
        private object Activate_112_C1ColorMenuTool() { return new global::C1.Xaml.RichTextBox.C1ColorMenuTool(); }
        private object Activate_113_C1RadialColorItem() { return new global::C1.Xaml.C1RadialColorItem(); }
        private object Activate_115_C1SelectTableMenuTool() { return new global::C1.Xaml.RichTextBox.C1SelectTableMenuTool(); }

        private void VectorAdd_12_ProxyCollection(object instance, object item)
        {
            var collection = (global::System.Collections.Generic.ICollection<global::C1.Xaml.RichTextBox.Documents.C1Block>)instance;
            var typedItem = (global::C1.Xaml.RichTextBox.Documents.C1Block)item;
            collection.Add(typedItem);
        }

        private void VectorAdd_23_C1TextDecorationCollection(object instance, object item)
        {
            var collection = (global::System.Collections.Generic.ICollection<global::C1.Xaml.RichTextBox.Documents.C1TextDecoration>)instance;
            var typedItem = (global::C1.Xaml.RichTextBox.Documents.C1TextDecoration)item;
            collection.Add(typedItem);
        }
    }
}
#pragma warning restore 1591
