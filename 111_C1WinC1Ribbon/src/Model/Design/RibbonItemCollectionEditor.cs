// Written from its callers: the older ribbon's item collection editor, which RibbonItemCollection (393) names as
// its Editor, stood in no part. It is the framework's collection editor offering the kinds of item a group holds.
using System;
using System.ComponentModel.Design;

namespace C1.Win.C1Ribbon.Design
{
	internal class RibbonItemCollectionEditor : CollectionEditor
	{
		public RibbonItemCollectionEditor(Type type) : base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[]
			{
				typeof(RibbonButton), typeof(RibbonToggleButton), typeof(RibbonSplitButton), typeof(RibbonMenu),
				typeof(RibbonCheckBox), typeof(RibbonComboBox), typeof(RibbonTextBox), typeof(RibbonLabel),
				typeof(RibbonGallery), typeof(RibbonToggleGroup), typeof(RibbonToolBar), typeof(RibbonSeparator),
				typeof(RibbonTrackBar)
			};
		}
	}
}
