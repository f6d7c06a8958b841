namespace C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.CodeDom.Compiler;
	using Windows.UI.Xaml;
	using Windows.UI.Xaml.Data;
	using Windows.UI.Xaml.Controls;
	using Windows.UI.Xaml.Controls.Primitives;
	using Windows.UI.Xaml.Input;
	using Windows.UI.Xaml.Media;
	using Windows.UI.Xaml.Media.Animation;
	using Windows.UI.Xaml.Media.Media3D;
	using Windows.UI.Xaml.Navigation;
	using Windows.UI.Xaml.Markup;
	using Windows.UI.Xaml.Resources;
	using Windows.Foundation;
	using Windows.Storage;
	using Windows.Storage.Streams;
	using Windows.System;
    using Windows.Graphics.Display;

	/// <summary>
	/// XamlTypeInfoProvider provides type information for Xaml.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Microsoft.Windows.UI.Xaml.Build.Tasks"," 10.0.17.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	class XamlTypeInfoProvider
	{
		private string[] _typeNameTable;
		private Type[] _typeTable;
		private System.Collections.Generic.List<Windows.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;

		public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByType( global::System.Type type)
		{
			global::Windows.UI.Xaml.Markup.IXamlType returnValue;
			lock( _xamlTypeCacheByType)
			{
				if( _xamlTypeCacheByType.TryGetValue(type, out returnValue))
				{
					return returnValue;
				}
				int typeIndex = LookupTypeIndexByType(type);
				if(typeIndex != -1)
				{
					returnValue = CreateXamlType(typeIndex);
				}
				XamlUserType userType = returnValue as XamlUserType;
				if ((returnValue == null) ||
					(userType != null && userType.IsReturnTypeStub && !userType.IsLocalType))
				{
					global::Windows.UI.Xaml.Markup.IXamlType xamlType = CheckOtherMetadataProvidersForType(type);
					if (xamlType != null)
					{
						if (xamlType.IsConstructible || returnValue == null)
						{
							returnValue = xamlType;
						}
					}
				}
				if ( returnValue != null)
				{
					_xamlTypeCacheByName.Add( returnValue.FullName, returnValue);
					_xamlTypeCacheByType.Add(returnValue.UnderlyingType, returnValue);
				}
			}
			return returnValue;
		}

		public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByName( string typeName)
		{
			if ( string.IsNullOrEmpty(typeName))
			{
				return null;
			}
			global::Windows.UI.Xaml.Markup.IXamlType returnValue;
			lock( _xamlTypeCacheByType)
			{
				if( _xamlTypeCacheByName.TryGetValue(typeName, out returnValue))
				{
					return returnValue;
				}
				int typeIndex = LookupTypeIndexByName(typeName);
				if(typeIndex != -1)
				{
					returnValue = CreateXamlType(typeIndex);
				}
				XamlUserType userType = returnValue as XamlUserType;
				if ((returnValue == null) ||
					(userType != null && userType.IsReturnTypeStub && !userType.IsLocalType))
				{
					global::Windows.UI.Xaml.Markup.IXamlType xamlType = CheckOtherMetadataProvidersForName(typeName);
					if (xamlType != null)
					{
						if (xamlType.IsConstructible || returnValue == null)
						{
							returnValue = xamlType;
						}
					}
				}
				if ( returnValue != null)
				{
					_xamlTypeCacheByName.Add( returnValue.FullName, returnValue);
					_xamlTypeCacheByType.Add(returnValue.UnderlyingType, returnValue);
				}
			}
			return returnValue;
		}

		public global::Windows.UI.Xaml.Markup.IXamlMember GetMemberByLongName( string longMemberName)
		{
			if ( string.IsNullOrEmpty(longMemberName))
			{
				return null;
			}
			global::Windows.UI.Xaml.Markup.IXamlMember returnValue;
			lock( _xamlMembers)
			{
				if(_xamlMembers.TryGetValue(longMemberName, out returnValue))
				{
					return returnValue;
				}

				returnValue = CreateXamlMember(longMemberName);
				if (returnValue != null)
				{
					_xamlMembers.Add(longMemberName, returnValue);
				}
			}
			return returnValue;
		}

		private void InitTypeTables()
		{
			this._typeNameTable = new string[35];
			this._typeNameTable[0] = "C1.Xaml.VisibilityConverter";
			this._typeNameTable[1] = "Object";
			this._typeNameTable[2] = "Boolean";
			this._typeNameTable[3] = "C1.Xaml.C1BrushBuilder";
			this._typeNameTable[4] = "Windows.UI.Xaml.FrameworkElement";
			this._typeNameTable[5] = "Windows.UI.Xaml.Media.Brush";
			this._typeNameTable[6] = "Windows.UI.Color";
			this._typeNameTable[7] = "System.ValueType";
			this._typeNameTable[8] = "C1.Xaml.BrushBuilderExtrapolationMethod";
			this._typeNameTable[9] = "System.Enum";
			this._typeNameTable[10] = "C1.Xaml.PdfViewer.TorveRexViewer";
			this._typeNameTable[11] = "Windows.UI.Xaml.Controls.Control";
			this._typeNameTable[12] = "Double";
			this._typeNameTable[13] = "Windows.UI.Xaml.DataTemplate";
			this._typeNameTable[14] = "Int32";
			this._typeNameTable[15] = "System.Uri";
			this._typeNameTable[16] = "C1.Xaml.PdfViewer.ViewMode";
			this._typeNameTable[17] = "System.Windows.Input.ICommand";
			this._typeNameTable[18] = "Windows.UI.Xaml.Controls.ScrollBarVisibility";
			this._typeNameTable[19] = "Windows.UI.Xaml.Controls.Orientation";
			this._typeNameTable[20] = "C1.Xaml.C1ListViewer";
			this._typeNameTable[21] = "C1.Xaml.C1ItemsControl";
			this._typeNameTable[22] = "C1.Xaml.C1ItemCollection";
			this._typeNameTable[23] = "Windows.UI.Xaml.Style";
			this._typeNameTable[24] = "C1.Xaml.C1ZoomUnit";
			this._typeNameTable[25] = "Windows.UI.Xaml.Controls.ZoomMode";
			this._typeNameTable[26] = "C1.Xaml.C1ItemContainerGenerator";
			this._typeNameTable[27] = "C1.Xaml.C1DataTemplateSelector";
			this._typeNameTable[28] = "Windows.UI.Xaml.Controls.DataTemplateSelector";
			this._typeNameTable[29] = "System.Collections.IEnumerable";
			this._typeNameTable[30] = "Windows.UI.Xaml.Media.Animation.TransitionCollection";
			this._typeNameTable[31] = "String";
			this._typeNameTable[32] = "C1.Xaml.C1ListViewerItem";
			this._typeNameTable[33] = "Windows.UI.Xaml.Controls.ContentControl";
			this._typeNameTable[34] = "C1.Xaml.C1ListBoxItemState";

			this._typeTable = new Type[35];
			this._typeTable[0] = typeof(global::C1.Xaml.VisibilityConverter);
			this._typeTable[1] = typeof(global::System.Object);
			this._typeTable[2] = typeof(global::System.Boolean);
			this._typeTable[3] = typeof(global::C1.Xaml.C1BrushBuilder);
			this._typeTable[4] = typeof(global::Windows.UI.Xaml.FrameworkElement);
			this._typeTable[5] = typeof(global::Windows.UI.Xaml.Media.Brush);
			this._typeTable[6] = typeof(global::Windows.UI.Color);
			this._typeTable[7] = typeof(global::System.ValueType);
			this._typeTable[8] = typeof(global::C1.Xaml.BrushBuilderExtrapolationMethod);
			this._typeTable[9] = typeof(global::System.Enum);
			this._typeTable[10] = typeof(global::C1.Xaml.PdfViewer.TorveRexViewer);
			this._typeTable[11] = typeof(global::Windows.UI.Xaml.Controls.Control);
			this._typeTable[12] = typeof(global::System.Double);
			this._typeTable[13] = typeof(global::Windows.UI.Xaml.DataTemplate);
			this._typeTable[14] = typeof(global::System.Int32);
			this._typeTable[15] = typeof(global::System.Uri);
			this._typeTable[16] = typeof(global::C1.Xaml.PdfViewer.ViewMode);
			this._typeTable[17] = typeof(global::System.Windows.Input.ICommand);
			this._typeTable[18] = typeof(global::Windows.UI.Xaml.Controls.ScrollBarVisibility);
			this._typeTable[19] = typeof(global::Windows.UI.Xaml.Controls.Orientation);
			this._typeTable[20] = typeof(global::C1.Xaml.C1ListViewer);
			this._typeTable[21] = typeof(global::C1.Xaml.C1ItemsControl);
			this._typeTable[22] = typeof(global::C1.Xaml.C1ItemCollection);
			this._typeTable[23] = typeof(global::Windows.UI.Xaml.Style);
			this._typeTable[24] = typeof(global::C1.Xaml.C1ZoomUnit);
			this._typeTable[25] = typeof(global::Windows.UI.Xaml.Controls.ZoomMode);
			this._typeTable[26] = typeof(global::C1.Xaml.C1ItemContainerGenerator);
			this._typeTable[27] = typeof(global::C1.Xaml.C1DataTemplateSelector);
			this._typeTable[28] = typeof(global::Windows.UI.Xaml.Controls.DataTemplateSelector);
			this._typeTable[29] = typeof(global::System.Collections.IEnumerable);
			this._typeTable[30] = typeof(global::Windows.UI.Xaml.Media.Animation.TransitionCollection);
			this._typeTable[31] = typeof(global::System.String);
			this._typeTable[32] = typeof(global::C1.Xaml.C1ListViewerItem);
			this._typeTable[33] = typeof(global::Windows.UI.Xaml.Controls.ContentControl);
			this._typeTable[34] = typeof(global::C1.Xaml.C1ListBoxItemState);
		}
		private int LookupTypeIndexByName(string typeName)
		{
			if( this._typeNameTable == null)
			{
				InitTypeTables();
			}
			for(int i=0; i<this._typeNameTable.Length; i++)
			{
				if(string.CompareOrdinal(this._typeNameTable[i], typeName)==0)
				{
					return i;
				}
			}
			return -1;
		}

		private int LookupTypeIndexByType(Type type)
		{
			if(this._typeTable == null)
			{
				InitTypeTables();
			}
			for(int i=0; i<this._typeTable.Length; i++)
			{
				if(type == this._typeTable[i])
				{
					return i;
				}
			}
			return -1;
		}
		private object Activate_0_VisibilityConverter() { return new global::C1.Xaml.VisibilityConverter(); }
        private object Activate_3_C1BrushBuilder() { return new global::C1.Xaml.C1BrushBuilder(); }
        private object Activate_10_TorveRexViewer() { return new global::C1.Xaml.PdfViewer.TorveRexViewer(); }
        private object Activate_20_C1ListViewer() { return new global::C1.Xaml.C1ListViewer(); }
        private object Activate_22_C1ItemCollection() { return new global::C1.Xaml.C1ItemCollection(); }
        private object Activate_27_C1DataTemplateSelector() { return new global::C1.Xaml.C1DataTemplateSelector(); }
        private object Activate_32_C1ListViewerItem() { return new global::C1.Xaml.C1ListViewerItem(); }
        private void VectorAdd_22_C1ItemCollection(object instance, object item) 
        { 
            global::System.Collections.Generic.ICollection<object> collection = (global::System.Collections.Generic.ICollection<object>) instance; 
            object newItem = (object)item; 
            collection.Add (newItem); 
        }
		private IXamlType CreateXamlType(int typeIndex)
		{
			XamlSystemBaseType xamlType = null;
			string typeName = this._typeNameTable[typeIndex];
			Type type = this._typeTable[typeIndex];

			switch (typeIndex)
			{

			case 0:	// C1.Xaml.VisibilityConverter
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
					userType.Activator = Activate_0_VisibilityConverter;
					userType.AddMemberName("Opposite");
					xamlType = (XamlSystemBaseType) userType;
				}
				break;

			case 1:	// Object
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 2:	// Boolean
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 3:	// C1.Xaml.C1BrushBuilder
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.FrameworkElement"));
					userType.Activator = Activate_3_C1BrushBuilder;
					userType.AddMemberName("DesignBrush");
					userType.AddMemberName("DesignColor");
					userType.AddMemberName("Input");
					userType.AddMemberName("ExtrapolationMethod");
					userType.AddMemberName("Output");
					xamlType = (XamlSystemBaseType)userType;
				}
				break;

			case 4:	// Windows.UI.Xaml.FrameworkElement
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 5:	// Windows.UI.Xaml.Media.Brush
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 6:	// Windows.UI.Color
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
					userType.SetIsReturnTypeStub();
					xamlType = userType;
				}
				break;

			case 7:	// System.ValueType
				xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
				break;

			case 8:	// C1.Xaml.BrushBuilderExtrapolationMethod
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
					userType.AddEnumValue("Absolute", global::C1.Xaml.BrushBuilderExtrapolationMethod.Absolute);
					xamlType = userType;
				}
				break;

			case 9:	// System.Enum
				xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
				break;

			case 10:	// C1.Xaml.PdfViewer.TorveRexViewer
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
					userType.Activator = Activate_10_TorveRexViewer;
					userType.AddMemberName("ViewportGap");
					userType.AddMemberName("PageTemplate");
					userType.AddMemberName("PageCount");
					userType.AddMemberName("PageNumber");
					userType.AddMemberName("Source");
					userType.AddMemberName("Zoom");
					userType.AddMemberName("ViewMode");
					userType.AddMemberName("FirstPageCommand");
					userType.AddMemberName("PreviousPageCommand");
					userType.AddMemberName("NextPageCommand");
					userType.AddMemberName("LastPageCommand");
					userType.AddMemberName("DecreaseZoomCommand");
					userType.AddMemberName("IncreaseZoomCommand");
					userType.AddMemberName("SaveCommand");
					userType.AddMemberName("HorizontalScrollBarVisibility");
					userType.AddMemberName("VerticalScrollBarVisibility");
					userType.AddMemberName("HorizontalOffset");
					userType.AddMemberName("VerticalOffset");
					userType.AddMemberName("Orientation");
					userType.AddMemberName("MaxZoom");
					userType.AddMemberName("MinZoom");
					userType.SetIsLocalType();
					xamlType = (XamlSystemBaseType)userType;
				}
				break;

			case 11:	// Windows.UI.Xaml.Controls.Control
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 12:	// Double
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 13:	// Windows.UI.Xaml.DataTemplate
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 14:	// Int32
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 15:	// System.Uri
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
					userType.SetIsReturnTypeStub();
					xamlType = userType;
				}
				break;

			case 16:	// C1.Xaml.PdfViewer.ViewMode
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
					userType.AddEnumValue("Normal", global::C1.Xaml.PdfViewer.ViewMode.Normal);
					userType.AddEnumValue("OnePage", global::C1.Xaml.PdfViewer.ViewMode.OnePage);
					userType.AddEnumValue("FitWidth", global::C1.Xaml.PdfViewer.ViewMode.FitWidth);
					userType.AddEnumValue("Fitted", global::C1.Xaml.PdfViewer.ViewMode.Fitted);
					userType.SetIsLocalType();
					xamlType = userType;
				}
				break;

			case 17:	// System.Windows.Input.ICommand
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, null);
					userType.SetIsReturnTypeStub();
					xamlType = userType;
				}
				break;

			case 18:	// Windows.UI.Xaml.Controls.ScrollBarVisibility
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 19:	// Windows.UI.Xaml.Controls.Orientation
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 20:	// C1.Xaml.C1ListViewer
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.C1ItemsControl"));
					userType.Activator = Activate_20_C1ListViewer;
					userType.SetContentPropertyName("C1.Xaml.C1ItemsControl.Items");
					userType.AddMemberName("Orientation");
					userType.AddMemberName("ViewportGap");
					userType.AddMemberName("HorizontalScrollBarVisibility");
					userType.AddMemberName("VerticalScrollBarVisibility");
					userType.AddMemberName("RefreshWhileScrolling");
					userType.AddMemberName("PreviewItemTemplate");
					userType.AddMemberName("IsScrolling");
					userType.AddMemberName("ActualZoom");
					userType.AddMemberName("ActualMinZoom");
					userType.AddMemberName("ActualMaxZoom");
					userType.AddMemberName("IsZooming");
					userType.AddMemberName("ItemWidth");
					userType.AddMemberName("ItemHeight");
					userType.AddMemberName("ViewportPreviewGap");
					userType.AddMemberName("Zoom");
					userType.AddMemberName("MinZoom");
					userType.AddMemberName("MaxZoom");
					userType.AddMemberName("ZoomMode");
					userType.AddMemberName("IsSwipeEnabled");
					xamlType = (XamlSystemBaseType)userType;
				}
				break;

			case 21:	// C1.Xaml.C1ItemsControl
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
					userType.SetContentPropertyName("C1.Xaml.C1ItemsControl.Items");
					userType.AddMemberName("Items");
					userType.AddMemberName("ItemTemplate");
					userType.AddMemberName("ItemStyle");
					userType.AddMemberName("ItemContainerGenerator");
					userType.AddMemberName("ItemTemplateSelector");
					userType.AddMemberName("ItemsPanel");
					userType.AddMemberName("ItemsSource");
					userType.AddMemberName("ItemContainerTransitions");
					userType.AddMemberName("DisplayMemberPath");
					xamlType = userType;
				}
				break;

			case 22:	// C1.Xaml.C1ItemCollection
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
					userType.CollectionAdd = VectorAdd_22_C1ItemCollection;
					userType.SetIsReturnTypeStub();
					xamlType = userType;
				}
				break;

			case 23:	// Windows.UI.Xaml.Style
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 24:	// C1.Xaml.C1ZoomUnit
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
					userType.SetIsReturnTypeStub();
					xamlType = userType;
				}
				break;

			case 25:	// Windows.UI.Xaml.Controls.ZoomMode
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 26:	// C1.Xaml.C1ItemContainerGenerator
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
					userType.SetIsReturnTypeStub();
					xamlType = userType;
				}
				break;

			case 27:	// C1.Xaml.C1DataTemplateSelector
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.DataTemplateSelector"));
					userType.SetIsReturnTypeStub();
					xamlType = userType;
				}
				break;

			case 28:	// Windows.UI.Xaml.Controls.DataTemplateSelector
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 29:	// System.Collections.IEnumerable
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, null);
					userType.SetIsReturnTypeStub();
					xamlType = userType;
				}
				break;

			case 30:	// Windows.UI.Xaml.Media.Animation.TransitionCollection
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 31:	// String
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 32:	// C1.Xaml.C1ListViewerItem
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.ContentControl"));
					userType.Activator = Activate_32_C1ListViewerItem;
					userType.AddMemberName("State");
					userType.AddMemberName("PreviewContent");
					userType.AddMemberName("PreviewContentTemplate");
					xamlType = userType;
				}
				break;

			case 33:	// Windows.UI.Xaml.Controls.ContentControl
				xamlType = new XamlSystemBaseType( typeName, type);
				break;

			case 34:	// C1.Xaml.C1ListBoxItemState
				{
					XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
					userType.AddEnumValue("Preview", global::C1.Xaml.C1ListBoxItemState.Preview);
					userType.AddEnumValue("Full", global::C1.Xaml.C1ListBoxItemState.Full);
					xamlType = userType;
				}
				break;
			}
			return xamlType;
		}

		private System.Collections.Generic.List<Windows.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
		{
			get
			{
				if (this._otherProviders == null)
				{
					System.Collections.Generic.List<Windows.UI.Xaml.Markup.IXamlMetadataProvider> otherProviders = new System.Collections.Generic.List<Windows.UI.Xaml.Markup.IXamlMetadataProvider>();
					Windows.UI.Xaml.Markup.IXamlMetadataProvider foundProvider = new global::C1.Xaml.C1_UWP_XamlTypeInfo.XamlMetaDataProvider();
					otherProviders.Add(foundProvider);this._otherProviders = otherProviders;
				}
				return this._otherProviders;
			}
		}

		private Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
		{
			Windows.UI.Xaml.Markup.IXamlType xamlType = null;
			Windows.UI.Xaml.Markup.IXamlType returnValue = null;
			foreach (Windows.UI.Xaml.Markup.IXamlMetadataProvider xmp in OtherProviders)
			{
				xamlType = xmp.GetXamlType(typeName);
				if (xamlType != null)
				{
					if (xamlType.IsConstructible)
					{
						return xamlType;
					}
					returnValue = xamlType;
				}
			}
			return returnValue;
		}

		private Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(System.Type type)
		{
			Windows.UI.Xaml.Markup.IXamlType xamlType = null;
			Windows.UI.Xaml.Markup.IXamlType returnValue = null;
			foreach (Windows.UI.Xaml.Markup.IXamlMetadataProvider xmp in OtherProviders)
			{
				xamlType = xmp.GetXamlType(type);
				if (xamlType != null)
				{
					if (xamlType.IsConstructible)
					{
						return xamlType;
					}
					returnValue = xamlType;
				}
			}
			return returnValue;
		}

		private object get_0_VisibilityConverter_Opposite(object instance)
		{
			global::C1.Xaml.VisibilityConverter that = ((global::C1.Xaml.VisibilityConverter)instance);
			return (global::System.Boolean) that.Opposite;
		}
		private void set_0_VisibilityConverter_Opposite(object instance, object Value)
		{
			global::C1.Xaml.VisibilityConverter that = ((global::C1.Xaml.VisibilityConverter)instance);
			that.Opposite = (global::System.Boolean) Value;
		}
		private object get_1_C1BrushBuilder_DesignBrush(object instance)
		{
			global::C1.Xaml.C1BrushBuilder that = ((global::C1.Xaml.C1BrushBuilder)instance);
			return (global::Windows.UI.Xaml.Media.Brush) that.DesignBrush;
		}
		private void set_1_C1BrushBuilder_DesignBrush(object instance, object Value)
		{
			global::C1.Xaml.C1BrushBuilder that = ((global::C1.Xaml.C1BrushBuilder)instance);
			that.DesignBrush = (global::Windows.UI.Xaml.Media.Brush) Value;
		}
		private object get_2_C1BrushBuilder_DesignColor(object instance)
		{
			global::C1.Xaml.C1BrushBuilder that = ((global::C1.Xaml.C1BrushBuilder)instance);
			return (global::Windows.UI.Color) that.DesignColor;
		}
		private void set_2_C1BrushBuilder_DesignColor(object instance, object Value)
		{
			global::C1.Xaml.C1BrushBuilder that = ((global::C1.Xaml.C1BrushBuilder)instance);
			that.DesignColor = (global::Windows.UI.Color) Value;
		}
		private object get_3_C1BrushBuilder_Input(object instance)
		{
			global::C1.Xaml.C1BrushBuilder that = ((global::C1.Xaml.C1BrushBuilder)instance);
			return (global::Windows.UI.Xaml.Media.Brush) that.Input;
		}
		private void set_3_C1BrushBuilder_Input(object instance, object Value)
		{
			global::C1.Xaml.C1BrushBuilder that = ((global::C1.Xaml.C1BrushBuilder)instance);
			that.Input = (global::Windows.UI.Xaml.Media.Brush) Value;
		}
		private object get_4_C1BrushBuilder_ExtrapolationMethod(object instance)
		{
			global::C1.Xaml.C1BrushBuilder that = ((global::C1.Xaml.C1BrushBuilder)instance);
			return (global::C1.Xaml.BrushBuilderExtrapolationMethod) that.ExtrapolationMethod;
		}
		private void set_4_C1BrushBuilder_ExtrapolationMethod(object instance, object Value)
		{
			global::C1.Xaml.C1BrushBuilder that = ((global::C1.Xaml.C1BrushBuilder)instance);
			that.ExtrapolationMethod = (global::C1.Xaml.BrushBuilderExtrapolationMethod) Value;
		}
		private object get_5_C1BrushBuilder_Output(object instance)
		{
			global::C1.Xaml.C1BrushBuilder that = ((global::C1.Xaml.C1BrushBuilder)instance);
			return (global::Windows.UI.Xaml.Media.Brush) that.Output;
		}
		private object get_6_TorveRexViewer_ViewportGap(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Double) that.ViewportGap;
		}
		private void set_6_TorveRexViewer_ViewportGap(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.ViewportGap = (global::System.Double) Value;
		}
		private object get_7_TorveRexViewer_PageTemplate(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::Windows.UI.Xaml.DataTemplate) that.PageTemplate;
		}
		private void set_7_TorveRexViewer_PageTemplate(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.PageTemplate = (global::Windows.UI.Xaml.DataTemplate) Value;
		}
		private object get_8_TorveRexViewer_PageCount(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Int32) that.PageCount;
		}
		private object get_9_TorveRexViewer_PageNumber(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Int32) that.PageNumber;
		}
		private object get_10_TorveRexViewer_Source(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Uri) that.Source;
		}
		private void set_10_TorveRexViewer_Source(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.Source = (global::System.Uri) Value;
		}
		private object get_11_TorveRexViewer_Zoom(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Double) that.Zoom;
		}
		private void set_11_TorveRexViewer_Zoom(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.Zoom = (global::System.Double) Value;
		}
		private object get_12_TorveRexViewer_ViewMode(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::C1.Xaml.PdfViewer.ViewMode) that.ViewMode;
		}
		private void set_12_TorveRexViewer_ViewMode(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.ViewMode = (global::C1.Xaml.PdfViewer.ViewMode) Value;
		}
		private object get_13_TorveRexViewer_FirstPageCommand(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Windows.Input.ICommand) that.FirstPageCommand;
		}
		private void set_13_TorveRexViewer_FirstPageCommand(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.FirstPageCommand = (global::System.Windows.Input.ICommand) Value;
		}
		private object get_14_TorveRexViewer_PreviousPageCommand(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Windows.Input.ICommand) that.PreviousPageCommand;
		}
		private void set_14_TorveRexViewer_PreviousPageCommand(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.PreviousPageCommand = (global::System.Windows.Input.ICommand) Value;
		}
		private object get_15_TorveRexViewer_NextPageCommand(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Windows.Input.ICommand) that.NextPageCommand;
		}
		private void set_15_TorveRexViewer_NextPageCommand(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.NextPageCommand = (global::System.Windows.Input.ICommand) Value;
		}
		private object get_16_TorveRexViewer_LastPageCommand(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Windows.Input.ICommand) that.LastPageCommand;
		}
		private void set_16_TorveRexViewer_LastPageCommand(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.LastPageCommand = (global::System.Windows.Input.ICommand) Value;
		}
		private object get_17_TorveRexViewer_DecreaseZoomCommand(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Windows.Input.ICommand) that.DecreaseZoomCommand;
		}
		private void set_17_TorveRexViewer_DecreaseZoomCommand(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.DecreaseZoomCommand = (global::System.Windows.Input.ICommand) Value;
		}
		private object get_18_TorveRexViewer_IncreaseZoomCommand(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Windows.Input.ICommand) that.IncreaseZoomCommand;
		}
		private void set_18_TorveRexViewer_IncreaseZoomCommand(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.IncreaseZoomCommand = (global::System.Windows.Input.ICommand) Value;
		}
		private object get_19_TorveRexViewer_SaveCommand(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Windows.Input.ICommand) that.SaveCommand;
		}
		private void set_19_TorveRexViewer_SaveCommand(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.SaveCommand = (global::System.Windows.Input.ICommand) Value;
		}
		private object get_20_TorveRexViewer_HorizontalScrollBarVisibility(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::Windows.UI.Xaml.Controls.ScrollBarVisibility) that.HorizontalScrollBarVisibility;
		}
		private void set_20_TorveRexViewer_HorizontalScrollBarVisibility(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.HorizontalScrollBarVisibility = (global::Windows.UI.Xaml.Controls.ScrollBarVisibility) Value;
		}
		private object get_21_TorveRexViewer_VerticalScrollBarVisibility(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::Windows.UI.Xaml.Controls.ScrollBarVisibility) that.VerticalScrollBarVisibility;
		}
		private void set_21_TorveRexViewer_VerticalScrollBarVisibility(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.VerticalScrollBarVisibility = (global::Windows.UI.Xaml.Controls.ScrollBarVisibility) Value;
		}
		private object get_22_TorveRexViewer_HorizontalOffset(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Double) that.HorizontalOffset;
		}
		private void set_22_TorveRexViewer_HorizontalOffset(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.HorizontalOffset = (global::System.Double) Value;
		}
		private object get_23_TorveRexViewer_VerticalOffset(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Double) that.VerticalOffset;
		}
		private void set_23_TorveRexViewer_VerticalOffset(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.VerticalOffset = (global::System.Double) Value;
		}
		private object get_24_TorveRexViewer_Orientation(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::Windows.UI.Xaml.Controls.Orientation) that.Orientation;
		}
		private void set_24_TorveRexViewer_Orientation(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.Orientation = (global::Windows.UI.Xaml.Controls.Orientation) Value;
		}
		private object get_25_TorveRexViewer_MaxZoom(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Double) that.MaxZoom;
		}
		private void set_25_TorveRexViewer_MaxZoom(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.MaxZoom = (global::System.Double) Value;
		}
		private object get_26_TorveRexViewer_MinZoom(object instance)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			return (global::System.Double) that.MinZoom;
		}
		private void set_26_TorveRexViewer_MinZoom(object instance, object Value)
		{
			global::C1.Xaml.PdfViewer.TorveRexViewer that = ((global::C1.Xaml.PdfViewer.TorveRexViewer)instance);
			that.MinZoom = (global::System.Double) Value;
		}
		private object get_27_C1ItemsControl_Items(object instance)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			return (global::C1.Xaml.C1ItemCollection) that.Items;
		}
		private object get_28_C1ListViewer_Orientation(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::Windows.UI.Xaml.Controls.Orientation) that.Orientation;
		}
		private void set_28_C1ListViewer_Orientation(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.Orientation = (global::Windows.UI.Xaml.Controls.Orientation) Value;
		}
		private object get_29_C1ListViewer_ViewportGap(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Double) that.ViewportGap;
		}
		private void set_29_C1ListViewer_ViewportGap(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.ViewportGap = (global::System.Double) Value;
		}
		private object get_30_C1ListViewer_HorizontalScrollBarVisibility(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::Windows.UI.Xaml.Controls.ScrollBarVisibility) that.HorizontalScrollBarVisibility;
		}
		private void set_30_C1ListViewer_HorizontalScrollBarVisibility(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.HorizontalScrollBarVisibility = (global::Windows.UI.Xaml.Controls.ScrollBarVisibility) Value;
		}
		private object get_31_C1ListViewer_VerticalScrollBarVisibility(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::Windows.UI.Xaml.Controls.ScrollBarVisibility) that.VerticalScrollBarVisibility;
		}
		private void set_31_C1ListViewer_VerticalScrollBarVisibility(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.VerticalScrollBarVisibility = (global::Windows.UI.Xaml.Controls.ScrollBarVisibility) Value;
		}
		private object get_32_C1ListViewer_RefreshWhileScrolling(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Boolean) that.RefreshWhileScrolling;
		}
		private void set_32_C1ListViewer_RefreshWhileScrolling(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.RefreshWhileScrolling = (global::System.Boolean) Value;
		}
		private object get_33_C1ItemsControl_ItemTemplate(object instance)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			return (global::Windows.UI.Xaml.DataTemplate) that.ItemTemplate;
		}
		private void set_33_C1ItemsControl_ItemTemplate(object instance, object Value)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			that.ItemTemplate = (global::Windows.UI.Xaml.DataTemplate) Value;
		}
		private object get_34_C1ItemsControl_ItemStyle(object instance)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			return (global::Windows.UI.Xaml.Style) that.ItemStyle;
		}
		private void set_34_C1ItemsControl_ItemStyle(object instance, object Value)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			that.ItemStyle = (global::Windows.UI.Xaml.Style) Value;
		}
		private object get_35_C1ListViewer_PreviewItemTemplate(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::Windows.UI.Xaml.DataTemplate) that.PreviewItemTemplate;
		}
		private void set_35_C1ListViewer_PreviewItemTemplate(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.PreviewItemTemplate = (global::Windows.UI.Xaml.DataTemplate) Value;
		}
		private object get_36_C1ListViewer_IsScrolling(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Boolean) that.IsScrolling;
		}
		private object get_37_C1ListViewer_ActualZoom(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Double) that.ActualZoom;
		}
		private object get_38_C1ListViewer_ActualMinZoom(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Double) that.ActualMinZoom;
		}
		private object get_39_C1ListViewer_ActualMaxZoom(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Double) that.ActualMaxZoom;
		}
		private object get_40_C1ListViewer_IsZooming(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Boolean) that.IsZooming;
		}
		private object get_41_C1ListViewer_ItemWidth(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Double) that.ItemWidth;
		}
		private void set_41_C1ListViewer_ItemWidth(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.ItemWidth = (global::System.Double) Value;
		}
		private object get_42_C1ListViewer_ItemHeight(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Double) that.ItemHeight;
		}
		private void set_42_C1ListViewer_ItemHeight(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.ItemHeight = (global::System.Double) Value;
		}
		private object get_43_C1ListViewer_ViewportPreviewGap(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Double) that.ViewportPreviewGap;
		}
		private void set_43_C1ListViewer_ViewportPreviewGap(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.ViewportPreviewGap = (global::System.Double) Value;
		}
		private object get_44_C1ListViewer_Zoom(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::C1.Xaml.C1ZoomUnit) that.Zoom;
		}
		private void set_44_C1ListViewer_Zoom(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.Zoom = (global::C1.Xaml.C1ZoomUnit) Value;
		}
		private object get_45_C1ListViewer_MinZoom(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Double) that.MinZoom;
		}
		private void set_45_C1ListViewer_MinZoom(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.MinZoom = (global::System.Double) Value;
		}
		private object get_46_C1ListViewer_MaxZoom(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Double) that.MaxZoom;
		}
		private void set_46_C1ListViewer_MaxZoom(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.MaxZoom = (global::System.Double) Value;
		}
		private object get_47_C1ListViewer_ZoomMode(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::Windows.UI.Xaml.Controls.ZoomMode) that.ZoomMode;
		}
		private void set_47_C1ListViewer_ZoomMode(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.ZoomMode = (global::Windows.UI.Xaml.Controls.ZoomMode) Value;
		}
		private object get_48_C1ListViewer_IsSwipeEnabled(object instance)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			return (global::System.Boolean) that.IsSwipeEnabled;
		}
		private void set_48_C1ListViewer_IsSwipeEnabled(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewer that = ((global::C1.Xaml.C1ListViewer)instance);
			that.IsSwipeEnabled = (global::System.Boolean) Value;
		}
		private object get_49_C1ItemsControl_ItemContainerGenerator(object instance)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			return (global::C1.Xaml.C1ItemContainerGenerator) that.ItemContainerGenerator;
		}
		private object get_50_C1ItemsControl_ItemTemplateSelector(object instance)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			return (global::C1.Xaml.C1DataTemplateSelector) that.ItemTemplateSelector;
		}
		private void set_50_C1ItemsControl_ItemTemplateSelector(object instance, object Value)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			that.ItemTemplateSelector = (global::C1.Xaml.C1DataTemplateSelector) Value;
		}
		private object get_51_C1ItemsControl_ItemsPanel(object instance)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			return (global::Windows.UI.Xaml.DataTemplate) that.ItemsPanel;
		}
		private void set_51_C1ItemsControl_ItemsPanel(object instance, object Value)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			that.ItemsPanel = (global::Windows.UI.Xaml.DataTemplate) Value;
		}
		private object get_52_C1ItemsControl_ItemsSource(object instance)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			return (global::System.Collections.IEnumerable) that.ItemsSource;
		}
		private void set_52_C1ItemsControl_ItemsSource(object instance, object Value)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			that.ItemsSource = (global::System.Collections.IEnumerable) Value;
		}
		private object get_53_C1ItemsControl_ItemContainerTransitions(object instance)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			return (global::Windows.UI.Xaml.Media.Animation.TransitionCollection) that.ItemContainerTransitions;
		}
		private void set_53_C1ItemsControl_ItemContainerTransitions(object instance, object Value)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			that.ItemContainerTransitions = (global::Windows.UI.Xaml.Media.Animation.TransitionCollection) Value;
		}
		private object get_54_C1ItemsControl_DisplayMemberPath(object instance)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			return (global::System.String) that.DisplayMemberPath;
		}
		private void set_54_C1ItemsControl_DisplayMemberPath(object instance, object Value)
		{
			global::C1.Xaml.C1ItemsControl that = ((global::C1.Xaml.C1ItemsControl)instance);
			that.DisplayMemberPath = (global::System.String) Value;
		}
		private object get_55_C1ListViewerItem_State(object instance)
		{
			global::C1.Xaml.C1ListViewerItem that = ((global::C1.Xaml.C1ListViewerItem)instance);
			return (global::C1.Xaml.C1ListBoxItemState) that.State;
		}
		private void set_55_C1ListViewerItem_State(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewerItem that = ((global::C1.Xaml.C1ListViewerItem)instance);
			that.State = (global::C1.Xaml.C1ListBoxItemState) Value;
		}
		private object get_56_C1ListViewerItem_PreviewContent(object instance)
		{
			global::C1.Xaml.C1ListViewerItem that = ((global::C1.Xaml.C1ListViewerItem)instance);
			return (global::System.Object) that.PreviewContent;
		}
		private void set_56_C1ListViewerItem_PreviewContent(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewerItem that = ((global::C1.Xaml.C1ListViewerItem)instance);
			that.PreviewContent = (global::System.Object) Value;
		}
		private object get_57_C1ListViewerItem_PreviewContentTemplate(object instance)
		{
			global::C1.Xaml.C1ListViewerItem that = ((global::C1.Xaml.C1ListViewerItem)instance);
			return (global::Windows.UI.Xaml.DataTemplate) that.PreviewContentTemplate;
		}
		private void set_57_C1ListViewerItem_PreviewContentTemplate(object instance, object Value)
		{
			global::C1.Xaml.C1ListViewerItem that = ((global::C1.Xaml.C1ListViewerItem)instance);
			that.PreviewContentTemplate = (global::Windows.UI.Xaml.DataTemplate) Value;
		}

		private Windows.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
		{
			XamlMember xamlMember = null;
			switch (longMemberName)
			{

			case "C1.Xaml.VisibilityConverter.Opposite":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.VisibilityConverter");
					xamlMember = new XamlMember(this, "Opposite",  "Boolean");
					xamlMember.Getter = get_0_VisibilityConverter_Opposite;
					xamlMember.Setter = set_0_VisibilityConverter_Opposite;
				}
				break;

			case "C1.Xaml.C1BrushBuilder.DesignBrush":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1BrushBuilder");
					xamlMember = new XamlMember(this, "DesignBrush",  "Windows.UI.Xaml.Media.Brush");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_1_C1BrushBuilder_DesignBrush;
					xamlMember.Setter = set_1_C1BrushBuilder_DesignBrush;
				}
				break;

			case "C1.Xaml.C1BrushBuilder.DesignColor":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1BrushBuilder");
					xamlMember = new XamlMember(this, "DesignColor",  "Windows.UI.Color");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_2_C1BrushBuilder_DesignColor;
					xamlMember.Setter = set_2_C1BrushBuilder_DesignColor;
				}
				break;

			case "C1.Xaml.C1BrushBuilder.Input":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1BrushBuilder");
					xamlMember = new XamlMember(this, "Input",  "Windows.UI.Xaml.Media.Brush");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_3_C1BrushBuilder_Input;
					xamlMember.Setter = set_3_C1BrushBuilder_Input;
				}
				break;

			case "C1.Xaml.C1BrushBuilder.ExtrapolationMethod":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1BrushBuilder");
					xamlMember = new XamlMember(this, "ExtrapolationMethod",  "C1.Xaml.BrushBuilderExtrapolationMethod");
					xamlMember.Getter = get_4_C1BrushBuilder_ExtrapolationMethod;
					xamlMember.Setter = set_4_C1BrushBuilder_ExtrapolationMethod;
				}
				break;

			case "C1.Xaml.C1BrushBuilder.Output":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1BrushBuilder");
					xamlMember = new XamlMember(this, "Output",  "Windows.UI.Xaml.Media.Brush");
					xamlMember.Getter = get_5_C1BrushBuilder_Output;
					xamlMember.SetIsReadOnly();
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.ViewportGap":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "ViewportGap",  "Double");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_6_TorveRexViewer_ViewportGap;
					xamlMember.Setter = set_6_TorveRexViewer_ViewportGap;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.PageTemplate":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "PageTemplate",  "Windows.UI.Xaml.DataTemplate");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_7_TorveRexViewer_PageTemplate;
					xamlMember.Setter = set_7_TorveRexViewer_PageTemplate;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.PageCount":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "PageCount",  "Int32");
					xamlMember.Getter = get_8_TorveRexViewer_PageCount;
					xamlMember.SetIsReadOnly();
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.PageNumber":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "PageNumber",  "Int32");
					xamlMember.Getter = get_9_TorveRexViewer_PageNumber;
					xamlMember.SetIsReadOnly();
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.Source":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "Source",  "System.Uri");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_10_TorveRexViewer_Source;
					xamlMember.Setter = set_10_TorveRexViewer_Source;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.Zoom":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "Zoom",  "Double");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_11_TorveRexViewer_Zoom;
					xamlMember.Setter = set_11_TorveRexViewer_Zoom;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.ViewMode":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "ViewMode",  "C1.Xaml.PdfViewer.ViewMode");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_12_TorveRexViewer_ViewMode;
					xamlMember.Setter = set_12_TorveRexViewer_ViewMode;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.FirstPageCommand":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "FirstPageCommand",  "System.Windows.Input.ICommand");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_13_TorveRexViewer_FirstPageCommand;
					xamlMember.Setter = set_13_TorveRexViewer_FirstPageCommand;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.PreviousPageCommand":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "PreviousPageCommand",  "System.Windows.Input.ICommand");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_14_TorveRexViewer_PreviousPageCommand;
					xamlMember.Setter = set_14_TorveRexViewer_PreviousPageCommand;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.NextPageCommand":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "NextPageCommand",  "System.Windows.Input.ICommand");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_15_TorveRexViewer_NextPageCommand;
					xamlMember.Setter = set_15_TorveRexViewer_NextPageCommand;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.LastPageCommand":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "LastPageCommand",  "System.Windows.Input.ICommand");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_16_TorveRexViewer_LastPageCommand;
					xamlMember.Setter = set_16_TorveRexViewer_LastPageCommand;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.DecreaseZoomCommand":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "DecreaseZoomCommand",  "System.Windows.Input.ICommand");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_17_TorveRexViewer_DecreaseZoomCommand;
					xamlMember.Setter = set_17_TorveRexViewer_DecreaseZoomCommand;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.IncreaseZoomCommand":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "IncreaseZoomCommand",  "System.Windows.Input.ICommand");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_18_TorveRexViewer_IncreaseZoomCommand;
					xamlMember.Setter = set_18_TorveRexViewer_IncreaseZoomCommand;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.SaveCommand":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "SaveCommand",  "System.Windows.Input.ICommand");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_19_TorveRexViewer_SaveCommand;
					xamlMember.Setter = set_19_TorveRexViewer_SaveCommand;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.HorizontalScrollBarVisibility":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "HorizontalScrollBarVisibility",  "Windows.UI.Xaml.Controls.ScrollBarVisibility");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_20_TorveRexViewer_HorizontalScrollBarVisibility;
					xamlMember.Setter = set_20_TorveRexViewer_HorizontalScrollBarVisibility;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.VerticalScrollBarVisibility":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "VerticalScrollBarVisibility",  "Windows.UI.Xaml.Controls.ScrollBarVisibility");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_21_TorveRexViewer_VerticalScrollBarVisibility;
					xamlMember.Setter = set_21_TorveRexViewer_VerticalScrollBarVisibility;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.HorizontalOffset":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "HorizontalOffset",  "Double");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_22_TorveRexViewer_HorizontalOffset;
					xamlMember.Setter = set_22_TorveRexViewer_HorizontalOffset;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.VerticalOffset":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "VerticalOffset",  "Double");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_23_TorveRexViewer_VerticalOffset;
					xamlMember.Setter = set_23_TorveRexViewer_VerticalOffset;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.Orientation":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "Orientation",  "Windows.UI.Xaml.Controls.Orientation");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_24_TorveRexViewer_Orientation;
					xamlMember.Setter = set_24_TorveRexViewer_Orientation;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.MaxZoom":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "MaxZoom",  "Double");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_25_TorveRexViewer_MaxZoom;
					xamlMember.Setter = set_25_TorveRexViewer_MaxZoom;
				}
				break;

			case "C1.Xaml.PdfViewer.TorveRexViewer.MinZoom":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.PdfViewer.TorveRexViewer");
					xamlMember = new XamlMember(this, "MinZoom",  "Double");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_26_TorveRexViewer_MinZoom;
					xamlMember.Setter = set_26_TorveRexViewer_MinZoom;
				}
				break;

			case "C1.Xaml.C1ItemsControl.Items":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ItemsControl");
					xamlMember = new XamlMember(this, "Items",  "C1.Xaml.C1ItemCollection");
					xamlMember.Getter = get_27_C1ItemsControl_Items;
					xamlMember.SetIsReadOnly();
				}
				break;

			case "C1.Xaml.C1ListViewer.Orientation":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "Orientation",  "Windows.UI.Xaml.Controls.Orientation");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_28_C1ListViewer_Orientation;
					xamlMember.Setter = set_28_C1ListViewer_Orientation;
				}
				break;

			case "C1.Xaml.C1ListViewer.ViewportGap":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "ViewportGap",  "Double");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_29_C1ListViewer_ViewportGap;
					xamlMember.Setter = set_29_C1ListViewer_ViewportGap;
				}
				break;

			case "C1.Xaml.C1ListViewer.HorizontalScrollBarVisibility":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "HorizontalScrollBarVisibility",  "Windows.UI.Xaml.Controls.ScrollBarVisibility");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_30_C1ListViewer_HorizontalScrollBarVisibility;
					xamlMember.Setter = set_30_C1ListViewer_HorizontalScrollBarVisibility;
				}
				break;

			case "C1.Xaml.C1ListViewer.VerticalScrollBarVisibility":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "VerticalScrollBarVisibility",  "Windows.UI.Xaml.Controls.ScrollBarVisibility");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_31_C1ListViewer_VerticalScrollBarVisibility;
					xamlMember.Setter = set_31_C1ListViewer_VerticalScrollBarVisibility;
				}
				break;

			case "C1.Xaml.C1ListViewer.RefreshWhileScrolling":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "RefreshWhileScrolling",  "Boolean");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_32_C1ListViewer_RefreshWhileScrolling;
					xamlMember.Setter = set_32_C1ListViewer_RefreshWhileScrolling;
				}
				break;

			case "C1.Xaml.C1ItemsControl.ItemTemplate":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ItemsControl");
					xamlMember = new XamlMember(this, "ItemTemplate",  "Windows.UI.Xaml.DataTemplate");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_33_C1ItemsControl_ItemTemplate;
					xamlMember.Setter = set_33_C1ItemsControl_ItemTemplate;
				}
				break;

			case "C1.Xaml.C1ItemsControl.ItemStyle":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ItemsControl");
					xamlMember = new XamlMember(this, "ItemStyle",  "Windows.UI.Xaml.Style");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_34_C1ItemsControl_ItemStyle;
					xamlMember.Setter = set_34_C1ItemsControl_ItemStyle;
				}
				break;

			case "C1.Xaml.C1ListViewer.PreviewItemTemplate":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "PreviewItemTemplate",  "Windows.UI.Xaml.DataTemplate");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_35_C1ListViewer_PreviewItemTemplate;
					xamlMember.Setter = set_35_C1ListViewer_PreviewItemTemplate;
				}
				break;

			case "C1.Xaml.C1ListViewer.IsScrolling":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "IsScrolling",  "Boolean");
					xamlMember.Getter = get_36_C1ListViewer_IsScrolling;
					xamlMember.SetIsReadOnly();
				}
				break;

			case "C1.Xaml.C1ListViewer.ActualZoom":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "ActualZoom",  "Double");
					xamlMember.Getter = get_37_C1ListViewer_ActualZoom;
					xamlMember.SetIsReadOnly();
				}
				break;

			case "C1.Xaml.C1ListViewer.ActualMinZoom":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "ActualMinZoom",  "Double");
					xamlMember.Getter = get_38_C1ListViewer_ActualMinZoom;
					xamlMember.SetIsReadOnly();
				}
				break;

			case "C1.Xaml.C1ListViewer.ActualMaxZoom":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "ActualMaxZoom",  "Double");
					xamlMember.Getter = get_39_C1ListViewer_ActualMaxZoom;
					xamlMember.SetIsReadOnly();
				}
				break;

			case "C1.Xaml.C1ListViewer.IsZooming":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "IsZooming",  "Boolean");
					xamlMember.Getter = get_40_C1ListViewer_IsZooming;
					xamlMember.SetIsReadOnly();
				}
				break;

			case "C1.Xaml.C1ListViewer.ItemWidth":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "ItemWidth",  "Double");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_41_C1ListViewer_ItemWidth;
					xamlMember.Setter = set_41_C1ListViewer_ItemWidth;
				}
				break;

			case "C1.Xaml.C1ListViewer.ItemHeight":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "ItemHeight",  "Double");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_42_C1ListViewer_ItemHeight;
					xamlMember.Setter = set_42_C1ListViewer_ItemHeight;
				}
				break;

			case "C1.Xaml.C1ListViewer.ViewportPreviewGap":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "ViewportPreviewGap",  "Double");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_43_C1ListViewer_ViewportPreviewGap;
					xamlMember.Setter = set_43_C1ListViewer_ViewportPreviewGap;
				}
				break;

			case "C1.Xaml.C1ListViewer.Zoom":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "Zoom",  "C1.Xaml.C1ZoomUnit");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_44_C1ListViewer_Zoom;
					xamlMember.Setter = set_44_C1ListViewer_Zoom;
				}
				break;

			case "C1.Xaml.C1ListViewer.MinZoom":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "MinZoom",  "Double");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_45_C1ListViewer_MinZoom;
					xamlMember.Setter = set_45_C1ListViewer_MinZoom;
				}
				break;

			case "C1.Xaml.C1ListViewer.MaxZoom":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "MaxZoom",  "Double");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_46_C1ListViewer_MaxZoom;
					xamlMember.Setter = set_46_C1ListViewer_MaxZoom;
				}
				break;

			case "C1.Xaml.C1ListViewer.ZoomMode":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "ZoomMode",  "Windows.UI.Xaml.Controls.ZoomMode");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_47_C1ListViewer_ZoomMode;
					xamlMember.Setter = set_47_C1ListViewer_ZoomMode;
				}
				break;

			case "C1.Xaml.C1ListViewer.IsSwipeEnabled":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewer");
					xamlMember = new XamlMember(this, "IsSwipeEnabled",  "Boolean");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_48_C1ListViewer_IsSwipeEnabled;
					xamlMember.Setter = set_48_C1ListViewer_IsSwipeEnabled;
				}
				break;

			case "C1.Xaml.C1ItemsControl.ItemContainerGenerator":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ItemsControl");
					xamlMember = new XamlMember(this, "ItemContainerGenerator",  "C1.Xaml.C1ItemContainerGenerator");
					xamlMember.Getter = get_49_C1ItemsControl_ItemContainerGenerator;
					xamlMember.SetIsReadOnly();
				}
				break;

			case "C1.Xaml.C1ItemsControl.ItemTemplateSelector":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ItemsControl");
					xamlMember = new XamlMember(this, "ItemTemplateSelector",  "C1.Xaml.C1DataTemplateSelector");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_50_C1ItemsControl_ItemTemplateSelector;
					xamlMember.Setter = set_50_C1ItemsControl_ItemTemplateSelector;
				}
				break;

			case "C1.Xaml.C1ItemsControl.ItemsPanel":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ItemsControl");
					xamlMember = new XamlMember(this, "ItemsPanel",  "Windows.UI.Xaml.DataTemplate");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_51_C1ItemsControl_ItemsPanel;
					xamlMember.Setter = set_51_C1ItemsControl_ItemsPanel;
				}
				break;

			case "C1.Xaml.C1ItemsControl.ItemsSource":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ItemsControl");
					xamlMember = new XamlMember(this, "ItemsSource",  "System.Collections.IEnumerable");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_52_C1ItemsControl_ItemsSource;
					xamlMember.Setter = set_52_C1ItemsControl_ItemsSource;
				}
				break;

			case "C1.Xaml.C1ItemsControl.ItemContainerTransitions":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ItemsControl");
					xamlMember = new XamlMember(this, "ItemContainerTransitions",  "Windows.UI.Xaml.Media.Animation.TransitionCollection");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_53_C1ItemsControl_ItemContainerTransitions;
					xamlMember.Setter = set_53_C1ItemsControl_ItemContainerTransitions;
				}
				break;

			case "C1.Xaml.C1ItemsControl.DisplayMemberPath":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ItemsControl");
					xamlMember = new XamlMember(this, "DisplayMemberPath",  "String");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_54_C1ItemsControl_DisplayMemberPath;
					xamlMember.Setter = set_54_C1ItemsControl_DisplayMemberPath;
				}
				break;

			case "C1.Xaml.C1ListViewerItem.State":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewerItem");
					xamlMember = new XamlMember(this, "State",  "C1.Xaml.C1ListBoxItemState");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_55_C1ListViewerItem_State;
					xamlMember.Setter = set_55_C1ListViewerItem_State;
				}
				break;

			case "C1.Xaml.C1ListViewerItem.PreviewContent":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewerItem");
					xamlMember = new XamlMember(this, "PreviewContent",  "Object");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_56_C1ListViewerItem_PreviewContent;
					xamlMember.Setter = set_56_C1ListViewerItem_PreviewContent;
				}
				break;

			case "C1.Xaml.C1ListViewerItem.PreviewContentTemplate":
				{
					global::C1.Xaml.PdfViewer.C1_UWP_PdfViewer_XamlTypeInfo.XamlUserType userType = (XamlUserType) GetXamlTypeByName("C1.Xaml.C1ListViewerItem");
					xamlMember = new XamlMember(this, "PreviewContentTemplate",  "Windows.UI.Xaml.DataTemplate");
					xamlMember.SetIsDependencyProperty();
					xamlMember.Getter = get_57_C1ListViewerItem_PreviewContentTemplate;
					xamlMember.Setter = set_57_C1ListViewerItem_PreviewContentTemplate;
				}
				break;
			}
			return xamlMember;
		}

		private global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByName = new global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlType>();
		private global::System.Collections.Generic.Dictionary<global::System.Type, global::Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByType = new global::System.Collections.Generic.Dictionary<global::System.Type, global::Windows.UI.Xaml.Markup.IXamlType>();
		private global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlMember> _xamlMembers = new global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlMember>();
	}
}
