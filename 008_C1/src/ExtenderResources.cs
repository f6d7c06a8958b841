using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), DebuggerNonUserCode]
internal class ExtenderResources
{
	internal ExtenderResources()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		if (object.ReferenceEquals(resourceMan, null))
		{
			ResourceManager manager = new ResourceManager("C1.C1DataExtender.Properties.Resources", typeof(ExtenderResources).Assembly);
			resourceMan = manager;
		}
		return resourceMan;
	}

	internal static CultureInfo GetCulture()
	{
		return resourceCulture;
	}

	internal static void SetCulture(CultureInfo value)
	{
		resourceCulture = value;
	}

	internal static Bitmap AddAllLeftImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("AddAllLeftImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap AddSelectedLeftImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("AddSelectedLeftImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap ColumnStylesTabImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("ColumnStylesTabImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap ConstraintsTabImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("ConstraintsTabImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap DiagramViewImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("DiagramViewImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap InfinityImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("InfinityImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap JoinInnerLookupImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("JoinInnerLookupImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap JoinInnerMainImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("JoinInnerMainImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap JoinOuterLookupImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("JoinOuterLookupImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap JoinOuterMainImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("JoinOuterMainImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap JoinUnknown
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("JoinUnknown", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap KeyImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("KeyImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap MoveDownArrowImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("MoveDownArrowImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap MoveUpArrowImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("MoveUpArrowImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap NavigateRight2
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("navigate_right2", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap PreviewTabImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("PreviewTabImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap PropertiesTabImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("PropertiesTabImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap RelationImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("RelationImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap SaveWithTickImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("SaveWithTickImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap SchemaExtenderImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("SchemaExtenderImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static string String1
	{
		get
		{
			return ExtenderResources.GetResourceManager().GetString("String1", resourceCulture);
		}
	}

	internal static Bitmap TableAddImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("TableAddImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap TableColumnImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("TableColumnImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap TableImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("TableImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap TreeViewImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("TreeViewImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap ViewDeleteImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("ViewDeleteImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	internal static Bitmap ViewWithChildrenImage
	{
		get
		{
			object obj2 = ExtenderResources.GetResourceManager().GetObject("ViewWithChildrenImage", resourceCulture);
			return (Bitmap)obj2;
		}
	}

	private static ResourceManager resourceMan;

	private static CultureInfo resourceCulture;
}
