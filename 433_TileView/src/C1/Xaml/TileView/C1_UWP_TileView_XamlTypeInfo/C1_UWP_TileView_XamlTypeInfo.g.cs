namespace C1.Xaml.TileView.C1_UWP_TileView_XamlTypeInfo
{
    using System;
    using System.Collections.Generic;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Controls.Primitives;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Navigation;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 10.0.17.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class XamlTypeInfoProvider
    {
        private global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByName = new global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlType>();
        private global::System.Collections.Generic.Dictionary<global::System.Type, global::Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByType = new global::System.Collections.Generic.Dictionary<global::System.Type, global::Windows.UI.Xaml.Markup.IXamlType>();
        private global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlMember> _xamlMembers = new global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlMember>();

        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByType(global::System.Type type)
        {
            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            
            lock (_xamlTypeCacheByType)
            {
                if (_xamlTypeCacheByType.TryGetValue(type, out xamlType))
                {
                    return xamlType;
                }
                
                int typeIndex = LookupTypeIndexByType(type);
                if (typeIndex != -1)
                {
                    xamlType = CreateXamlType(typeIndex);
                }
                
                XamlUserType metadataOwner = xamlType as XamlUserType;
                if (xamlType == null || (metadataOwner != null && metadataOwner.IsReturnTypeStub && !metadataOwner.IsLocalType))
                {
                    global::Windows.UI.Xaml.Markup.IXamlType xt = CheckOtherMetadataProvidersForType(type);
                    if (xt != null)
                    {
                        if (xt.IsConstructible || xamlType == null)
                        {
                            xamlType = xt;
                        }
                    }
                }
                
                if (xamlType != null)
                {
                    _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                    _xamlTypeCacheByType.Add((global::System.Type) xamlType.UnderlyingType, xamlType);
                }
            }
            return xamlType;
        }
        
        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }

            global::Windows.UI.Xaml.Markup.IXamlType xamlType;

            lock (_xamlTypeCacheByType)
            {
                if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
                {
                    return xamlType;
                }
                
                int typeIndex = LookupTypeIndexByName(typeName);
                if (typeIndex != -1)
                {
                    xamlType = CreateXamlType(typeIndex);
                }

                XamlUserType metadataOwner = xamlType as XamlUserType;
                if (xamlType == null || (metadataOwner != null && metadataOwner.IsReturnTypeStub  && !metadataOwner.IsLocalType))
                {
                    global::Windows.UI.Xaml.Markup.IXamlType xt = CheckOtherMetadataProvidersForName(typeName);
                    if (xt != null)
                    {
                        if (xt.IsConstructible || xamlType == null)
                        {
                            xamlType = xt;
                        }
                    }
                }
                
                if (xamlType != null)
                {

                    _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                    _xamlTypeCacheByType.Add((global::System.Type) xamlType.UnderlyingType, xamlType);

                }
            }
            return xamlType;
        }
        
        public global::Windows.UI.Xaml.Markup.IXamlMember GetMemberByLongName(string longMemberName)
        {            
            if (string.IsNullOrEmpty(longMemberName))
            {
                return null;
            }

            global::Windows.UI.Xaml.Markup.IXamlMember xamlMember;
                
                lock(_xamlMembers)
                {
                    if (_xamlMembers.TryGetValue(longMemberName, out xamlMember))
                    {
                        return xamlMember;
                    }
                    xamlMember = CreateXamlMember(longMemberName);
                    if (xamlMember != null)
                    {
                        _xamlMembers.Add(longMemberName, xamlMember);
                    }
                }
            
            return xamlMember;
        }

        private string[] _typeNameTable;
        private global::System.Type[] _typeTable;

        private void InitTypeTables()
        {
            _typeNameTable = new string[45];
            _typeNameTable[0] = "C1.Xaml.TileView.C1TileView";
            _typeNameTable[1] = "C1.Xaml.C1ItemsControl";
            _typeNameTable[2] = "Windows.UI.Xaml.Controls.Control";
            _typeNameTable[3] = "C1.Xaml.C1ItemCollection";
            _typeNameTable[4] = "Object";
            _typeNameTable[5] = "Windows.UI.Xaml.Media.Brush";
            _typeNameTable[6] = "Windows.UI.Xaml.Style";
            _typeNameTable[7] = "Windows.UI.Xaml.DataTemplate";
            _typeNameTable[8] = "Windows.UI.Xaml.Media.Animation.EasingFunctionBase";
            _typeNameTable[9] = "C1.Xaml.C1DataTemplateSelector";
            _typeNameTable[10] = "Windows.UI.Xaml.Controls.DataTemplateSelector";
            _typeNameTable[11] = "Int32";
            _typeNameTable[12] = "Windows.UI.Xaml.Controls.ScrollBarVisibility";
            _typeNameTable[13] = "C1.Xaml.Dock";
            _typeNameTable[14] = "System.Enum";
            _typeNameTable[15] = "System.ValueType";
            _typeNameTable[16] = "TimeSpan";
            _typeNameTable[17] = "Boolean";
            _typeNameTable[18] = "C1.Xaml.C1ItemContainerGenerator";
            _typeNameTable[19] = "System.Collections.IEnumerable";
            _typeNameTable[20] = "Windows.UI.Xaml.Media.Animation.TransitionCollection";
            _typeNameTable[21] = "String";
            _typeNameTable[22] = "C1.Xaml.TileView.C1TileViewItem";
            _typeNameTable[23] = "C1.Xaml.C1HeaderedContentControl";
            _typeNameTable[24] = "Windows.UI.Xaml.Controls.ContentControl";
            _typeNameTable[25] = "Windows.UI.Xaml.Thickness";
            _typeNameTable[26] = "Double";
            _typeNameTable[27] = "C1.Xaml.TileView.TiledState";
            _typeNameTable[28] = "Windows.UI.Xaml.Media.FontFamily";
            _typeNameTable[29] = "Windows.UI.Text.FontStretch";
            _typeNameTable[30] = "Windows.UI.Text.FontStyle";
            _typeNameTable[31] = "Windows.UI.Text.FontWeight";
            _typeNameTable[32] = "Windows.UI.Xaml.HorizontalAlignment";
            _typeNameTable[33] = "Windows.UI.Xaml.VerticalAlignment";
            _typeNameTable[34] = "C1.Xaml.ClearStyleExtensions";
            _typeNameTable[35] = "Windows.UI.Xaml.DependencyObject";
            _typeNameTable[36] = "Windows.UI.Xaml.FrameworkElement";
            _typeNameTable[37] = "Windows.UI.Xaml.CornerRadius";
            _typeNameTable[38] = "C1.Xaml.TileView.C1TileViewPanel";
            _typeNameTable[39] = "C1.Xaml.C1ListViewerPanel";
            _typeNameTable[40] = "C1.Xaml.C1VirtualizingPanel";
            _typeNameTable[41] = "Windows.UI.Xaml.Controls.Panel";
            _typeNameTable[42] = "Windows.UI.Xaml.Controls.Orientation";
            _typeNameTable[43] = "C1.Xaml.C1ListViewer";
            _typeNameTable[44] = "C1.Xaml.C1ZoomUnit";

            _typeTable = new Type[45];
            _typeTable[0] = typeof(global::C1.Xaml.TileView.C1TileView);
            _typeTable[1] = typeof(global::C1.Xaml.C1ItemsControl);
            _typeTable[2] = typeof(global::Windows.UI.Xaml.Controls.Control);
            _typeTable[3] = typeof(global::C1.Xaml.C1ItemCollection);
            _typeTable[4] = typeof(global::System.Object);
            _typeTable[5] = typeof(global::Windows.UI.Xaml.Media.Brush);
            _typeTable[6] = typeof(global::Windows.UI.Xaml.Style);
            _typeTable[7] = typeof(global::Windows.UI.Xaml.DataTemplate);
            _typeTable[8] = typeof(global::Windows.UI.Xaml.Media.Animation.EasingFunctionBase);
            _typeTable[9] = typeof(global::C1.Xaml.C1DataTemplateSelector);
            _typeTable[10] = typeof(global::Windows.UI.Xaml.Controls.DataTemplateSelector);
            _typeTable[11] = typeof(int);
            _typeTable[12] = typeof(global::Windows.UI.Xaml.Controls.ScrollBarVisibility);
            _typeTable[13] = typeof(global::C1.Xaml.Dock);
            _typeTable[14] = typeof(global::System.Enum);
            _typeTable[15] = typeof(global::System.ValueType);
            _typeTable[16] = typeof(global::System.TimeSpan);
            _typeTable[17] = typeof(bool);
            _typeTable[18] = typeof(global::C1.Xaml.C1ItemContainerGenerator);
            _typeTable[19] = typeof(global::System.Collections.IEnumerable);
            _typeTable[20] = typeof(global::Windows.UI.Xaml.Media.Animation.TransitionCollection);
            _typeTable[21] = typeof(string);
            _typeTable[22] = typeof(global::C1.Xaml.TileView.C1TileViewItem);
            _typeTable[23] = typeof(global::C1.Xaml.C1HeaderedContentControl);
            _typeTable[24] = typeof(global::Windows.UI.Xaml.Controls.ContentControl);
            _typeTable[25] = typeof(global::Windows.UI.Xaml.Thickness);
            _typeTable[26] = typeof(double);
            _typeTable[27] = typeof(global::C1.Xaml.TileView.TiledState);
            _typeTable[28] = typeof(global::Windows.UI.Xaml.Media.FontFamily);
            _typeTable[29] = typeof(global::Windows.UI.Text.FontStretch);
            _typeTable[30] = typeof(global::Windows.UI.Text.FontStyle);
            _typeTable[31] = typeof(global::Windows.UI.Text.FontWeight);
            _typeTable[32] = typeof(global::Windows.UI.Xaml.HorizontalAlignment);
            _typeTable[33] = typeof(global::Windows.UI.Xaml.VerticalAlignment);
            _typeTable[34] = typeof(global::C1.Xaml.ClearStyleExtensions);
            _typeTable[35] = typeof(global::Windows.UI.Xaml.DependencyObject);
            _typeTable[36] = typeof(global::Windows.UI.Xaml.FrameworkElement);
            _typeTable[37] = typeof(global::Windows.UI.Xaml.CornerRadius);
            _typeTable[38] = typeof(global::C1.Xaml.TileView.C1TileViewPanel);
            _typeTable[39] = typeof(global::C1.Xaml.C1ListViewerPanel);
            _typeTable[40] = typeof(global::C1.Xaml.C1VirtualizingPanel);
            _typeTable[41] = typeof(global::Windows.UI.Xaml.Controls.Panel);
            _typeTable[42] = typeof(global::Windows.UI.Xaml.Controls.Orientation);
            _typeTable[43] = typeof(global::C1.Xaml.C1ListViewer);
            _typeTable[44] = typeof(global::C1.Xaml.C1ZoomUnit);

        }

        private int LookupTypeIndexByName(string typeName)
        {
            if (_typeNameTable == null)
            {
                InitTypeTables();
            }

            for (int typeIndex=0; typeIndex<_typeNameTable.Length; typeIndex++)
            {
                if (string.CompareOrdinal(_typeNameTable[typeIndex], typeName) == 0)
                {
                    return typeIndex;
                }
            }
            return -1;
        }

        private int LookupTypeIndexByType(global::System.Type type)
        {
            if (_typeTable == null)
            {
                InitTypeTables();
            }

            for (int typeIndex = 0; typeIndex < _typeTable.Length; typeIndex++)
            {
                if(type == _typeTable[typeIndex])
                {
                    return typeIndex;
                }
            }
            return -1;
        }

        private object Activate_0_C1TileView() { return new global::C1.Xaml.TileView.C1TileView();}
        private object Activate_3_C1ItemCollection() { return new global::C1.Xaml.C1ItemCollection();}
        private object Activate_9_C1DataTemplateSelector() { return new global::C1.Xaml.C1DataTemplateSelector();}
        private object Activate_22_C1TileViewItem() { return new global::C1.Xaml.TileView.C1TileViewItem();}
        private object Activate_23_C1HeaderedContentControl() { return new global::C1.Xaml.C1HeaderedContentControl();}
        private object Activate_34_ClearStyleExtensions() { return new global::C1.Xaml.ClearStyleExtensions();}
        private object Activate_38_C1TileViewPanel() { return new global::C1.Xaml.TileView.C1TileViewPanel();}
        private object Activate_39_C1ListViewerPanel() { return new global::C1.Xaml.C1ListViewerPanel();}
        private object Activate_40_C1VirtualizingPanel() { return new global::C1.Xaml.C1VirtualizingPanel();}
        private object Activate_43_C1ListViewer() { return new global::C1.Xaml.C1ListViewer();}
        private void VectorAdd_3_C1ItemCollection(object instance, object item)
        {

            ((global::System.Collections.Generic.ICollection<object>)instance).Add((Object) item);

        }


        private global::Windows.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex)
        {
            XamlSystemBaseType xamlType = null;
            string typeName = _typeNameTable[typeIndex];
            global::System.Type userType = _typeTable[typeIndex];

            switch (typeIndex)
            {
            
            case 0: // C1.Xaml.TileView.C1TileView
                {
                    XamlUserType userType0;
                    userType0 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Xaml.C1ItemsControl"));
                    userType0.Activator = Activate_0_C1TileView;
                    userType0.SetContentPropertyName("C1.Xaml.C1ItemsControl.Items");
                    userType0.AddMemberName("MouseOverBrush");
                    userType0.AddMemberName("PressedBrush");
                    userType0.AddMemberName("HeaderBackground");
                    userType0.AddMemberName("FocusBrush");
                    userType0.AddMemberName("ItemBackground");
                    userType0.AddMemberName("ItemForeground");
                    userType0.AddMemberName("HeaderForeground");
                    userType0.AddMemberName("ScrollBarStyle");
                    userType0.AddMemberName("AnimationEasingFunction");
                    userType0.AddMemberName("ItemTemplateSelector");
                    userType0.AddMemberName("ItemTemplateHeaderSelector");
                    userType0.AddMemberName("ItemTemplateMaximizedSelector");
                    userType0.AddMemberName("ItemTemplateMinimizedSelector");
                    userType0.AddMemberName("MaximizedItem");
                    userType0.AddMemberName("MaximizedIndex");
                    userType0.AddMemberName("ScrollBarVisibility");
                    userType0.AddMemberName("MinimizedItemsPosition");
                    userType0.AddMemberName("AnimationDuration");
                    userType0.AddMemberName("Columns");
                    userType0.AddMemberName("Rows");
                    userType0.AddMemberName("ItemTemplateMaximized");
                    userType0.AddMemberName("ItemTemplateMinimized");
                    userType0.AddMemberName("ItemTemplateHeader");
                    userType0.AddMemberName("CanUserReorder");
                    userType0.AddMemberName("UpdateSourceCollection");
                    userType0.SetIsLocalType();
                    xamlType = userType0;
                }
                break;
            
            case 1: // C1.Xaml.C1ItemsControl
                {
                    XamlUserType userType1;
                    userType1 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    userType1.SetContentPropertyName("C1.Xaml.C1ItemsControl.Items");
                    userType1.AddMemberName("Items");
                    userType1.AddMemberName("ItemsPanel");
                    userType1.AddMemberName("ItemContainerGenerator");
                    userType1.AddMemberName("ItemStyle");
                    userType1.AddMemberName("ItemTemplate");
                    userType1.AddMemberName("ItemsSource");
                    userType1.AddMemberName("ItemContainerTransitions");
                    userType1.AddMemberName("DisplayMemberPath");
                    xamlType = userType1;
                }
                break;
            
            case 2: // Windows.UI.Xaml.Controls.Control
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
            
            case 3: // C1.Xaml.C1ItemCollection
                {
                    XamlUserType userType3;
                    userType3 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    userType3.CollectionAdd = VectorAdd_3_C1ItemCollection ;
                    userType3.SetIsReturnTypeStub(); 
                    xamlType = userType3;
                }
                break;
            
            case 4: // Object
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
            
            case 5: // Windows.UI.Xaml.Media.Brush
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
            
            case 6: // Windows.UI.Xaml.Style
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
            
            case 7: // Windows.UI.Xaml.DataTemplate
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
            
            case 8: // Windows.UI.Xaml.Media.Animation.EasingFunctionBase
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
            
            case 9: // C1.Xaml.C1DataTemplateSelector
                {
                    XamlUserType userType9;
                    userType9 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.Controls.DataTemplateSelector"));
                    userType9.SetIsReturnTypeStub(); 
                    xamlType = userType9;
                }
                break;
            
            case 10: // Windows.UI.Xaml.Controls.DataTemplateSelector
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
            
            case 11: // Int32
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
            
            case 12: // Windows.UI.Xaml.Controls.ScrollBarVisibility
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;
            
            case 13: // C1.Xaml.Dock
                {
                    XamlUserType userType13;
                    userType13 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType13.AddEnumValue("Left", global::C1.Xaml.Dock.Left);
                    userType13.AddEnumValue("Right", global::C1.Xaml.Dock.Right);
                    userType13.AddEnumValue("Top", global::C1.Xaml.Dock.Top);
                    userType13.AddEnumValue("Bottom", global::C1.Xaml.Dock.Bottom);
                    xamlType = userType13;
                }
                break;


            case 14: // System.Enum
                {
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                }
                break;

            case 15: // System.ValueType
                {
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                }
                break;

            case 16: // TimeSpan
                {
                    XamlUserType userType16;
                    userType16 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    userType16.SetIsReturnTypeStub(); 
                    xamlType = userType16;
                }
                break;

            case 17: // Boolean
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 18: // C1.Xaml.C1ItemContainerGenerator
                {
                    XamlUserType userType18;
                    userType18 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    userType18.SetIsReturnTypeStub(); 
                    xamlType = userType18;
                }
                break;

            case 19: // System.Collections.IEnumerable
                {
                    XamlUserType userType19;
                    userType19 = new XamlUserType(this, typeName, userType, null);
                    userType19.SetIsReturnTypeStub(); 
                    xamlType = userType19;
                }
                break;

            case 20: // Windows.UI.Xaml.Media.Animation.TransitionCollection
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 21: // String
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 22: // C1.Xaml.TileView.C1TileViewItem
                {
                    XamlUserType userType22;
                    userType22 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl"));
                    userType22.Activator = Activate_22_C1TileViewItem;
                    userType22.AddMemberName("HeaderTemplateSelector");
                    userType22.AddMemberName("ContentTemplateSelector");
                    userType22.AddMemberName("ContentTemplateMaximizedSelector");
                    userType22.AddMemberName("ContentTemplateMinimizedSelector");
                    userType22.AddMemberName("TiledState");
                    userType22.AddMemberName("ContentMaximized");
                    userType22.AddMemberName("ContentMinimized");
                    userType22.AddMemberName("ContentTemplateMaximized");
                    userType22.AddMemberName("ContentTemplateMinimized");
                    userType22.AddMemberName("MouseOverBrush");
                    userType22.AddMemberName("PressedBrush");
                    userType22.AddMemberName("FocusBrush");
                    userType22.SetIsLocalType();
                    xamlType = userType22;
                }
                break;

            case 23: // C1.Xaml.C1HeaderedContentControl
                {
                    XamlUserType userType23;
                    userType23 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
                    userType23.Activator = Activate_23_C1HeaderedContentControl;
                    userType23.AddMemberName("HeaderPadding");
                    userType23.AddMemberName("HeaderFontSize");
                    userType23.AddMemberName("Header");
                    userType23.AddMemberName("HeaderTemplate");
                    userType23.AddMemberName("HeaderFontFamily");
                    userType23.AddMemberName("HeaderFontStretch");
                    userType23.AddMemberName("HeaderFontStyle");
                    userType23.AddMemberName("HeaderFontWeight");
                    userType23.AddMemberName("HorizontalHeaderAlignment");
                    userType23.AddMemberName("VerticalHeaderAlignment");
                    userType23.AddMemberName("HeaderBackground");
                    userType23.AddMemberName("HeaderForeground");
                    userType23.AddMemberName("IsMouseOver");
                    xamlType = userType23;
                }
                break;

            case 24: // Windows.UI.Xaml.Controls.ContentControl
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 25: // Windows.UI.Xaml.Thickness
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 26: // Double
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 27: // C1.Xaml.TileView.TiledState
                {
                    XamlUserType userType27;
                    userType27 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType27.AddEnumValue("Tiled", global::C1.Xaml.TileView.TiledState.Tiled);
                    userType27.AddEnumValue("Maximized", global::C1.Xaml.TileView.TiledState.Maximized);
                    userType27.AddEnumValue("Minimized", global::C1.Xaml.TileView.TiledState.Minimized);
                    userType27.SetIsLocalType();
                    xamlType = userType27;
                }
                break;


            case 28: // Windows.UI.Xaml.Media.FontFamily
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;


            case 29: // Windows.UI.Text.FontStretch
                {
                    XamlUserType userType29;
                    userType29 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType29.AddEnumValue("Undefined", global::Windows.UI.Text.FontStretch.Undefined);
                    userType29.AddEnumValue("UltraCondensed", global::Windows.UI.Text.FontStretch.UltraCondensed);
                    userType29.AddEnumValue("ExtraCondensed", global::Windows.UI.Text.FontStretch.ExtraCondensed);
                    userType29.AddEnumValue("Condensed", global::Windows.UI.Text.FontStretch.Condensed);
                    userType29.AddEnumValue("SemiCondensed", global::Windows.UI.Text.FontStretch.SemiCondensed);
                    userType29.AddEnumValue("Normal", global::Windows.UI.Text.FontStretch.Normal);
                    userType29.AddEnumValue("SemiExpanded", global::Windows.UI.Text.FontStretch.SemiExpanded);
                    userType29.AddEnumValue("Expanded", global::Windows.UI.Text.FontStretch.Expanded);
                    userType29.AddEnumValue("ExtraExpanded", global::Windows.UI.Text.FontStretch.ExtraExpanded);
                    userType29.AddEnumValue("UltraExpanded", global::Windows.UI.Text.FontStretch.UltraExpanded);
                    xamlType = userType29;
                }
                break;

            case 30: // Windows.UI.Text.FontStyle
                {
                    XamlUserType userType30;
                    userType30 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    userType30.AddEnumValue("Normal", global::Windows.UI.Text.FontStyle.Normal);
                    userType30.AddEnumValue("Oblique", global::Windows.UI.Text.FontStyle.Oblique);
                    userType30.AddEnumValue("Italic", global::Windows.UI.Text.FontStyle.Italic);
                    xamlType = userType30;
                }
                break;


            case 31: // Windows.UI.Text.FontWeight
                {
                    XamlUserType userType31;
                    userType31 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    userType31.SetIsReturnTypeStub();
                    xamlType = userType31;
                }
                break;

            case 32: // Windows.UI.Xaml.HorizontalAlignment
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 33: // Windows.UI.Xaml.VerticalAlignment
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 34: // C1.Xaml.ClearStyleExtensions
                {
                    XamlUserType userType34;
                    userType34 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    userType34.Activator = Activate_34_ClearStyleExtensions;
                    userType34.AddMemberName("MouseOverBrush");
                    userType34.AddMemberName("PressedBrush");
                    userType34.AddMemberName("FocusBrush");
                    userType34.AddMemberName("ButtonBackground");
                    userType34.AddMemberName("ButtonForeground");
                    userType34.AddMemberName("ButtonCornerRadius");
                    userType34.AddMemberName("CaretBrush");
                    userType34.AddMemberName("CornerRadius");
                    userType34.AddMemberName("ScrollBarStyle");
                    xamlType = userType34;
                }
                break;


            case 35: // Windows.UI.Xaml.DependencyObject
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 36: // Windows.UI.Xaml.FrameworkElement
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 37: // Windows.UI.Xaml.CornerRadius
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 38: // C1.Xaml.TileView.C1TileViewPanel
                {
                    XamlUserType userType38;
                    userType38 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Xaml.C1ListViewerPanel"));
                    userType38.Activator = Activate_38_C1TileViewPanel;
                    userType38.AddMemberName("Orientation");
                    userType38.AddMemberName("AreHorizontalSnapPointsRegular");
                    userType38.AddMemberName("AreVerticalSnapPointsRegular");
                    userType38.SetIsLocalType();
                    xamlType = userType38;
                }
                break;


            case 39: // C1.Xaml.C1ListViewerPanel
                {
                    XamlUserType userType39;
                    userType39 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Xaml.C1VirtualizingPanel"));
                    userType39.Activator = Activate_39_C1ListViewerPanel;
                    userType39.AddMemberName("Owner");
                    userType39.AddMemberName("Zoom");
                    userType39.AddMemberName("ItemWidth");
                    userType39.AddMemberName("ItemHeight");
                    userType39.AddMemberName("Padding");
                    userType39.AddMemberName("ViewportGap");
                    userType39.AddMemberName("ViewportPreviewGap");
                    userType39.AddMemberName("ActualZoom");
                    xamlType = userType39;
                }
                break;


            case 40: // C1.Xaml.C1VirtualizingPanel
                {
                    XamlUserType userType40;
                    userType40 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Windows.UI.Xaml.Controls.Panel"));
                    userType40.Activator = Activate_40_C1VirtualizingPanel;
                    userType40.AddMemberName("ItemContainerGenerator");
                    xamlType = userType40;
                }
                break;

            case 41: // Windows.UI.Xaml.Controls.Panel
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 42: // Windows.UI.Xaml.Controls.Orientation
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                }
                break;

            case 43: // C1.Xaml.C1ListViewer
                {
                    XamlUserType userType43;
                    userType43 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("C1.Xaml.C1ItemsControl"));
                    userType43.SetContentPropertyName("C1.Xaml.C1ItemsControl.Items");

                    userType43.SetIsReturnTypeStub();
                    xamlType = userType43;
                }
                break;

            case 44: // C1.Xaml.C1ZoomUnit
                {
                    XamlUserType userType44;
                    userType44 = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    userType44.SetIsReturnTypeStub();
                    xamlType = userType44;
                }
                break;

            }
            return xamlType;
        }


        private global::System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;

        private global::System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
        {
            get
            {
                if (_otherProviders == null)
                {
                    _otherProviders = new global::System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider>();
                    global::Windows.UI.Xaml.Markup.IXamlMetadataProvider p1 = new global::C1.Xaml.C1_UWP_XamlTypeInfo.XamlMetaDataProvider();
                    _otherProviders.Add(p1);
                }
                return _otherProviders;
            }
        }

        private global::Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {
            global::Windows.UI.Xaml.Markup.IXamlType xamlType = null;
            global::Windows.UI.Xaml.Markup.IXamlType secondaryXamlType = null;

            foreach (global::Windows.UI.Xaml.Markup.IXamlMetadataProvider xmp in this.OtherProviders)
			{
                xamlType = xmp.GetXamlType(typeName);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    }
                    secondaryXamlType = xamlType;
                }
            }
            
            //unable to find a constructible match so return first capture match that is valid
            return secondaryXamlType;
        }
      
        private global::Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(System.Type type)
        {
            global::Windows.UI.Xaml.Markup.IXamlType xamlType = null;
            global::Windows.UI.Xaml.Markup.IXamlType secondaryXamlType = null;

            foreach (global::Windows.UI.Xaml.Markup.IXamlMetadataProvider xmp in this.OtherProviders)
            {
                xamlType = xmp.GetXamlType(type);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    }
                    secondaryXamlType = xamlType;
                }
            }

            //unable to find a constructible match so return first capture match that is valid
            return secondaryXamlType;
        }
        private object get_0_C1ItemsControl_Items(object instance)
        {
            return ((global::C1.Xaml.C1ItemsControl)instance).Items;
        }
        private object get_1_C1TileView_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).MouseOverBrush;
        }
        private void set_1_C1TileView_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush) Value;
        }
        private object get_2_C1TileView_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).PressedBrush;
        }
        private void set_2_C1TileView_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush) Value;
        }
        private object get_3_C1TileView_HeaderBackground(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).HeaderBackground;
        }
        private void set_3_C1TileView_HeaderBackground(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).HeaderBackground = (global::Windows.UI.Xaml.Media.Brush) Value;
        }
        private object get_4_C1TileView_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).FocusBrush;
        }
        private void set_4_C1TileView_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush) Value;
        }
        private object get_5_C1TileView_ItemBackground(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).ItemBackground;
        }
        private void set_5_C1TileView_ItemBackground(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).ItemBackground = (global::Windows.UI.Xaml.Media.Brush) Value;
        }
        private object get_6_C1TileView_ItemForeground(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).ItemForeground;
        }
        private void set_6_C1TileView_ItemForeground(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).ItemForeground = (global::Windows.UI.Xaml.Media.Brush) Value;
        }
        private object get_7_C1TileView_HeaderForeground(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).HeaderForeground;
        }
        private void set_7_C1TileView_HeaderForeground(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).HeaderForeground = (global::Windows.UI.Xaml.Media.Brush) Value;
        }
        private object get_8_C1TileView_ScrollBarStyle(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).ScrollBarStyle;
        }
        private void set_8_C1TileView_ScrollBarStyle(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).ScrollBarStyle = (global::Windows.UI.Xaml.Style) Value;
        }
        private object get_9_C1ItemsControl_ItemsPanel(object instance)
        {
            return ((global::C1.Xaml.C1ItemsControl)instance).ItemsPanel;
        }
        private void set_9_C1ItemsControl_ItemsPanel(object instance, object Value)
        {
            ((global::C1.Xaml.C1ItemsControl)instance).ItemsPanel = (global::Windows.UI.Xaml.DataTemplate) Value;
        }
        private object get_10_C1TileView_AnimationEasingFunction(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).AnimationEasingFunction;
        }
        private void set_10_C1TileView_AnimationEasingFunction(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).AnimationEasingFunction = (global::Windows.UI.Xaml.Media.Animation.EasingFunctionBase) Value;
        }
        private object get_11_C1TileView_ItemTemplateSelector(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateSelector;
        }
        private void set_11_C1TileView_ItemTemplateSelector(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateSelector = (global::C1.Xaml.C1DataTemplateSelector) Value;
        }
        private object get_12_C1TileView_ItemTemplateHeaderSelector(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateHeaderSelector;
        }
        private void set_12_C1TileView_ItemTemplateHeaderSelector(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateHeaderSelector = (global::C1.Xaml.C1DataTemplateSelector) Value;
        }
        private object get_13_C1TileView_ItemTemplateMaximizedSelector(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateMaximizedSelector;
        }
        private void set_13_C1TileView_ItemTemplateMaximizedSelector(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateMaximizedSelector = (global::C1.Xaml.C1DataTemplateSelector) Value;
        }
        private object get_14_C1TileView_ItemTemplateMinimizedSelector(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateMinimizedSelector;
        }
        private void set_14_C1TileView_ItemTemplateMinimizedSelector(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateMinimizedSelector = (global::C1.Xaml.C1DataTemplateSelector) Value;
        }
        private object get_15_C1TileView_MaximizedItem(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).MaximizedItem;
        }
        private void set_15_C1TileView_MaximizedItem(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).MaximizedItem = (object) Value;
        }
        private object get_16_C1TileView_MaximizedIndex(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).MaximizedIndex;
        }
        private void set_16_C1TileView_MaximizedIndex(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).MaximizedIndex = (int) Value;
        }
        private object get_17_C1TileView_ScrollBarVisibility(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).ScrollBarVisibility;
        }
        private void set_17_C1TileView_ScrollBarVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).ScrollBarVisibility = (global::Windows.UI.Xaml.Controls.ScrollBarVisibility) Value;
        }
        private object get_18_C1TileView_MinimizedItemsPosition(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).MinimizedItemsPosition;
        }
        private void set_18_C1TileView_MinimizedItemsPosition(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).MinimizedItemsPosition = (global::C1.Xaml.Dock) Value;
        }
        private object get_19_C1TileView_AnimationDuration(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).AnimationDuration;
        }
        private void set_19_C1TileView_AnimationDuration(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).AnimationDuration = (global::System.TimeSpan) Value;
        }
        private object get_20_C1TileView_Columns(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).Columns;
        }
        private void set_20_C1TileView_Columns(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).Columns = (int) Value;
        }
        private object get_21_C1TileView_Rows(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).Rows;
        }
        private void set_21_C1TileView_Rows(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).Rows = (int) Value;
        }
        private object get_22_C1TileView_ItemTemplateMaximized(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateMaximized;
        }
        private void set_22_C1TileView_ItemTemplateMaximized(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateMaximized = (global::Windows.UI.Xaml.DataTemplate) Value;
        }
        private object get_23_C1TileView_ItemTemplateMinimized(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateMinimized;
        }
        private void set_23_C1TileView_ItemTemplateMinimized(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateMinimized = (global::Windows.UI.Xaml.DataTemplate) Value;
        }
        private object get_24_C1TileView_ItemTemplateHeader(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateHeader;
        }
        private void set_24_C1TileView_ItemTemplateHeader(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).ItemTemplateHeader = (global::Windows.UI.Xaml.DataTemplate) Value;
        }
        private object get_25_C1TileView_CanUserReorder(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).CanUserReorder;
        }
        private void set_25_C1TileView_CanUserReorder(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).CanUserReorder = (bool) Value;
        }
        private object get_26_C1TileView_UpdateSourceCollection(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileView)instance).UpdateSourceCollection;
        }
        private void set_26_C1TileView_UpdateSourceCollection(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileView)instance).UpdateSourceCollection = (bool) Value;
        }
        private object get_27_C1ItemsControl_ItemContainerGenerator(object instance)
        {
            return ((global::C1.Xaml.C1ItemsControl)instance).ItemContainerGenerator;
        }
        private object get_28_C1ItemsControl_ItemStyle(object instance)
        {
            return ((global::C1.Xaml.C1ItemsControl)instance).ItemStyle;
        }
        private void set_28_C1ItemsControl_ItemStyle(object instance, object Value)
        {
            ((global::C1.Xaml.C1ItemsControl)instance).ItemStyle = (global::Windows.UI.Xaml.Style) Value;
        }
        private object get_29_C1ItemsControl_ItemTemplate(object instance)
        {
            return ((global::C1.Xaml.C1ItemsControl)instance).ItemTemplate;
        }
        private void set_29_C1ItemsControl_ItemTemplate(object instance, object Value)
        {
            ((global::C1.Xaml.C1ItemsControl)instance).ItemTemplate = (global::Windows.UI.Xaml.DataTemplate) Value;
        }
        private object get_30_C1ItemsControl_ItemsSource(object instance)
        {
            return ((global::C1.Xaml.C1ItemsControl)instance).ItemsSource;
        }
        private void set_30_C1ItemsControl_ItemsSource(object instance, object Value)
        {
            ((global::C1.Xaml.C1ItemsControl)instance).ItemsSource = (global::System.Collections.IEnumerable) Value;
        }
        private object get_31_C1ItemsControl_ItemContainerTransitions(object instance)
        {
            return ((global::C1.Xaml.C1ItemsControl)instance).ItemContainerTransitions;
        }
        private void set_31_C1ItemsControl_ItemContainerTransitions(object instance, object Value)
        {
            ((global::C1.Xaml.C1ItemsControl)instance).ItemContainerTransitions = (global::Windows.UI.Xaml.Media.Animation.TransitionCollection) Value;
        }
        private object get_32_C1ItemsControl_DisplayMemberPath(object instance)
        {
            return ((global::C1.Xaml.C1ItemsControl)instance).DisplayMemberPath;
        }
        private void set_32_C1ItemsControl_DisplayMemberPath(object instance, object Value)
        {
            ((global::C1.Xaml.C1ItemsControl)instance).DisplayMemberPath = (string) Value;
        }
        private object get_33_C1HeaderedContentControl_HeaderPadding(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderPadding;
        }
        private void set_33_C1HeaderedContentControl_HeaderPadding(object instance, object Value)
        {
            ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderPadding = (global::Windows.UI.Xaml.Thickness) Value;
        }
        private object get_34_C1HeaderedContentControl_HeaderFontSize(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderFontSize;
        }
        private void set_34_C1HeaderedContentControl_HeaderFontSize(object instance, object Value)
        {
            ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderFontSize = (double) Value;
        }
        private object get_35_C1TileViewItem_HeaderTemplateSelector(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewItem)instance).HeaderTemplateSelector;
        }
        private void set_35_C1TileViewItem_HeaderTemplateSelector(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewItem)instance).HeaderTemplateSelector = (global::C1.Xaml.C1DataTemplateSelector) Value;
        }
        private object get_36_C1TileViewItem_ContentTemplateSelector(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentTemplateSelector;
        }
        private void set_36_C1TileViewItem_ContentTemplateSelector(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentTemplateSelector = (global::C1.Xaml.C1DataTemplateSelector) Value;
        }
        private object get_37_C1TileViewItem_ContentTemplateMaximizedSelector(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentTemplateMaximizedSelector;
        }
        private void set_37_C1TileViewItem_ContentTemplateMaximizedSelector(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentTemplateMaximizedSelector = (global::C1.Xaml.C1DataTemplateSelector) Value;
        }
        private object get_38_C1TileViewItem_ContentTemplateMinimizedSelector(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentTemplateMinimizedSelector;
        }
        private void set_38_C1TileViewItem_ContentTemplateMinimizedSelector(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentTemplateMinimizedSelector = (global::C1.Xaml.C1DataTemplateSelector) Value;
        }
        private object get_39_C1TileViewItem_TiledState(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewItem)instance).TiledState;
        }
        private void set_39_C1TileViewItem_TiledState(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewItem)instance).TiledState = (global::C1.Xaml.TileView.TiledState) Value;
        }
        private object get_40_C1TileViewItem_ContentMaximized(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentMaximized;
        }
        private void set_40_C1TileViewItem_ContentMaximized(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentMaximized = (object) Value;
        }
        private object get_41_C1TileViewItem_ContentMinimized(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentMinimized;
        }
        private void set_41_C1TileViewItem_ContentMinimized(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentMinimized = (object) Value;
        }
        private object get_42_C1TileViewItem_ContentTemplateMaximized(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentTemplateMaximized;
        }
        private void set_42_C1TileViewItem_ContentTemplateMaximized(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentTemplateMaximized = (global::Windows.UI.Xaml.DataTemplate) Value;
        }
        private object get_43_C1TileViewItem_ContentTemplateMinimized(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentTemplateMinimized;
        }
        private void set_43_C1TileViewItem_ContentTemplateMinimized(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewItem)instance).ContentTemplateMinimized = (global::Windows.UI.Xaml.DataTemplate) Value;
        }
        private object get_44_C1TileViewItem_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewItem)instance).MouseOverBrush;
        }
        private void set_44_C1TileViewItem_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewItem)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush) Value;
        }
        private object get_45_C1TileViewItem_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewItem)instance).PressedBrush;
        }
        private void set_45_C1TileViewItem_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewItem)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush) Value;
        }
        private object get_46_C1TileViewItem_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewItem)instance).FocusBrush;
        }
        private void set_46_C1TileViewItem_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewItem)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush) Value;
        }
        private object get_47_C1HeaderedContentControl_Header(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).Header;
        }
        private void set_47_C1HeaderedContentControl_Header(object instance, object Value)
        {
            ((global::C1.Xaml.C1HeaderedContentControl)instance).Header = (object) Value;
        }
        private object get_48_C1HeaderedContentControl_HeaderTemplate(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderTemplate;
        }
        private void set_48_C1HeaderedContentControl_HeaderTemplate(object instance, object Value)
        {
            ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderTemplate = (global::Windows.UI.Xaml.DataTemplate) Value;
        }
        private object get_49_C1HeaderedContentControl_HeaderFontFamily(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderFontFamily;
        }
        private void set_49_C1HeaderedContentControl_HeaderFontFamily(object instance, object Value)
        {
            ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderFontFamily = (global::Windows.UI.Xaml.Media.FontFamily) Value;
        }
        private object get_50_C1HeaderedContentControl_HeaderFontStretch(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderFontStretch;
        }
        private void set_50_C1HeaderedContentControl_HeaderFontStretch(object instance, object Value)
        {
            ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderFontStretch = (global::Windows.UI.Text.FontStretch) Value;
        }
        private object get_51_C1HeaderedContentControl_HeaderFontStyle(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderFontStyle;
        }
        private void set_51_C1HeaderedContentControl_HeaderFontStyle(object instance, object Value)
        {
            ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderFontStyle = (global::Windows.UI.Text.FontStyle) Value;
        }
        private object get_52_C1HeaderedContentControl_HeaderFontWeight(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderFontWeight;
        }
        private void set_52_C1HeaderedContentControl_HeaderFontWeight(object instance, object Value)
        {
            ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderFontWeight = (global::Windows.UI.Text.FontWeight) Value;
        }
        private object get_53_C1HeaderedContentControl_HorizontalHeaderAlignment(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).HorizontalHeaderAlignment;
        }
        private void set_53_C1HeaderedContentControl_HorizontalHeaderAlignment(object instance, object Value)
        {
            ((global::C1.Xaml.C1HeaderedContentControl)instance).HorizontalHeaderAlignment = (global::Windows.UI.Xaml.HorizontalAlignment) Value;
        }
        private object get_54_C1HeaderedContentControl_VerticalHeaderAlignment(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).VerticalHeaderAlignment;
        }
        private void set_54_C1HeaderedContentControl_VerticalHeaderAlignment(object instance, object Value)
        {
            ((global::C1.Xaml.C1HeaderedContentControl)instance).VerticalHeaderAlignment = (global::Windows.UI.Xaml.VerticalAlignment) Value;
        }
        private object get_55_C1HeaderedContentControl_HeaderBackground(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderBackground;
        }
        private void set_55_C1HeaderedContentControl_HeaderBackground(object instance, object Value)
        {
            ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderBackground = (global::Windows.UI.Xaml.Media.Brush) Value;
        }
        private object get_56_C1HeaderedContentControl_HeaderForeground(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderForeground;
        }
        private void set_56_C1HeaderedContentControl_HeaderForeground(object instance, object Value)
        {
            ((global::C1.Xaml.C1HeaderedContentControl)instance).HeaderForeground = (global::Windows.UI.Xaml.Media.Brush) Value;
        }
        private object get_57_C1HeaderedContentControl_IsMouseOver(object instance)
        {
            return ((global::C1.Xaml.C1HeaderedContentControl)instance).IsMouseOver;
        }
        private object get_58_ClearStyleExtensions_MouseOverBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetMouseOverBrush(((global::Windows.UI.Xaml.FrameworkElement)instance));
        }
        private void set_58_ClearStyleExtensions_MouseOverBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetMouseOverBrush(((global::Windows.UI.Xaml.FrameworkElement)instance), (global::Windows.UI.Xaml.Media.Brush) Value);
        }
        private object get_59_ClearStyleExtensions_PressedBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetPressedBrush(((global::Windows.UI.Xaml.FrameworkElement)instance));
        }
        private void set_59_ClearStyleExtensions_PressedBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetPressedBrush(((global::Windows.UI.Xaml.FrameworkElement)instance), (global::Windows.UI.Xaml.Media.Brush) Value);
        }
        private object get_60_ClearStyleExtensions_FocusBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetFocusBrush(((global::Windows.UI.Xaml.FrameworkElement)instance));
        }
        private void set_60_ClearStyleExtensions_FocusBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetFocusBrush(((global::Windows.UI.Xaml.FrameworkElement)instance), (global::Windows.UI.Xaml.Media.Brush) Value);
        }
        private object get_61_ClearStyleExtensions_ButtonBackground(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetButtonBackground(((global::Windows.UI.Xaml.FrameworkElement)instance));
        }
        private void set_61_ClearStyleExtensions_ButtonBackground(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetButtonBackground(((global::Windows.UI.Xaml.FrameworkElement)instance), (global::Windows.UI.Xaml.Media.Brush) Value);
        }
        private object get_62_ClearStyleExtensions_ButtonForeground(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetButtonForeground(((global::Windows.UI.Xaml.FrameworkElement)instance));
        }
        private void set_62_ClearStyleExtensions_ButtonForeground(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetButtonForeground(((global::Windows.UI.Xaml.FrameworkElement)instance), (global::Windows.UI.Xaml.Media.Brush) Value);
        }
        private object get_63_ClearStyleExtensions_ButtonCornerRadius(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetButtonCornerRadius(((global::Windows.UI.Xaml.FrameworkElement)instance));
        }
        private void set_63_ClearStyleExtensions_ButtonCornerRadius(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetButtonCornerRadius(((global::Windows.UI.Xaml.FrameworkElement)instance), (global::Windows.UI.Xaml.CornerRadius) Value);
        }
        private object get_64_ClearStyleExtensions_CaretBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetCaretBrush(((global::Windows.UI.Xaml.FrameworkElement)instance));
        }
        private void set_64_ClearStyleExtensions_CaretBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetCaretBrush(((global::Windows.UI.Xaml.FrameworkElement)instance), (global::Windows.UI.Xaml.Media.Brush) Value);
        }
        private object get_65_ClearStyleExtensions_CornerRadius(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetCornerRadius(((global::Windows.UI.Xaml.FrameworkElement)instance));
        }
        private void set_65_ClearStyleExtensions_CornerRadius(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetCornerRadius(((global::Windows.UI.Xaml.FrameworkElement)instance), (global::Windows.UI.Xaml.CornerRadius) Value);
        }
        private object get_66_ClearStyleExtensions_ScrollBarStyle(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetScrollBarStyle(((global::Windows.UI.Xaml.FrameworkElement)instance));
        }
        private void set_66_ClearStyleExtensions_ScrollBarStyle(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetScrollBarStyle(((global::Windows.UI.Xaml.FrameworkElement)instance), (global::Windows.UI.Xaml.Style) Value);
        }
        private object get_67_C1TileViewPanel_Orientation(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewPanel)instance).Orientation;
        }
        private void set_67_C1TileViewPanel_Orientation(object instance, object Value)
        {
            ((global::C1.Xaml.TileView.C1TileViewPanel)instance).Orientation = (global::Windows.UI.Xaml.Controls.Orientation) Value;
        }
        private object get_68_C1TileViewPanel_AreHorizontalSnapPointsRegular(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewPanel)instance).AreHorizontalSnapPointsRegular;
        }
        private object get_69_C1TileViewPanel_AreVerticalSnapPointsRegular(object instance)
        {
            return ((global::C1.Xaml.TileView.C1TileViewPanel)instance).AreVerticalSnapPointsRegular;
        }
        private object get_70_C1ListViewerPanel_Owner(object instance)
        {
            return ((global::C1.Xaml.C1ListViewerPanel)instance).Owner;
        }
        private object get_71_C1ListViewerPanel_Zoom(object instance)
        {
            return ((global::C1.Xaml.C1ListViewerPanel)instance).Zoom;
        }
        private void set_71_C1ListViewerPanel_Zoom(object instance, object Value)
        {
            ((global::C1.Xaml.C1ListViewerPanel)instance).Zoom = (global::C1.Xaml.C1ZoomUnit) Value;
        }
        private object get_72_C1ListViewerPanel_ItemWidth(object instance)
        {
            return ((global::C1.Xaml.C1ListViewerPanel)instance).ItemWidth;
        }
        private object get_73_C1ListViewerPanel_ItemHeight(object instance)
        {
            return ((global::C1.Xaml.C1ListViewerPanel)instance).ItemHeight;
        }
        private object get_74_C1ListViewerPanel_Padding(object instance)
        {
            return ((global::C1.Xaml.C1ListViewerPanel)instance).Padding;
        }
        private object get_75_C1ListViewerPanel_ViewportGap(object instance)
        {
            return ((global::C1.Xaml.C1ListViewerPanel)instance).ViewportGap;
        }
        private object get_76_C1ListViewerPanel_ViewportPreviewGap(object instance)
        {
            return ((global::C1.Xaml.C1ListViewerPanel)instance).ViewportPreviewGap;
        }
        private object get_77_C1ListViewerPanel_ActualZoom(object instance)
        {
            return ((global::C1.Xaml.C1ListViewerPanel)instance).ActualZoom;
        }
        private object get_78_C1VirtualizingPanel_ItemContainerGenerator(object instance)
        {
            return ((global::C1.Xaml.C1VirtualizingPanel)instance).ItemContainerGenerator;
        }


        private global::Windows.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            XamlMember xamlMember = null;

            switch (longMemberName)
            {

            case "C1.Xaml.C1ItemsControl.Items":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ItemsControl");
                    xamlMember = new XamlMember(this, "Items", "C1.Xaml.C1ItemCollection");
                    xamlMember.Getter = get_0_C1ItemsControl_Items;
                    xamlMember.SetIsReadOnly();
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.MouseOverBrush":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_1_C1TileView_MouseOverBrush;
                    xamlMember.Setter = set_1_C1TileView_MouseOverBrush;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.PressedBrush":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_2_C1TileView_PressedBrush;
                    xamlMember.Setter = set_2_C1TileView_PressedBrush;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.HeaderBackground":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "HeaderBackground", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_3_C1TileView_HeaderBackground;
                    xamlMember.Setter = set_3_C1TileView_HeaderBackground;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.FocusBrush":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_4_C1TileView_FocusBrush;
                    xamlMember.Setter = set_4_C1TileView_FocusBrush;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.ItemBackground":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "ItemBackground", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_5_C1TileView_ItemBackground;
                    xamlMember.Setter = set_5_C1TileView_ItemBackground;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.ItemForeground":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "ItemForeground", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_6_C1TileView_ItemForeground;
                    xamlMember.Setter = set_6_C1TileView_ItemForeground;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.HeaderForeground":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "HeaderForeground", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_7_C1TileView_HeaderForeground;
                    xamlMember.Setter = set_7_C1TileView_HeaderForeground;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.ScrollBarStyle":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "ScrollBarStyle", "Windows.UI.Xaml.Style");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_8_C1TileView_ScrollBarStyle;
                    xamlMember.Setter = set_8_C1TileView_ScrollBarStyle;
                }
                break;
            
            case "C1.Xaml.C1ItemsControl.ItemsPanel":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ItemsControl");
                    xamlMember = new XamlMember(this, "ItemsPanel", "Windows.UI.Xaml.DataTemplate");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_9_C1ItemsControl_ItemsPanel;
                    xamlMember.Setter = set_9_C1ItemsControl_ItemsPanel;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.AnimationEasingFunction":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "AnimationEasingFunction", "Windows.UI.Xaml.Media.Animation.EasingFunctionBase");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_10_C1TileView_AnimationEasingFunction;
                    xamlMember.Setter = set_10_C1TileView_AnimationEasingFunction;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.ItemTemplateSelector":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "ItemTemplateSelector", "C1.Xaml.C1DataTemplateSelector");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_11_C1TileView_ItemTemplateSelector;
                    xamlMember.Setter = set_11_C1TileView_ItemTemplateSelector;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.ItemTemplateHeaderSelector":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "ItemTemplateHeaderSelector", "C1.Xaml.C1DataTemplateSelector");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_12_C1TileView_ItemTemplateHeaderSelector;
                    xamlMember.Setter = set_12_C1TileView_ItemTemplateHeaderSelector;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.ItemTemplateMaximizedSelector":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "ItemTemplateMaximizedSelector", "C1.Xaml.C1DataTemplateSelector");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_13_C1TileView_ItemTemplateMaximizedSelector;
                    xamlMember.Setter = set_13_C1TileView_ItemTemplateMaximizedSelector;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.ItemTemplateMinimizedSelector":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "ItemTemplateMinimizedSelector", "C1.Xaml.C1DataTemplateSelector");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_14_C1TileView_ItemTemplateMinimizedSelector;
                    xamlMember.Setter = set_14_C1TileView_ItemTemplateMinimizedSelector;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.MaximizedItem":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "MaximizedItem", "Object");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_15_C1TileView_MaximizedItem;
                    xamlMember.Setter = set_15_C1TileView_MaximizedItem;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.MaximizedIndex":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "MaximizedIndex", "Int32");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_16_C1TileView_MaximizedIndex;
                    xamlMember.Setter = set_16_C1TileView_MaximizedIndex;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.ScrollBarVisibility":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "ScrollBarVisibility", "Windows.UI.Xaml.Controls.ScrollBarVisibility");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_17_C1TileView_ScrollBarVisibility;
                    xamlMember.Setter = set_17_C1TileView_ScrollBarVisibility;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.MinimizedItemsPosition":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "MinimizedItemsPosition", "C1.Xaml.Dock");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_18_C1TileView_MinimizedItemsPosition;
                    xamlMember.Setter = set_18_C1TileView_MinimizedItemsPosition;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.AnimationDuration":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "AnimationDuration", "TimeSpan");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_19_C1TileView_AnimationDuration;
                    xamlMember.Setter = set_19_C1TileView_AnimationDuration;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.Columns":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "Columns", "Int32");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_20_C1TileView_Columns;
                    xamlMember.Setter = set_20_C1TileView_Columns;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.Rows":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "Rows", "Int32");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_21_C1TileView_Rows;
                    xamlMember.Setter = set_21_C1TileView_Rows;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.ItemTemplateMaximized":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "ItemTemplateMaximized", "Windows.UI.Xaml.DataTemplate");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_22_C1TileView_ItemTemplateMaximized;
                    xamlMember.Setter = set_22_C1TileView_ItemTemplateMaximized;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.ItemTemplateMinimized":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "ItemTemplateMinimized", "Windows.UI.Xaml.DataTemplate");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_23_C1TileView_ItemTemplateMinimized;
                    xamlMember.Setter = set_23_C1TileView_ItemTemplateMinimized;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.ItemTemplateHeader":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "ItemTemplateHeader", "Windows.UI.Xaml.DataTemplate");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_24_C1TileView_ItemTemplateHeader;
                    xamlMember.Setter = set_24_C1TileView_ItemTemplateHeader;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.CanUserReorder":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "CanUserReorder", "Boolean");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_25_C1TileView_CanUserReorder;
                    xamlMember.Setter = set_25_C1TileView_CanUserReorder;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileView.UpdateSourceCollection":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileView");
                    xamlMember = new XamlMember(this, "UpdateSourceCollection", "Boolean");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_26_C1TileView_UpdateSourceCollection;
                    xamlMember.Setter = set_26_C1TileView_UpdateSourceCollection;
                }
                break;
            
            case "C1.Xaml.C1ItemsControl.ItemContainerGenerator":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ItemsControl");
                    xamlMember = new XamlMember(this, "ItemContainerGenerator", "C1.Xaml.C1ItemContainerGenerator");
                    xamlMember.Getter = get_27_C1ItemsControl_ItemContainerGenerator;
                    xamlMember.SetIsReadOnly();
                }
                break;
            
            case "C1.Xaml.C1ItemsControl.ItemStyle":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ItemsControl");
                    xamlMember = new XamlMember(this, "ItemStyle", "Windows.UI.Xaml.Style");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_28_C1ItemsControl_ItemStyle;
                    xamlMember.Setter = set_28_C1ItemsControl_ItemStyle;
                }
                break;
            
            case "C1.Xaml.C1ItemsControl.ItemTemplate":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ItemsControl");
                    xamlMember = new XamlMember(this, "ItemTemplate", "Windows.UI.Xaml.DataTemplate");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_29_C1ItemsControl_ItemTemplate;
                    xamlMember.Setter = set_29_C1ItemsControl_ItemTemplate;
                }
                break;
            
            case "C1.Xaml.C1ItemsControl.ItemsSource":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ItemsControl");
                    xamlMember = new XamlMember(this, "ItemsSource", "System.Collections.IEnumerable");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_30_C1ItemsControl_ItemsSource;
                    xamlMember.Setter = set_30_C1ItemsControl_ItemsSource;
                }
                break;
            
            case "C1.Xaml.C1ItemsControl.ItemContainerTransitions":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ItemsControl");
                    xamlMember = new XamlMember(this, "ItemContainerTransitions", "Windows.UI.Xaml.Media.Animation.TransitionCollection");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_31_C1ItemsControl_ItemContainerTransitions;
                    xamlMember.Setter = set_31_C1ItemsControl_ItemContainerTransitions;
                }
                break;
            
            case "C1.Xaml.C1ItemsControl.DisplayMemberPath":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ItemsControl");
                    xamlMember = new XamlMember(this, "DisplayMemberPath", "String");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_32_C1ItemsControl_DisplayMemberPath;
                    xamlMember.Setter = set_32_C1ItemsControl_DisplayMemberPath;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.HeaderPadding":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "HeaderPadding", "Windows.UI.Xaml.Thickness");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_33_C1HeaderedContentControl_HeaderPadding;
                    xamlMember.Setter = set_33_C1HeaderedContentControl_HeaderPadding;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.HeaderFontSize":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "HeaderFontSize", "Double");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_34_C1HeaderedContentControl_HeaderFontSize;
                    xamlMember.Setter = set_34_C1HeaderedContentControl_HeaderFontSize;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewItem.HeaderTemplateSelector":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewItem");
                    xamlMember = new XamlMember(this, "HeaderTemplateSelector", "C1.Xaml.C1DataTemplateSelector");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_35_C1TileViewItem_HeaderTemplateSelector;
                    xamlMember.Setter = set_35_C1TileViewItem_HeaderTemplateSelector;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewItem.ContentTemplateSelector":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewItem");
                    xamlMember = new XamlMember(this, "ContentTemplateSelector", "C1.Xaml.C1DataTemplateSelector");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_36_C1TileViewItem_ContentTemplateSelector;
                    xamlMember.Setter = set_36_C1TileViewItem_ContentTemplateSelector;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewItem.ContentTemplateMaximizedSelector":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewItem");
                    xamlMember = new XamlMember(this, "ContentTemplateMaximizedSelector", "C1.Xaml.C1DataTemplateSelector");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_37_C1TileViewItem_ContentTemplateMaximizedSelector;
                    xamlMember.Setter = set_37_C1TileViewItem_ContentTemplateMaximizedSelector;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewItem.ContentTemplateMinimizedSelector":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewItem");
                    xamlMember = new XamlMember(this, "ContentTemplateMinimizedSelector", "C1.Xaml.C1DataTemplateSelector");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_38_C1TileViewItem_ContentTemplateMinimizedSelector;
                    xamlMember.Setter = set_38_C1TileViewItem_ContentTemplateMinimizedSelector;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewItem.TiledState":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewItem");
                    xamlMember = new XamlMember(this, "TiledState", "C1.Xaml.TileView.TiledState");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_39_C1TileViewItem_TiledState;
                    xamlMember.Setter = set_39_C1TileViewItem_TiledState;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewItem.ContentMaximized":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewItem");
                    xamlMember = new XamlMember(this, "ContentMaximized", "Object");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_40_C1TileViewItem_ContentMaximized;
                    xamlMember.Setter = set_40_C1TileViewItem_ContentMaximized;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewItem.ContentMinimized":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewItem");
                    xamlMember = new XamlMember(this, "ContentMinimized", "Object");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_41_C1TileViewItem_ContentMinimized;
                    xamlMember.Setter = set_41_C1TileViewItem_ContentMinimized;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewItem.ContentTemplateMaximized":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewItem");
                    xamlMember = new XamlMember(this, "ContentTemplateMaximized", "Windows.UI.Xaml.DataTemplate");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_42_C1TileViewItem_ContentTemplateMaximized;
                    xamlMember.Setter = set_42_C1TileViewItem_ContentTemplateMaximized;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewItem.ContentTemplateMinimized":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewItem");
                    xamlMember = new XamlMember(this, "ContentTemplateMinimized", "Windows.UI.Xaml.DataTemplate");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_43_C1TileViewItem_ContentTemplateMinimized;
                    xamlMember.Setter = set_43_C1TileViewItem_ContentTemplateMinimized;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewItem.MouseOverBrush":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewItem");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_44_C1TileViewItem_MouseOverBrush;
                    xamlMember.Setter = set_44_C1TileViewItem_MouseOverBrush;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewItem.PressedBrush":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewItem");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_45_C1TileViewItem_PressedBrush;
                    xamlMember.Setter = set_45_C1TileViewItem_PressedBrush;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewItem.FocusBrush":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewItem");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_46_C1TileViewItem_FocusBrush;
                    xamlMember.Setter = set_46_C1TileViewItem_FocusBrush;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.Header":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "Header", "Object");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_47_C1HeaderedContentControl_Header;
                    xamlMember.Setter = set_47_C1HeaderedContentControl_Header;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.HeaderTemplate":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "HeaderTemplate", "Windows.UI.Xaml.DataTemplate");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_48_C1HeaderedContentControl_HeaderTemplate;
                    xamlMember.Setter = set_48_C1HeaderedContentControl_HeaderTemplate;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.HeaderFontFamily":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "HeaderFontFamily", "Windows.UI.Xaml.Media.FontFamily");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_49_C1HeaderedContentControl_HeaderFontFamily;
                    xamlMember.Setter = set_49_C1HeaderedContentControl_HeaderFontFamily;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.HeaderFontStretch":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "HeaderFontStretch", "Windows.UI.Text.FontStretch");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_50_C1HeaderedContentControl_HeaderFontStretch;
                    xamlMember.Setter = set_50_C1HeaderedContentControl_HeaderFontStretch;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.HeaderFontStyle":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "HeaderFontStyle", "Windows.UI.Text.FontStyle");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_51_C1HeaderedContentControl_HeaderFontStyle;
                    xamlMember.Setter = set_51_C1HeaderedContentControl_HeaderFontStyle;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.HeaderFontWeight":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "HeaderFontWeight", "Windows.UI.Text.FontWeight");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_52_C1HeaderedContentControl_HeaderFontWeight;
                    xamlMember.Setter = set_52_C1HeaderedContentControl_HeaderFontWeight;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.HorizontalHeaderAlignment":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "HorizontalHeaderAlignment", "Windows.UI.Xaml.HorizontalAlignment");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_53_C1HeaderedContentControl_HorizontalHeaderAlignment;
                    xamlMember.Setter = set_53_C1HeaderedContentControl_HorizontalHeaderAlignment;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.VerticalHeaderAlignment":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "VerticalHeaderAlignment", "Windows.UI.Xaml.VerticalAlignment");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_54_C1HeaderedContentControl_VerticalHeaderAlignment;
                    xamlMember.Setter = set_54_C1HeaderedContentControl_VerticalHeaderAlignment;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.HeaderBackground":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "HeaderBackground", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_55_C1HeaderedContentControl_HeaderBackground;
                    xamlMember.Setter = set_55_C1HeaderedContentControl_HeaderBackground;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.HeaderForeground":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "HeaderForeground", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_56_C1HeaderedContentControl_HeaderForeground;
                    xamlMember.Setter = set_56_C1HeaderedContentControl_HeaderForeground;
                }
                break;
            
            case "C1.Xaml.C1HeaderedContentControl.IsMouseOver":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
                    xamlMember = new XamlMember(this, "IsMouseOver", "Boolean");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_57_C1HeaderedContentControl_IsMouseOver;
                    xamlMember.SetIsReadOnly();
                }
                break;
            
            case "C1.Xaml.ClearStyleExtensions.MouseOverBrush":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                    
                    xamlMember.Getter = get_58_ClearStyleExtensions_MouseOverBrush;
                    xamlMember.Setter = set_58_ClearStyleExtensions_MouseOverBrush;
                }
                break;
            
            case "C1.Xaml.ClearStyleExtensions.PressedBrush":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                    
                    xamlMember.Getter = get_59_ClearStyleExtensions_PressedBrush;
                    xamlMember.Setter = set_59_ClearStyleExtensions_PressedBrush;
                }
                break;
            
            case "C1.Xaml.ClearStyleExtensions.FocusBrush":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                    
                    xamlMember.Getter = get_60_ClearStyleExtensions_FocusBrush;
                    xamlMember.Setter = set_60_ClearStyleExtensions_FocusBrush;
                }
                break;
            
            case "C1.Xaml.ClearStyleExtensions.ButtonBackground":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                    
                    xamlMember.Getter = get_61_ClearStyleExtensions_ButtonBackground;
                    xamlMember.Setter = set_61_ClearStyleExtensions_ButtonBackground;
                }
                break;
            
            case "C1.Xaml.ClearStyleExtensions.ButtonForeground":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                    
                    xamlMember.Getter = get_62_ClearStyleExtensions_ButtonForeground;
                    xamlMember.Setter = set_62_ClearStyleExtensions_ButtonForeground;
                }
                break;
            
            case "C1.Xaml.ClearStyleExtensions.ButtonCornerRadius":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "ButtonCornerRadius", "Windows.UI.Xaml.CornerRadius");
                    
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                    
                    xamlMember.Getter = get_63_ClearStyleExtensions_ButtonCornerRadius;
                    xamlMember.Setter = set_63_ClearStyleExtensions_ButtonCornerRadius;
                }
                break;
            
            case "C1.Xaml.ClearStyleExtensions.CaretBrush":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "CaretBrush", "Windows.UI.Xaml.Media.Brush");
                    
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                    
                    xamlMember.Getter = get_64_ClearStyleExtensions_CaretBrush;
                    xamlMember.Setter = set_64_ClearStyleExtensions_CaretBrush;
                }
                break;
            
            case "C1.Xaml.ClearStyleExtensions.CornerRadius":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
                    
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                    
                    xamlMember.Getter = get_65_ClearStyleExtensions_CornerRadius;
                    xamlMember.Setter = set_65_ClearStyleExtensions_CornerRadius;
                }
                break;
            
            case "C1.Xaml.ClearStyleExtensions.ScrollBarStyle":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
                    xamlMember = new XamlMember(this, "ScrollBarStyle", "Windows.UI.Xaml.Style");
                    
                        xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                    
                    xamlMember.Getter = get_66_ClearStyleExtensions_ScrollBarStyle;
                    xamlMember.Setter = set_66_ClearStyleExtensions_ScrollBarStyle;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewPanel.Orientation":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewPanel");
                    xamlMember = new XamlMember(this, "Orientation", "Windows.UI.Xaml.Controls.Orientation");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_67_C1TileViewPanel_Orientation;
                    xamlMember.Setter = set_67_C1TileViewPanel_Orientation;
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewPanel.AreHorizontalSnapPointsRegular":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewPanel");
                    xamlMember = new XamlMember(this, "AreHorizontalSnapPointsRegular", "Boolean");
                    xamlMember.Getter = get_68_C1TileViewPanel_AreHorizontalSnapPointsRegular;
                    xamlMember.SetIsReadOnly();
                }
                break;
            
            case "C1.Xaml.TileView.C1TileViewPanel.AreVerticalSnapPointsRegular":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.TileView.C1TileViewPanel");
                    xamlMember = new XamlMember(this, "AreVerticalSnapPointsRegular", "Boolean");
                    xamlMember.Getter = get_69_C1TileViewPanel_AreVerticalSnapPointsRegular;
                    xamlMember.SetIsReadOnly();
                }
                break;
            
            case "C1.Xaml.C1ListViewerPanel.Owner":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
                    xamlMember = new XamlMember(this, "Owner", "C1.Xaml.C1ListViewer");
                    xamlMember.Getter = get_70_C1ListViewerPanel_Owner;
                    xamlMember.SetIsReadOnly();
                }
                break;
            
            case "C1.Xaml.C1ListViewerPanel.Zoom":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
                    xamlMember = new XamlMember(this, "Zoom", "C1.Xaml.C1ZoomUnit");
                    
                        xamlMember.SetIsDependencyProperty();
                    
                    xamlMember.Getter = get_71_C1ListViewerPanel_Zoom;
                    xamlMember.Setter = set_71_C1ListViewerPanel_Zoom;
                }
                break;
            
            case "C1.Xaml.C1ListViewerPanel.ItemWidth":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
                    xamlMember = new XamlMember(this, "ItemWidth", "Double");
                    xamlMember.Getter = get_72_C1ListViewerPanel_ItemWidth;
                    xamlMember.SetIsReadOnly();
                }
                break;
            
            case "C1.Xaml.C1ListViewerPanel.ItemHeight":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
                    xamlMember = new XamlMember(this, "ItemHeight", "Double");
                    xamlMember.Getter = get_73_C1ListViewerPanel_ItemHeight;
                    xamlMember.SetIsReadOnly();
                }
                break;
            
            case "C1.Xaml.C1ListViewerPanel.Padding":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
                    xamlMember = new XamlMember(this, "Padding", "Windows.UI.Xaml.Thickness");
                    xamlMember.Getter = get_74_C1ListViewerPanel_Padding;
                    xamlMember.SetIsReadOnly();
                }
                break;
            
            case "C1.Xaml.C1ListViewerPanel.ViewportGap":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
                    xamlMember = new XamlMember(this, "ViewportGap", "Double");
                    xamlMember.Getter = get_75_C1ListViewerPanel_ViewportGap;
                    xamlMember.SetIsReadOnly();
                }
                break;
            
            case "C1.Xaml.C1ListViewerPanel.ViewportPreviewGap":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
                    xamlMember = new XamlMember(this, "ViewportPreviewGap", "Double");
                    xamlMember.Getter = get_76_C1ListViewerPanel_ViewportPreviewGap;
                    xamlMember.SetIsReadOnly();
                }
                break;
            
            case "C1.Xaml.C1ListViewerPanel.ActualZoom":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
                    xamlMember = new XamlMember(this, "ActualZoom", "Double");
                    xamlMember.Getter = get_77_C1ListViewerPanel_ActualZoom;
                    xamlMember.SetIsReadOnly();
                }
                break;
            
            case "C1.Xaml.C1VirtualizingPanel.ItemContainerGenerator":
                {   
                    XamlUserType userType = (XamlUserType)GetXamlTypeByName("C1.Xaml.C1VirtualizingPanel");
                    xamlMember = new XamlMember(this, "ItemContainerGenerator", "C1.Xaml.C1ItemContainerGenerator");
                    xamlMember.Getter = get_78_C1VirtualizingPanel_ItemContainerGenerator;
                    xamlMember.SetIsReadOnly();
                }
                break;
            }
            return xamlMember;
        }
    }
}
