using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Defines the structure and sorting of groups for the specified gantt view.
	/// </summary>
	public class GroupDefinition
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="GroupDefinition"/> class.
		/// </summary>
		public GroupDefinition()
		{
			this.items = new GroupModelCollection();
		}
		#endregion

		#region MaintainHierarchy property
		private bool maintainHierarchy = false;

		/// <summary>
		/// Gets or sets a value that indicates whether the hierarchy between the grouped tasks should be maintained.
		/// </summary>
		[DefaultValue(false)]
		public bool MaintainHierarchy
		{
			get { return maintainHierarchy; }
			set 
			{
				// The event fires only on an actual change, so setting the same value raises
				// nothing.
				if (maintainHierarchy != value)
				{
					maintainHierarchy = value;
					OnMaintainHierarchyChanged();
				}
			}
		}
		#endregion

		EventHandler maintainHierarchyChangd;
		/// <summary>
		/// Occurs when <see cref="MaintainHierarchy"/> is changed.
		/// </summary>
		internal event EventHandler MaintainHierarchyChanged
		{
			add { this.maintainHierarchyChangd += value; }
			remove { this.maintainHierarchyChangd -= value; }
		}

		/// <summary>
		/// Raises the <see cref="MaintainHierarchyChanged"/> event.
		/// </summary>
		/// <param name="e">Event args.</param>
		protected virtual void OnMaintainHierarchyChanged(EventArgs e)
		{
			if (this.maintainHierarchyChangd != null)
				this.maintainHierarchyChangd(this, e);
		}

		private void OnMaintainHierarchyChanged()
		{
			this.OnMaintainHierarchyChanged(EventArgs.Empty);
		}

		#region Items property
		private GroupModelCollection items;

		/// <summary>
		/// Gets the collection of grouping definition objects.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GroupModelCollection Items
		{
			get { return this.items; }
		}
		#endregion

		/// <summary>
		/// Adds range of groups specified in the <paramref name="items"/> parameter to the current collection of groups.
		/// </summary>
		/// <param name="items">Array of groups.</param>
		public void AddRange(ICollection<BaseGroup> items)
		{
			// Each Add raises ListChanged separately, so a range of n groups notifies n times.
			foreach (BaseGroup item in items)
			{
				this.items.Add(item);
			}
		}

		#region Serialization/deserialization
		internal void SaveSection(XmlWriter writer, string nodeName)
		{
			// An empty definition writes no element at all, so a later load finds no section and
			// nothing is cleared.
			if (this.items.Count > 0)
			{
				writer.WriteStartElement(nodeName);
				this.SaveAttributes(writer);
				this.SaveItems(writer);
				writer.WriteEndElement();
			}
		}

		internal void LoadSection(XmlNode node)
		{
			// Clearing first makes a load replace the groups instead of appending to them; each
			// Clear and Add also raises the collection's ListChanged.
			this.items.Clear();
			// Attributes load before items, so MaintainHierarchyChanged fires while the collection
			// is still empty.
			this.LoadAttributes(node);
			this.LoadItems(node);
		}

		private void SaveAttributes(XmlWriter writer)
		{
			XmlAttributeHelper.SetAttributeValue(writer, "maintainHierarchy", MaintainHierarchy, false);
		}

		private void LoadAttributes(XmlNode node)
		{
			MaintainHierarchy = XmlAttributeHelper.GetAttributeValue(node, "maintainHierarchy", false);
		}

		private void SaveItems(XmlWriter writer)
		{
			foreach (BaseGroup item in Items)
			{
				// Each group writes under its own node name, which must match a case in
				// CreateGroup for the group to be read back.
				item.Save(writer, item.GetNodeName());
			}
		}

		private void LoadItems(XmlNode node)
		{
			foreach (XmlNode item in node.ChildNodes)
			{
				// Comments, whitespace and other non-element nodes are skipped.
				if (item.NodeType == XmlNodeType.Element)
				{
					BaseGroup group = CreateGroup(item.Name);
					// Unknown element names yield null and are silently dropped, so saved data
					// from unrecognized group kinds is lost on reload.
					if (group != null)
					{
						group.Load(item);
						this.items.Add(group);
					}
				}
			}
		}

		private BaseGroup CreateGroup(string name)
		{
			switch (name)
			{
				// Every group is created ascending with default arguments; Load then overwrites
				// them from the stored attributes.
				case "taskMode": return new TaskModeGroup(true);
				case "taskComplete": return new TaskCompleteGroup(true);
				case "constraintType": return new ConstraintTypeGroup(true);
				case "duration": return new DurationGroup(true);
				case "milestones": return new MilestonesGroup(true);
				case "resource": return new ResourceGroup(true);
				// The status group is tied to today's date at load time, not to a stored date.
				case "status": return new StatusGroup(DateTime.Today, true);
				case "customField": return new CustomFieldGroup("", true);
			}
			return null;
		}
		#endregion
	}
}
