// Written from their callers: the design-time editors that the gauge's properties name in their Editor
// attributes. They belong to the gauge's design assembly (C1.Win.C1Gauge.4.Design), which no part holds;
// each collection editor is the framework's CollectionEditor for its collection, each name or style editor
// the framework's plain UITypeEditor.
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace C1.Win.C1Gauge.Design
{
	internal class CommonColorMapCollectionEditor : CollectionEditor
	{
		public CommonColorMapCollectionEditor(Type type) : base(type) { }
	}

	internal class CommonImageMapCollectionEditor : CollectionEditor
	{
		public CommonImageMapCollectionEditor(Type type) : base(type) { }
	}

	internal class DecoratorCollectionEditor : CollectionEditor
	{
		public DecoratorCollectionEditor(Type type) : base(type) { }
	}

	internal class GaugeCollectionEditor : CollectionEditor
	{
		public GaugeCollectionEditor(Type type) : base(type) { }
	}

	internal class PointerCollectionEditor : CollectionEditor
	{
		public PointerCollectionEditor(Type type) : base(type) { }
	}

	internal class ShapeCollectionEditor : CollectionEditor
	{
		public ShapeCollectionEditor(Type type) : base(type) { }
	}

	internal class ValueColorCollectionEditor : CollectionEditor
	{
		public ValueColorCollectionEditor(Type type) : base(type) { }
	}

	internal class ValueImageCollectionEditor : CollectionEditor
	{
		public ValueImageCollectionEditor(Type type) : base(type) { }
	}

	internal class CapCircleCollectionEditor : CollectionEditor
	{
		public CapCircleCollectionEditor(Type type) : base(type) { }
	}

	internal class ClippingCollectionEditor : CollectionEditor
	{
		public ClippingCollectionEditor(Type type) : base(type) { }
	}

	internal class CommonBorderCollectionEditor : CollectionEditor
	{
		public CommonBorderCollectionEditor(Type type) : base(type) { }
	}

	internal class CommonFillingCollectionEditor : CollectionEditor
	{
		public CommonFillingCollectionEditor(Type type) : base(type) { }
	}

	internal class CommonFontCollectionEditor : CollectionEditor
	{
		public CommonFontCollectionEditor(Type type) : base(type) { }
	}

	internal class CommonGradientCollectionEditor : CollectionEditor
	{
		public CommonGradientCollectionEditor(Type type) : base(type) { }
	}

	internal class CommonImageCollectionEditor : CollectionEditor
	{
		public CommonImageCollectionEditor(Type type) : base(type) { }
	}

	internal class CommonShadowCollectionEditor : CollectionEditor
	{
		public CommonShadowCollectionEditor(Type type) : base(type) { }
	}

	internal class CommonShapeCollectionEditor : CollectionEditor
	{
		public CommonShapeCollectionEditor(Type type) : base(type) { }
	}

	internal class GaugeShapeNameEditor : UITypeEditor
	{
	}

	internal class HatchStyleEditor : UITypeEditor
	{
	}

	internal class CommonFontNameEditor : UITypeEditor
	{
	}

	internal class ImageMapNameEditor : UITypeEditor
	{
	}

}
