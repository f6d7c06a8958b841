/*
 * Presents a data view set to data binding as a typed list that holds one ViewTypeDescriptor. With
 * no list accessors it describes one property per view and takes its name from the set's Site.
 * With accessors it hands both calls to the view behind the first accessor.
 */
#pragma warning disable 109
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.C1DataExtender;

internal class ViewSetTypedList : CollectionBase, ITypedList
{

	private readonly C1DataViewSet dataViewSet;

	internal ViewSetTypedList(C1DataViewSet dataViewSet)
	{
		if (dataViewSet == null)
		{
			throw new ArgumentNullException();
		}
		this.dataViewSet = dataViewSet;
		List.Add(new ViewTypeDescriptor(this));
	}

	PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
	{
		if (listAccessors == null || listAccessors.Length == 0)
		{
			// One DataViewPropertyDescriptor per view, in the set's order.
			PropertyDescriptor[] descriptors = new PropertyDescriptor[this.ViewSet().Views.Count];
			for (int i = 0; i < this.ViewSet().Views.Count; i++)
			{
				descriptors[i] = new DataViewPropertyDescriptor(this.ViewSet().Views[i]);
			}
			return new PropertyDescriptorCollection(descriptors);
		}
		C1DataView dataView = this.GetView(listAccessors);
		if (dataView != null)
		{
			return ((ITypedList)dataView).GetItemProperties(null);
		}
		// An accessor that is not a DataViewPropertyDescriptor yields an empty collection.
		return new PropertyDescriptorCollection(null);
	}

	string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
	{
		if (listAccessors == null || listAccessors.Length == 0)
		{
			if (this.ViewSet().Site == null)
			{
				// A view set without a Site gets an empty list name.
				return "";
			}
			return this.ViewSet().Site.Name;
		}
		C1DataView dataView = this.GetView(listAccessors);
		if (dataView == null)
		{
			return "";
		}
		return dataView.ViewName;
	}

	private C1DataView GetView(PropertyDescriptor[] listAccessors)
	{
		if (listAccessors == null || listAccessors.Length == 0)
		{
			return null;
		}
		// Only the first accessor is examined; any later accessors are ignored.
		DataViewPropertyDescriptor viewHandleDescriptor = listAccessors[0] as DataViewPropertyDescriptor;
		if (viewHandleDescriptor != null)
		{
			return viewHandleDescriptor.GetDataView();
		}
		return null;
	}


	[System.Runtime.CompilerServices.SpecialName]
	private C1DataViewSet ViewSet()
	{
		return this.dataViewSet;
	}
}
