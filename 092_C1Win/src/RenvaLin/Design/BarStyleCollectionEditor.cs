/*
 * Adapts the shared collection editor to lists of BarStyle items. New entries can only be BarStyle
 * and are built directly. Snapshot clones used for cancel get the source style's view. Each list
 * entry is labelled by its BarType.
 */
using System;

namespace C1.Win.RenvaLin.Design
{
	internal class BarStyleCollectionEditor : BaseCollectionEditor
	{
		public BarStyleCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(BarStyle);
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(BarStyle) };
		}

		protected override object CreateInstanceDirect(Type itemType)
		{
			return new BarStyle();
		}

		protected override object PrepareClone(object obj, object sourceObj)
		{
			var dstStyle = (BarStyle)obj;
			var srcStyle = (BarStyle)sourceObj;
			dstStyle.SetView(srcStyle.View);
			return obj;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
				return ((BarStyle)value).BarType.ToString();
			return base.GetDisplayText(value);
		}
	}
}
