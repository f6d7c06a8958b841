/*
 * Acts as the top-level typed list of a data set for Windows Forms binding: it holds one
 * RowTypeDescriptor item and answers the binder's ITypedList calls. With no list accessors it
 * exposes each named, binding-exposed table view as a property. For views that have an exposed
 * child relation, it adds an underscore-prefixed child variant, except for web components. With
 * accessors, it walks a table view descriptor and then relation descriptors to find the view whose
 * columns to describe, and builds the matching dotted display name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

using C1.Data.SchemaObjects;
using C1.Util;

namespace C1.Data
{
	/// <summary>
	/// Typed list that describes the table views of a data set for data binding.
	/// </summary>
	internal class BindingDescriptorList : CollectionBase, ITypedList
	{
		#region Fields

		private C1DataSet m_dataSet;

		#endregion

		#region Constructor

		internal BindingDescriptorList(C1DataSet dataSet)
		{
			m_dataSet = dataSet;
			// The single item lets a binder that inspects the list's first item get the same
			// properties through that descriptor.
			List.Add(new RowTypeDescriptor(this, List));
		}

		#endregion

		#region Descriptor helpers

		/// <summary>
		/// Example: accessors [table view Orders, relation Lines] give "Orders.Lines". With no
		/// accessors the result is the view name, else the data set's site name, else empty. When
		/// tableView is passed in, every accessor from the first is read as a relation, and any
		/// accessor that is not one gives empty.
		/// </summary>
		internal static string GetDisplayPath(C1DataSet dataSet, PropertyDescriptor[] listAccessors, TableView tableView)
		{
			if (listAccessors == null || listAccessors.Length == 0)
			{
				if (tableView != null)
					return tableView.Name;
				if (dataSet.Site != null)
					return dataSet.Site.Name;
				return "";
			}
			Diagram diagram = dataSet.Diagram;
			if (diagram == null)
				return "";
			// Refreshed first so that names and relations match the current schema.
			diagram.RefreshTableViews();

			int index = 0;
			if (tableView == null)
			{
				TableViewPropertyDescriptor pd = listAccessors[0] as TableViewPropertyDescriptor;
				if (pd == null)
					return "";
				tableView = pd.GetTableView();
				index = 1;
			}
			string path = tableView.Name;
			for (; index < listAccessors.Length; index++)
			{
				RelationPropertyDescriptor relationDescriptor = listAccessors[index] as RelationPropertyDescriptor;
				if (relationDescriptor == null)
					return "";
				path = path + "." + relationDescriptor.Relation.Name;
			}
			return path;
		}

		internal static PropertyDescriptorCollection BuildDescriptors(InternalView view, C1DataSet dataSet, PropertyDescriptor[] listAccessors, TableView tableView)
		{
			Diagram diagram = dataSet.Diagram;
			if (diagram == null)
				return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
			diagram.RefreshTableViews();

			if (listAccessors == null || listAccessors.Length == 0)
			{
				ArrayList descriptors = new ArrayList();
				for (int i = 0; i < diagram.TableViews.Count; i++)
				{
					TableView rootView = diagram.TableViews[i];
					if (rootView.Name.Length != 0 && rootView.ExposedInBinding)
						descriptors.Add(new TableViewPropertyDescriptor(dataSet, rootView, false));
				}
				if (!dataSet.IsWebComponent)
				{
					for (int i = 0; i < diagram.TableViews.Count; i++)
					{
						TableView parentView = diagram.TableViews[i];
						if (parentView.Name.Length != 0 && parentView.ExposedInBinding)
						{
							// A parent gets at most one child entry: the loop stops at the first
							// exposed relation whose child is exposed.
							foreach (ViewRelation relation in parentView.Children)
							{
								if (relation.ExposedInBinding && relation.Child != null && relation.Child.ExposedInBinding)
								{
									descriptors.Add(new TableViewPropertyDescriptor(dataSet, parentView, true));
									break;
								}
							}
						}
					}
				}
				return new PropertyDescriptorCollection((PropertyDescriptor[])descriptors.ToArray(typeof(PropertyDescriptor)));
			}

			// Relations are followed only while the first descriptor is a child variant; a plain
			// table view descriptor stops after itself and describes that view's own columns.
			// lastTableViews records the path: revisiting a view, a missing child or an accessor
			// that is not a relation gives an empty collection.
			bool isOk = true;
			int index = 0;
			bool isChild = true;
			ArrayList lastTableViews = new ArrayList();
			if (tableView == null)
			{
				TableViewPropertyDescriptor pd = listAccessors[0] as TableViewPropertyDescriptor;
				if (pd == null)
					return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
				tableView = pd.GetTableView();
				lastTableViews.Add(tableView);
				index = 1;
				isChild = pd.GetIsChild();
			}

			for (; isOk && isChild && index < listAccessors.Length; index++)
			{
				RelationPropertyDescriptor relationDescriptor = listAccessors[index] as RelationPropertyDescriptor;

				if (relationDescriptor == null)
					isOk = false;
				else
				{
					tableView = relationDescriptor.Relation.Child;
					if (tableView == null)
						isOk = false;
					else if (lastTableViews.Contains(tableView))
						isOk = false;
					else
						lastTableViews.Add(tableView);
				}
			}
			if (!isOk)
				return new PropertyDescriptorCollection(new PropertyDescriptor[0]);

			return InternalView.BuildPropertyDescriptors(view, dataSet, tableView, null, isChild, lastTableViews);
		}

		#endregion

		#region ITypedList

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			// Until initialization ends, binders get no properties and an empty name.
			if (m_dataSet.DisabledUntilInitialized)
				return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
			// At run time the data set refreshes its structure before the descriptors are built.
			if (!m_dataSet.InDesignMode)
				m_dataSet.RefreshStructure();
			return BuildDescriptors(null, m_dataSet, listAccessors, null);
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			if (m_dataSet.DisabledUntilInitialized)
				return String.Empty;
			
			string prefix = "";
			// A child-variant first accessor prefixes the name with an underscore, matching that
			// descriptor's own name.
			if (listAccessors != null && listAccessors.Length != 0)
			{
				TableViewPropertyDescriptor pd = listAccessors[0] as TableViewPropertyDescriptor;
				if (pd != null && pd.GetIsChild())
					prefix = "_";
			}
			return prefix + GetDisplayPath(m_dataSet, listAccessors, null);
		}

		#endregion
	}
}
