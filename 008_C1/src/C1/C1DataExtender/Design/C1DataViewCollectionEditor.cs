namespace C1.C1DataExtender.Design
{
    using System;

    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    using System.ComponentModel;
    using System.ComponentModel.Design;

    using System.Collections;
    using System.Collections.Generic;

	// NonCancellableCollectionEditor moved to NonCancellableCollectionEditor.cs

	/// <summary>
	/// Collection editor for the views of a view set.
	/// </summary>
	public class C1DataViewCollectionEditor : NonCancellableCollectionEditor
	{
		C1DataViewCollection _collection = null;

		public C1DataViewCollectionEditor(Type type) : base(type)
		{
		}

		protected override bool AllowAddRemove
		{ get { return true; } }

		protected override bool AllowReorder
		{ get { return true;  } }

		protected override object CreateInstance(Type itemType) 
		{
			if (!typeof(C1DataView).IsAssignableFrom(itemType))
				return null;
			return new C1DataView(Collection.ViewSet);
		}

		protected override System.Type CreateCollectionItemType() 
		{
			return typeof(C1DataView);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			// don't remove components from collections, just from C1DataViewCollection
			// store current collection: 
			_collection = (C1DataViewCollection)value;
			
			// The base editor works on a copy, so the live collection changes only through the
			// removal loop below.
			System.Collections.ArrayList before = new System.Collections.ArrayList(_collection);
			System.Collections.ArrayList after  = (System.Collections.ArrayList)base.EditValue(context, provider, before);

			// find dataviews removed from the collection 
			System.Collections.ArrayList forRemove = new System.Collections.ArrayList( _collection );
			bool changed = false;
			foreach ( C1DataView forRemove_dv in forRemove )
			{
				// Views missing from the result are taken out of the collection only; they remain
				// design-time components.
				if ( !after.Contains( forRemove_dv ) ) // was not there
				{ 
					// remove dataview from collection only, don't remove it from design time
					_collection.Remove( forRemove_dv );
					changed = true;
				}
			}
			// notify about collection changed
			if ( changed )
			{
				// Raised once, and only if at least one view was removed.
				IComponentChangeService change = (IComponentChangeService) GetService(typeof(IComponentChangeService)) ;
				if (change != null)
					change.OnComponentChanged(_collection, null, null, null);
			}
			return _collection;
		}

		private C1DataViewCollection Collection { get { return _collection; } }
	}
}
