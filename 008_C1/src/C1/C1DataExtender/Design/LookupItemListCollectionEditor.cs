namespace C1.C1DataExtender.Design
{
	using System;

	using System.ComponentModel;
	
	/// <summary>
	/// Collection editor for lookup item lists.
	/// </summary>
	public class LookupItemListCollectionEditor : NonCancellableCollectionEditor
	{
		public LookupItemListCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// Override. Set collection to support run-time items removing/adding.
		/// </summary>
		protected override bool AllowAddRemove 
		{
			// Add, Remove, Up and Down stay usable here, while Cancel is still disabled when the
			// form is created.
			get { return true; }
		}

		/// <summary>
		/// Override. Permit collection items reordering.
		/// </summary>
		protected override bool AllowReorder
		{
			get { return true;  }
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object obj = base.EditValue(context, provider, value);
			return obj;
		}
	}
}
