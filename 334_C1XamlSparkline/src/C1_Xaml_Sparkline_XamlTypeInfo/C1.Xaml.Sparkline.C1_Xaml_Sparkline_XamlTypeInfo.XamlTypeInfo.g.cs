#pragma warning disable 1591

namespace C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks","4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal class XamlTypeInfoProvider
    {
        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByType(global::System.Type type)
        {
            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            
            if (_xamlTypeCacheByType.TryGetValue(type, out xamlType))
            {
                return xamlType;
            }

            int typeIndex = LookupTypeIndexByType(type);
            if(typeIndex != -1)
            {
                xamlType = CreateXamlType(typeIndex);
            }
            global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = xamlType as global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType;
            if (xamlType == null || (userType != null && userType.IsReturnTypeStub && !userType.IsLocalType))
            {
                global::Windows.UI.Xaml.Markup.IXamlType otherType = CheckOtherMetadataProvidersForType(type);
                if (otherType != null)
                {
                    if (otherType.IsConstructible || xamlType == null)
                    {
                        xamlType = otherType;
                    }
                }
            }
            
            if (xamlType != null)
            {
                _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                _xamlTypeCacheByType.Add((System.Type)xamlType.UnderlyingType, xamlType);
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
            if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
            {
                return xamlType;
            }

            int typeIndex = LookupTypeIndexByName(typeName);
            if(typeIndex != -1)
            {
                xamlType = CreateXamlType(typeIndex);
            }
            global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = xamlType as global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType;
            if (xamlType == null || (userType != null && userType.IsReturnTypeStub && !userType.IsLocalType))
            {
                global::Windows.UI.Xaml.Markup.IXamlType otherType = CheckOtherMetadataProvidersForName(typeName);
                if (otherType != null)
                {
                    if (otherType.IsConstructible || xamlType == null)
                    {
                        xamlType = otherType;
                    }
                }
            }
            
            if (xamlType != null)
            {
                _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                _xamlTypeCacheByType.Add((System.Type)xamlType.UnderlyingType, xamlType);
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
            if (_xamlMembers.TryGetValue(longMemberName, out xamlMember))
            {
                return xamlMember;
            }

            xamlMember = CreateXamlMember(longMemberName);
            if (xamlMember != null)
            {
                _xamlMembers.Add(longMemberName, xamlMember);
            }
            return xamlMember;
        }

        private void InitTypeTables()
        {
            _typeNameTable = new string[12];
            _typeNameTable[0] = "C1.Xaml.Sparkline.C1Sparkline";
            _typeNameTable[1] = "Windows.UI.Xaml.Controls.Control";
            _typeNameTable[2] = "C1.Xaml.Sparkline.SparklineType";
            _typeNameTable[3] = "System.Enum";
            _typeNameTable[4] = "System.ValueType";
            _typeNameTable[5] = "Object";
            _typeNameTable[6] = "C1.Xaml.Sparkline.SparklineAxisMinMax";
            _typeNameTable[7] = "Double";
            _typeNameTable[8] = "Boolean";
            _typeNameTable[9] = "Windows.UI.Color";
            _typeNameTable[10] = "C1.Xaml.Sparkline.EmptyValueStyle";
            _typeNameTable[11] = "System.Collections.IList";
            _typeTable = new System.Type[12];
            _typeTable[0] = typeof(global::C1.Xaml.Sparkline.C1Sparkline);
            _typeTable[1] = typeof(global::Windows.UI.Xaml.Controls.Control);
            _typeTable[2] = typeof(global::C1.Xaml.Sparkline.SparklineType);
            _typeTable[3] = typeof(global::System.Enum);
            _typeTable[4] = typeof(global::System.ValueType);
            _typeTable[5] = typeof(object);
            _typeTable[6] = typeof(global::C1.Xaml.Sparkline.SparklineAxisMinMax);
            _typeTable[7] = typeof(global::System.Double);
            _typeTable[8] = typeof(global::System.Boolean);
            _typeTable[9] = typeof(global::Windows.UI.Color);
            _typeTable[10] = typeof(global::C1.Xaml.Sparkline.EmptyValueStyle);
            _typeTable[11] = typeof(global::System.Collections.IList);
        }

        private int LookupTypeIndexByName(string typeName)
        {
            if (_typeNameTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeNameTable.Length; i++)
            {
                if (string.CompareOrdinal(_typeNameTable[i], typeName)==0)
                {
                    return i;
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
            for (int i=0; i<_typeTable.Length; i++)
            {
                if (type == _typeTable[i])
                {
                    return i;
                }
            }
            return -1;
        }
        private object Activate_0_C1Sparkline() 
        {
            return new global::C1.Xaml.Sparkline.C1Sparkline();
		}

        private global::Windows.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex)
        {
            global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlSystemBaseType xamlType = null;
            global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType;
            string typeName = _typeNameTable[typeIndex];
            System.Type type = _typeTable[typeIndex];

            switch (typeIndex)
            {
            case 0:
                userType = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                userType.Activator = Activate_0_C1Sparkline;
                userType.AddMemberName("SparklineType");
                userType.AddMemberName("MaxAxisType");
                userType.AddMemberName("MinAxisType");
                userType.AddMemberName("LineWeight");
                userType.AddMemberName("ManualMax");
                userType.AddMemberName("ManualMin");
                userType.AddMemberName("RightToLeft");
                userType.AddMemberName("ShowFirst");
                userType.AddMemberName("ShowLast");
                userType.AddMemberName("ShowLow");
                userType.AddMemberName("ShowNegative");
                userType.AddMemberName("ShowHigh");
                userType.AddMemberName("ShowMarkers");
                userType.AddMemberName("AxisColor");
                userType.AddMemberName("HighMarkerColor");
                userType.AddMemberName("MarkersColor");
                userType.AddMemberName("SeriesColor");
                userType.AddMemberName("LowMarkerColor");
                userType.AddMemberName("FirstMarkerColor");
                userType.AddMemberName("LastMarkerColor");
                userType.AddMemberName("NegativeColor");
                userType.AddMemberName("DisplayXAxis");
                userType.AddMemberName("DisplayEmptyCellsAs");
                userType.AddMemberName("DisplayHidden");
                userType.AddMemberName("Data");
                userType.AddMemberName("DateAxisData");
                userType.AddMemberName("DisplayDateAxis");
                userType.SetIsLocalType();
                xamlType=userType;
                break;
            case 1:
                xamlType=new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlSystemBaseType(typeName, type);
                break;
            case 2:
                userType = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Line", global::C1.Xaml.Sparkline.SparklineType.Line);
                userType.AddEnumValue("Column", global::C1.Xaml.Sparkline.SparklineType.Column);
                userType.AddEnumValue("Winloss", global::C1.Xaml.Sparkline.SparklineType.Winloss);
                userType.SetIsLocalType();
                xamlType=userType;
                break;
            case 3:
                userType = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                xamlType=userType;
                break;
            case 4:
                userType = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                xamlType=userType;
                break;
            case 5:
                xamlType=new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlSystemBaseType(typeName, type);
                break;
            case 6:
                userType = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Individual", global::C1.Xaml.Sparkline.SparklineAxisMinMax.Individual);
                userType.AddEnumValue("Group", global::C1.Xaml.Sparkline.SparklineAxisMinMax.Group);
                userType.AddEnumValue("Custom", global::C1.Xaml.Sparkline.SparklineAxisMinMax.Custom);
                userType.SetIsLocalType();
                xamlType=userType;
                break;
            case 7:
                xamlType=new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlSystemBaseType(typeName, type);
                break;
            case 8:
                xamlType=new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlSystemBaseType(typeName, type);
                break;
            case 9:
                userType = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                userType.SetIsReturnTypeStub();
                xamlType=userType;
                break;
            case 10:
                userType = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                userType.AddEnumValue("Gaps", global::C1.Xaml.Sparkline.EmptyValueStyle.Gaps);
                userType.AddEnumValue("Zero", global::C1.Xaml.Sparkline.EmptyValueStyle.Zero);
                userType.AddEnumValue("Connect", global::C1.Xaml.Sparkline.EmptyValueStyle.Connect);
                userType.SetIsLocalType();
                xamlType=userType;
                break;
            case 11:
                userType = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType(this, typeName, type, null);
                userType.SetIsReturnTypeStub();
                xamlType=userType;
                break;
            }
            return xamlType;
        }

        private System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;
        private System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders  
        {
           get 
           {
               if (_otherProviders == null)
               {
                    _otherProviders = new System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider>();
                    global::Windows.UI.Xaml.Markup.IXamlMetadataProvider provider;

                    provider = new global::C1.Xaml.C1_Xaml_XamlTypeInfo.XamlMetaDataProvider(); _otherProviders.Add(provider);
               }
               return _otherProviders;
           }
        }

        private global::Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {
            global::Windows.UI.Xaml.Markup.IXamlType otherType = null;
            global::Windows.UI.Xaml.Markup.IXamlType foundType = null;
            foreach(global::Windows.UI.Xaml.Markup.IXamlMetadataProvider provider in OtherProviders)
            {
                otherType = provider.GetXamlType(typeName);
                if (otherType != null)
                {
                    if (otherType.IsConstructible)
                        return otherType;
                    foundType = otherType;
                }
            }
            return foundType;
        }

        private global::Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(global::System.Type type)
        {
            global::Windows.UI.Xaml.Markup.IXamlType otherType = null;
            global::Windows.UI.Xaml.Markup.IXamlType foundType = null;
            foreach (global::Windows.UI.Xaml.Markup.IXamlMetadataProvider provider in OtherProviders)
            {
                otherType = provider.GetXamlType((type));
                if (otherType != null)
                {
                    if (otherType.IsConstructible)
                        return otherType;
                    foundType = otherType;
                }
            }
            return foundType;
        }
                
        object get_0_C1Sparkline_SparklineType(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.SparklineType;
        }
        void set_0_C1Sparkline_SparklineType(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.SparklineType = (global::C1.Xaml.Sparkline.SparklineType)Value;
        }
        object get_1_C1Sparkline_MaxAxisType(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.MaxAxisType;
        }
        void set_1_C1Sparkline_MaxAxisType(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.MaxAxisType = (global::C1.Xaml.Sparkline.SparklineAxisMinMax)Value;
        }
        object get_2_C1Sparkline_MinAxisType(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.MinAxisType;
        }
        void set_2_C1Sparkline_MinAxisType(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.MinAxisType = (global::C1.Xaml.Sparkline.SparklineAxisMinMax)Value;
        }
        object get_3_C1Sparkline_LineWeight(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.LineWeight;
        }
        void set_3_C1Sparkline_LineWeight(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.LineWeight = (double)Value;
        }
        object get_4_C1Sparkline_ManualMax(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.ManualMax;
        }
        void set_4_C1Sparkline_ManualMax(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.ManualMax = (double)Value;
        }
        object get_5_C1Sparkline_ManualMin(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.ManualMin;
        }
        void set_5_C1Sparkline_ManualMin(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.ManualMin = (double)Value;
        }
        object get_6_C1Sparkline_RightToLeft(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.RightToLeft;
        }
        void set_6_C1Sparkline_RightToLeft(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.RightToLeft = (bool)Value;
        }
        object get_7_C1Sparkline_ShowFirst(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.ShowFirst;
        }
        void set_7_C1Sparkline_ShowFirst(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.ShowFirst = (bool)Value;
        }
        object get_8_C1Sparkline_ShowLast(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.ShowLast;
        }
        void set_8_C1Sparkline_ShowLast(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.ShowLast = (bool)Value;
        }
        object get_9_C1Sparkline_ShowLow(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.ShowLow;
        }
        void set_9_C1Sparkline_ShowLow(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.ShowLow = (bool)Value;
        }
        object get_10_C1Sparkline_ShowNegative(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.ShowNegative;
        }
        void set_10_C1Sparkline_ShowNegative(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.ShowNegative = (bool)Value;
        }
        object get_11_C1Sparkline_ShowHigh(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.ShowHigh;
        }
        void set_11_C1Sparkline_ShowHigh(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.ShowHigh = (bool)Value;
        }
        object get_12_C1Sparkline_ShowMarkers(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.ShowMarkers;
        }
        void set_12_C1Sparkline_ShowMarkers(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.ShowMarkers = (bool)Value;
        }
        object get_13_C1Sparkline_AxisColor(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.AxisColor;
        }
        void set_13_C1Sparkline_AxisColor(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.AxisColor = (global::Windows.UI.Color)Value;
        }
        object get_14_C1Sparkline_HighMarkerColor(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.HighMarkerColor;
        }
        void set_14_C1Sparkline_HighMarkerColor(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.HighMarkerColor = (global::Windows.UI.Color)Value;
        }
        object get_15_C1Sparkline_MarkersColor(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.MarkersColor;
        }
        void set_15_C1Sparkline_MarkersColor(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.MarkersColor = (global::Windows.UI.Color)Value;
        }
        object get_16_C1Sparkline_SeriesColor(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.SeriesColor;
        }
        void set_16_C1Sparkline_SeriesColor(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.SeriesColor = (global::Windows.UI.Color)Value;
        }
        object get_17_C1Sparkline_LowMarkerColor(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.LowMarkerColor;
        }
        void set_17_C1Sparkline_LowMarkerColor(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.LowMarkerColor = (global::Windows.UI.Color)Value;
        }
        object get_18_C1Sparkline_FirstMarkerColor(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.FirstMarkerColor;
        }
        void set_18_C1Sparkline_FirstMarkerColor(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.FirstMarkerColor = (global::Windows.UI.Color)Value;
        }
        object get_19_C1Sparkline_LastMarkerColor(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.LastMarkerColor;
        }
        void set_19_C1Sparkline_LastMarkerColor(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.LastMarkerColor = (global::Windows.UI.Color)Value;
        }
        object get_20_C1Sparkline_NegativeColor(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.NegativeColor;
        }
        void set_20_C1Sparkline_NegativeColor(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.NegativeColor = (global::Windows.UI.Color)Value;
        }
        object get_21_C1Sparkline_DisplayXAxis(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.DisplayXAxis;
        }
        void set_21_C1Sparkline_DisplayXAxis(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.DisplayXAxis = (bool)Value;
        }
        object get_22_C1Sparkline_DisplayEmptyCellsAs(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.DisplayEmptyCellsAs;
        }
        void set_22_C1Sparkline_DisplayEmptyCellsAs(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.DisplayEmptyCellsAs = (global::C1.Xaml.Sparkline.EmptyValueStyle)Value;
        }
        object get_23_C1Sparkline_DisplayHidden(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.DisplayHidden;
        }
        void set_23_C1Sparkline_DisplayHidden(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.DisplayHidden = (bool)Value;
        }
        object get_24_C1Sparkline_Data(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.Data;
        }
        void set_24_C1Sparkline_Data(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.Data = (global::System.Collections.IList)Value;
        }
        object get_25_C1Sparkline_DateAxisData(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.DateAxisData;
        }
        void set_25_C1Sparkline_DateAxisData(object instance, object Value) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            that.DateAxisData = (global::System.Collections.IList)Value;
        }
        object get_26_C1Sparkline_DisplayDateAxis(object instance) 
        {
            var that = (global::C1.Xaml.Sparkline.C1Sparkline)instance;
            return that.DisplayDateAxis;
        }

        private global::Windows.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember xamlMember = null;
            
            switch (longMemberName)
            {
            case "C1.Xaml.Sparkline.C1Sparkline.SparklineType":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "SparklineType", "C1.Xaml.Sparkline.SparklineType");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_0_C1Sparkline_SparklineType;
                xamlMember.Setter = set_0_C1Sparkline_SparklineType;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.MaxAxisType":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "MaxAxisType", "C1.Xaml.Sparkline.SparklineAxisMinMax");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_1_C1Sparkline_MaxAxisType;
                xamlMember.Setter = set_1_C1Sparkline_MaxAxisType;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.MinAxisType":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "MinAxisType", "C1.Xaml.Sparkline.SparklineAxisMinMax");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_2_C1Sparkline_MinAxisType;
                xamlMember.Setter = set_2_C1Sparkline_MinAxisType;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.LineWeight":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "LineWeight", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_3_C1Sparkline_LineWeight;
                xamlMember.Setter = set_3_C1Sparkline_LineWeight;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.ManualMax":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "ManualMax", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_4_C1Sparkline_ManualMax;
                xamlMember.Setter = set_4_C1Sparkline_ManualMax;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.ManualMin":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "ManualMin", "Double");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_5_C1Sparkline_ManualMin;
                xamlMember.Setter = set_5_C1Sparkline_ManualMin;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.RightToLeft":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "RightToLeft", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_6_C1Sparkline_RightToLeft;
                xamlMember.Setter = set_6_C1Sparkline_RightToLeft;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.ShowFirst":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "ShowFirst", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_7_C1Sparkline_ShowFirst;
                xamlMember.Setter = set_7_C1Sparkline_ShowFirst;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.ShowLast":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "ShowLast", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_8_C1Sparkline_ShowLast;
                xamlMember.Setter = set_8_C1Sparkline_ShowLast;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.ShowLow":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "ShowLow", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_9_C1Sparkline_ShowLow;
                xamlMember.Setter = set_9_C1Sparkline_ShowLow;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.ShowNegative":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "ShowNegative", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_10_C1Sparkline_ShowNegative;
                xamlMember.Setter = set_10_C1Sparkline_ShowNegative;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.ShowHigh":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "ShowHigh", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_11_C1Sparkline_ShowHigh;
                xamlMember.Setter = set_11_C1Sparkline_ShowHigh;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.ShowMarkers":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "ShowMarkers", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_12_C1Sparkline_ShowMarkers;
                xamlMember.Setter = set_12_C1Sparkline_ShowMarkers;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.AxisColor":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "AxisColor", "Windows.UI.Color");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_13_C1Sparkline_AxisColor;
                xamlMember.Setter = set_13_C1Sparkline_AxisColor;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.HighMarkerColor":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "HighMarkerColor", "Windows.UI.Color");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_14_C1Sparkline_HighMarkerColor;
                xamlMember.Setter = set_14_C1Sparkline_HighMarkerColor;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.MarkersColor":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "MarkersColor", "Windows.UI.Color");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_15_C1Sparkline_MarkersColor;
                xamlMember.Setter = set_15_C1Sparkline_MarkersColor;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.SeriesColor":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "SeriesColor", "Windows.UI.Color");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_16_C1Sparkline_SeriesColor;
                xamlMember.Setter = set_16_C1Sparkline_SeriesColor;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.LowMarkerColor":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "LowMarkerColor", "Windows.UI.Color");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_17_C1Sparkline_LowMarkerColor;
                xamlMember.Setter = set_17_C1Sparkline_LowMarkerColor;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.FirstMarkerColor":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "FirstMarkerColor", "Windows.UI.Color");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_18_C1Sparkline_FirstMarkerColor;
                xamlMember.Setter = set_18_C1Sparkline_FirstMarkerColor;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.LastMarkerColor":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "LastMarkerColor", "Windows.UI.Color");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_19_C1Sparkline_LastMarkerColor;
                xamlMember.Setter = set_19_C1Sparkline_LastMarkerColor;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.NegativeColor":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "NegativeColor", "Windows.UI.Color");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_20_C1Sparkline_NegativeColor;
                xamlMember.Setter = set_20_C1Sparkline_NegativeColor;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.DisplayXAxis":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "DisplayXAxis", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_21_C1Sparkline_DisplayXAxis;
                xamlMember.Setter = set_21_C1Sparkline_DisplayXAxis;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.DisplayEmptyCellsAs":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "DisplayEmptyCellsAs", "C1.Xaml.Sparkline.EmptyValueStyle");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_22_C1Sparkline_DisplayEmptyCellsAs;
                xamlMember.Setter = set_22_C1Sparkline_DisplayEmptyCellsAs;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.DisplayHidden":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "DisplayHidden", "Boolean");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_23_C1Sparkline_DisplayHidden;
                xamlMember.Setter = set_23_C1Sparkline_DisplayHidden;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.Data":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "Data", "System.Collections.IList");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_24_C1Sparkline_Data;
                xamlMember.Setter = set_24_C1Sparkline_Data;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.DateAxisData":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "DateAxisData", "System.Collections.IList");
                xamlMember.SetIsDependencyProperty();
                xamlMember.Getter = get_25_C1Sparkline_DateAxisData;
                xamlMember.Setter = set_25_C1Sparkline_DateAxisData;
                break;
            }
            case "C1.Xaml.Sparkline.C1Sparkline.DisplayDateAxis":
            {
                global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType userType = (global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlUserType) GetXamlTypeByName("C1.Xaml.Sparkline.C1Sparkline");
                xamlMember = new global::C1.Xaml.Sparkline.C1_Xaml_Sparkline_XamlTypeInfo.XamlMember(this, "DisplayDateAxis", "Boolean");
                xamlMember.Getter = get_26_C1Sparkline_DisplayDateAxis;
                xamlMember.SetIsReadOnly();
                break;
            }
            }
            return xamlMember;
        }        
        private string[] _typeNameTable;
        private System.Type[] _typeTable;
        private System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByName = new System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlType>();
        private System.Collections.Generic.Dictionary<System.Type, global::Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByType = new System.Collections.Generic.Dictionary<System.Type, global::Windows.UI.Xaml.Markup.IXamlType>();
        private System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlMember> _xamlMembers = new System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlMember>();
    }
}

#pragma warning restore 1591
