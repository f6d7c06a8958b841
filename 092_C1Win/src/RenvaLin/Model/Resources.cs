// The project's resources and the tasks' assignments of them, written from their callers (no part declares
// them): ResourceCollection holds the project's Resource items (found by ID or name, saved as "resources");
// ResourceRef assigns a resource, by its ID, with an amount, to the task that owns the ResourceRefCollection.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	public enum ResourceType { Work, Material, Cost }

	// The project's resources: a keyed collection of the storage layer (the resource storage binds it to a
	// data source) that tells its listeners (the project) when it changes.
	public class ResourceCollection : C1.MisaVia.BaseCollection<Resource>
	{
		readonly Project _project;

		internal ResourceCollection(Project project) : base(project)
		{
			_project = project;
		}

		public event ListChangedEventHandler ListChanged;

		void OnListChanged(ListChangedType type, int index)
		{
			if (ListChanged != null)
				ListChanged(this, new ListChangedEventArgs(type, index));
		}

		protected override void InsertItem(int index, Resource item)
		{
			item.SetProject(_project);
			base.InsertItem(index, item);
			OnListChanged(ListChangedType.ItemAdded, index);
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			OnListChanged(ListChangedType.ItemDeleted, index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			OnListChanged(ListChangedType.Reset, -1);
		}

		public Resource Search(int id)
		{
			foreach (Resource item in Items)
				if (item.ID == id)
					return item;
			return null;
		}

		public Resource Search(string name)
		{
			foreach (Resource item in Items)
				if (item.Name == name)
					return item;
			return null;
		}

		internal void WriteXml(XmlWriter writer, string name)
		{
			if (Count == 0)
				return;
			writer.WriteStartElement(name);
			foreach (Resource item in Items)
				item.WriteElement(writer, "resource");
			writer.WriteEndElement();
		}

		internal void ReadXml(XmlNode node)
		{
			Clear();
			if (node == null)
				return;
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == "resource")
				{
					Resource item = new Resource();
					item.LoadObject(child);
					Add(item);
				}
			}
		}
	}

	public class ResourceRef : ICloneable
	{
		int _resourceID = -1;
		double _amount = 1d;
		Task _ownerTask;

		public ResourceRef()
		{
		}

		public ResourceRef(int resourceID, double amount)
		{
			_resourceID = resourceID;
			_amount = amount;
		}

		object ICloneable.Clone()
		{
			return new ResourceRef(_resourceID, _amount);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Task OwnerTask
		{
			get { return _ownerTask; }
		}

		// The collection editor gives a clone the owner of its source (ResourceRefCollectionEditor).
		internal void SetOwner(Task task)
		{
			SetOwnerTask(task);
		}

		internal void SetOwnerTask(Task task)
		{
			_ownerTask = task;
		}

		[Browsable(false)]
		public int ResourceID
		{
			get { return _resourceID; }
			set
			{
				if (_resourceID != value)
				{
					_resourceID = value;
					NotifyChanged();
				}
			}
		}

		// The assigned resource, looked up by ID in the owner task's project.
		[C1Description("ResourceRef.Resource", "Specifies the resource assigned to the task.")]
		[TypeConverter(typeof(ResourcePropertyConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Resource Resource
		{
			get
			{
				if (_ownerTask == null || _ownerTask.Project == null)
					return null;
				return _ownerTask.Project.Resources.Search(_resourceID);
			}
			set { ResourceID = value != null ? value.ID : -1; }
		}

		[C1Description("ResourceRef.Amount", "Specifies the amount of the resource used by the task.")]
		[DefaultValue(1d)]
		public double Amount
		{
			get { return _amount; }
			set
			{
				if (_amount != value)
				{
					_amount = value;
					NotifyChanged();
				}
			}
		}

		// Two assignments are equal when they assign the same resource in the same amount.
		public override bool Equals(object obj)
		{
			ResourceRef other = obj as ResourceRef;
			return other != null && other._resourceID == _resourceID && other._amount == _amount;
		}

		public override int GetHashCode()
		{
			return _resourceID.GetHashCode() ^ _amount.GetHashCode();
		}

		internal void WriteXml(XmlWriter writer, string name)
		{
			writer.WriteStartElement(name);
			writer.WriteAttribute("resourceID", _resourceID, -1);
			writer.WriteAttribute("amount", _amount, 1d);
			writer.WriteEndElement();
		}

		internal void ReadXml(XmlNode node)
		{
			_resourceID = node.ReadAttribute("resourceID", -1);
			_amount = node.ReadAttribute("amount", 1d);
		}

		void NotifyChanged()
		{
			if (_ownerTask != null)
				_ownerTask.OnPropertyChanged("ResourceRefs");
		}
	}

	[ListBindable(false)]
	public class ResourceRefCollection : Collection<ResourceRef>
	{
		readonly Task _ownerTask;

		internal ResourceRefCollection(Task ownerTask)
		{
			_ownerTask = ownerTask;
		}

		protected override void InsertItem(int index, ResourceRef item)
		{
			item.SetOwnerTask(_ownerTask);
			base.InsertItem(index, item);
			NotifyChanged();
		}

		protected override void SetItem(int index, ResourceRef item)
		{
			ResourceRef old = Items[index];
			item.SetOwnerTask(_ownerTask);
			base.SetItem(index, item);
			if (!ReferenceEquals(old, item))
				old.SetOwnerTask(null);
			NotifyChanged();
		}

		protected override void RemoveItem(int index)
		{
			ResourceRef old = Items[index];
			base.RemoveItem(index);
			old.SetOwnerTask(null);
			NotifyChanged();
		}

		protected override void ClearItems()
		{
			List<ResourceRef> old = new List<ResourceRef>(Items);
			base.ClearItems();
			foreach (ResourceRef item in old)
				item.SetOwnerTask(null);
			NotifyChanged();
		}

		void NotifyChanged()
		{
			if (_ownerTask != null)
				_ownerTask.OnPropertyChanged("ResourceRefs");
		}

		// Writes the assignments under the given element (nothing when there are none).
		internal void a(XmlWriter writer, string name)
		{
			if (Count == 0)
				return;
			writer.WriteStartElement(name);
			foreach (ResourceRef item in Items)
				item.WriteXml(writer, "resourceRef");
			writer.WriteEndElement();
		}

		// Reads what a(writer, name) wrote; a missing node leaves no assignment.
		internal void a(XmlNode node)
		{
			Clear();
			if (node == null)
				return;
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == "resourceRef")
				{
					ResourceRef item = new ResourceRef();
					item.ReadXml(child);
					Add(item);
				}
			}
		}
	}
}
