using System;
using System.Collections.Generic;
using System.Text;
using C1.MisaVia;
using C1.Win.MisaVia;
using System.ComponentModel.Design;
using C1.Win.RenvaLin.Localization;
using DesignStrings = C1.Win.RenvaLin.Localization.Strings.DesignStrings;
using System.ComponentModel;
using System.Xml;
using C1.Win.RenvaLin;
using C1.Win.BrateTra;

namespace C1.GanttView
{
	/// <summary>
	/// Contains mapping between properties of <see cref="Task"/> class and data source fields.
	/// </summary>
	[ToolboxItem(false)]
	public class TasksMappingCollection : MappingCollectionBase<Task>
	{
		/// <summary>
		/// Maps each mapping to its display caption and is exposed through Captions. Keys must be
		/// unique, so adding the same mapping twice throws in the constructor.
		/// </summary>
		Dictionary<MappingInfo, string> _caps = new Dictionary<MappingInfo, string>();

		/// <summary>
		/// Creates a new instance of the <see cref="TasksMappingCollection"/> class.
		/// </summary>
		public TasksMappingCollection()
		{
			_caps.Add(IdMapping, DesignStrings.IdMapping);
			_caps.Add(IndexMapping, DesignStrings.IndexMapping);
			// Each Add call registers the mapping and also assigns it to its property, so the
			// caption keys are the same MappingInfo instances the properties expose. The last
			// argument is the value reported for an unmapped or empty field. ReadObject compares
			// against these defaults (-1, NaN, null) to decide when to skip a value.
			_caps.Add(Initialized = Add(typeof(Task), "Initialized", true, false), DesignStrings.Initialized);
			// TaskID and the string-backed mappings pass an explicit value type, and the others
			// leave it to Add.
			_caps.Add(TaskID = Add(typeof(Task), typeof(int), "TaskID", false, -1), DesignStrings.TaskID);
			_caps.Add(NextID = Add(typeof(Task), "NextID", false, -1), DesignStrings.NextID);
			_caps.Add(OutlineParentID = Add(typeof(Task), "OutlineParentID", false, -1), DesignStrings.OutlineParentID);
			_caps.Add(Summary = Add(typeof(Task), "Summary", true, false), DesignStrings.Summary);
			_caps.Add(Name = Add(typeof(Task), "Name", false, ""), DesignStrings.Name); 			
			_caps.Add(Start = Add(typeof(Task), "Start", false, null), DesignStrings.Start); 			
			_caps.Add(Finish = Add(typeof(Task), "Finish", false, null), DesignStrings.Finish); 			
			_caps.Add(Duration = Add(typeof(Task), "Duration", false, double.NaN), DesignStrings.Duration);
			_caps.Add(Mode = Add(typeof(Task), "Mode", false, -1), DesignStrings.Mode);
			_caps.Add(CalendarID = Add(typeof(Task), "CalendarID", false, -1), DesignStrings.CalendarID);
			_caps.Add(DurationUnits = Add(typeof(Task), "DurationUnits", false, -1), DesignStrings.DurationUnits);
			_caps.Add(PercentComplete = Add(typeof(Task), "PercentComplete", false, double.NaN), DesignStrings.PercentComplete);
			_caps.Add(Deadline = Add(typeof(Task), "Deadline", false, null), DesignStrings.Deadline);
			_caps.Add(ConstraintType = Add(typeof(Task), "ConstraintType", false, -1), DesignStrings.ConstraintType);
			_caps.Add(ConstraintDate = Add(typeof(Task), "ConstraintDate", false, null), DesignStrings.ConstraintDate);
			_caps.Add(HideBar = Add(typeof(Task), "HideBar", false, false), DesignStrings.HideBar);
			_caps.Add(Predecessors = Add(typeof(Task), typeof(string), "Predecessors", false, ""), DesignStrings.Predecessors); 			
			_caps.Add(Resources = Add(typeof(Task), typeof(string), "Resources", false, ""), DesignStrings.Resources); 			
			_caps.Add(CustomFields = Add(typeof(Task), typeof(string), "CustomFields", false, ""), DesignStrings.CustomFields); 			
			_caps.Add(Parts = Add(typeof(Task), typeof(string), "Parts", false, ""), DesignStrings.Parts); 			
			_caps.Add(Notes = Add(typeof(Task), typeof(string), "Notes", false, ""), DesignStrings.Notes); 			
		}

		/// <summary>
		/// Allows the Initialized property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.Initialized", "Allows the Initialized property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Initialized { get; internal set; }

		/// <summary>
		/// Allows the Name property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.Name", "Allows the Name property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Name { get; internal set; }

		/// <summary>
		/// Allows the Finish property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.Finish", "Allows the Finish property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Finish { get; internal set; }

		/// <summary>
		/// Allows the Start property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.Start", "Allows the Start property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Start { get; internal set; }

		/// <summary>
		/// Allows the Duration property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.Duration", "Allows the Duration property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Duration { get; internal set; }

		/// <summary>
		/// Allows the Summary property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.Summary", "Allows the Summary property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Summary { get; internal set; }
		
		/// <summary>
		/// Allows the ID property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.TaskID", "Allows the ID property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo TaskID { get; internal set; }
		
		/// <summary>
		/// Allows the NextID property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.NextID", "Allows the NextID property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo NextID { get; internal set; }

		/// <summary>
		/// Allows the OutlineParentID property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.OutlineParentID", "Allows the OutlineParentID property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo OutlineParentID { get; internal set; }

		/// <summary>
		/// Allows the Mode property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.Mode", "Allows the Mode property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Mode { get; internal set; }

		/// <summary>
		/// Allows the CalendarID property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.CalendarID", "Allows the CalendarID property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo CalendarID { get; internal set; }

		/// <summary>
		/// Allows the DurationUnits property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.DurationUnits", "Allows the DurationUnits property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo DurationUnits { get; internal set; }

		/// <summary>
		/// Allows the PercentComplete property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.PercentComplete", "Allows the PercentComplete property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo PercentComplete { get; internal set; }

		/// <summary>
		/// Allows the Deadline property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.Deadline", "Allows the Deadline property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Deadline { get; internal set; }

		/// <summary>
		/// Allows the ConstraintType property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.ConstraintType", "Allows the ConstraintType property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo ConstraintType { get; internal set; }

		/// <summary>
		/// Allows the ConstraintDate property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.ConstraintDate", "Allows the ConstraintDate property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo ConstraintDate { get; internal set; }

		/// <summary>
		/// Allows the HideBar property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.HideBar", "Allows the HideBar property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo HideBar { get; internal set; }

		/// <summary>
		/// Allows the Predecessors property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.Predecessors", "Allows the Predecessors property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Predecessors { get; internal set; }

		/// <summary>
		/// Allows the Resources property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.Resources", "Allows the Resources property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Resources { get; internal set; }

		/// <summary>
		/// Allows the CustomFields property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.CustomFields", "Allows the CustomFields property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo CustomFields { get; internal set; }

		/// <summary>
		/// Allows the Notes property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.Notes", "Allows the Notes property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Notes { get; internal set; }

		/// <summary>
		/// Allows the Parts property of the task to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping"), C1Description("Mapping.Parts", "Allows the Parts property of the task to be bound to appropriate field in the data source.")]
		public MappingInfo Parts { get; internal set; }

		internal Dictionary<MappingInfo, string> Captions
		{
			get
			{
				return _caps;
			}
		}

		/// <summary>
		/// Sets property values of the <paramref name="task"/> from the <paramref name="boundObject"/>.
		/// </summary>
		/// <param name="task">The task to apply changes to.</param>
		/// <param name="boundObject">The source.</param>
		/// <param name="raiseChanged">Indicates whether we should raise this object's Changed event.</param>
		/// <returns>True if any changes has been made to the task, false otherwise.</returns>
		protected override bool ReadObject(Task task, object boundObject, bool raiseChanged)
        {
			// Each step uses the form "old != (old = new)". The left operand is read before the
			// assignment, so the step yields true only when the value really changed. The flag
			// collects this across all properties.
			bool changed = false;
			if (TaskID.IsMapped)
			{
                // The cast requires the mapped value to be an int, and any other type throws
                // InvalidCastException. A zero ID is ignored, which keeps the task's current ID.
                int id = (int)TaskID.GetPropertyValue(boundObject);
                // work around for VS2005 designer
                if (id != 0)
                    changed |= task.ID != (task.ID = id);
			}
			if (NextID.IsMapped)
			{
                // Same rule as TaskID: a zero NextID is not applied.
                int id = (int)NextID.GetPropertyValue(boundObject);
                // work around for VS2005 designer
                if (id != 0)
				    changed |= task.NextID != (task.NextID = id);
			}
            // Initialized is read even when it is not mapped, so its default of false applies. An
            // unmapped Initialized therefore leaves the task uninitialized, and every property in
            // the block below is skipped.
            changed |= task.Initialized != (task.Initialized = (bool)Initialized.GetPropertyValue(boundObject));

            // Only initialized tasks take their other values from the bound object. For an
            // uninitialized one, only the IDs and the flag are read. This matches WriteObject,
            // which stops after writing those three.
            if (task.Initialized)
            {
                // SetName reports whether the name actually changed.
                if (Name.IsMapped)
                    changed |= task.SetName((string)Name.GetPropertyValue(boundObject));

                if (OutlineParentID.IsMapped)
                {
                    int id = (int)OutlineParentID.GetPropertyValue(boundObject);
                    // Only a positive parent ID is applied. Zero or the -1 default keeps the
                    // current outline parent.
                    if (id > 0)
                        changed |= task.SetOutlineParentID(id);
                }

                if (Mode.IsMapped)
                    changed |= task.Mode != (task.Mode = (TaskMode)Mode.GetPropertyValue(boundObject));

                if (CalendarID.IsMapped)
                    changed |= task.CalendarID != (task.CalendarID = (int)CalendarID.GetPropertyValue(boundObject));

                if (Summary.IsMapped)
                    changed |= task.Summary != (task.Summary = (bool)Summary.GetPropertyValue(boundObject));

                if (Start.IsMapped)
                {
                    DateTime? dt = (DateTime?)Start.GetPropertyValue(boundObject);
                    // A null date keeps the current Start, so a blank field never clears it.
                    // Deadline below is assigned even when null, so a blank field does clear it.
                    if (dt != null)
                        changed |= task.Start != (task.Start = dt);
                }

                if (Finish.IsMapped)
                {
                    DateTime? dt = (DateTime?)Finish.GetPropertyValue(boundObject);
                    if (dt != null)
                        changed |= task.Finish != (task.Finish = dt);
                }

                if (DurationUnits.IsMapped)
                    changed |= task.DurationUnits != (task.DurationUnits = (DurationUnits)DurationUnits.GetPropertyValue(boundObject));

                if (Duration.IsMapped)
                {
                    double val = (double)Duration.GetPropertyValue(boundObject);
                    // NaN is the default for an empty field. Equals is used because NaN == NaN is
                    // false, so a plain comparison would never match it.
                    if (!double.NaN.Equals(val))
                        changed |= task.Duration != (task.Duration = val);
                }

                if (PercentComplete.IsMapped)
                {
                    double val = (double)PercentComplete.GetPropertyValue(boundObject);
                    if (!double.NaN.Equals(val))
                        changed |= task.PercentComplete != (task.PercentComplete = val);
                }

                if (Deadline.IsMapped)
                    changed |= task.Deadline != (task.Deadline = (DateTime?)Deadline.GetPropertyValue(boundObject));

                if (ConstraintType.IsMapped)
                {
                    int t = (int)ConstraintType.GetPropertyValue(boundObject);
                    // -1 is the value WriteObject stores when the constraint type is not
                    // serialized, so here it means "keep the current type".
                    if (t != -1)
                        changed |= task.ConstraintType != (task.ConstraintType = (ConstraintType)t);
                }

                if (ConstraintDate.IsMapped)
                {
                    DateTime? dt = (DateTime?)ConstraintDate.GetPropertyValue(boundObject);
                    if (dt != null)
                        changed |= task.ConstraintDate != (task.ConstraintDate = dt);
                }

                if (HideBar.IsMapped)
                    changed |= task.HideBar != (task.HideBar = (bool)HideBar.GetPropertyValue(boundObject));

                if (Predecessors.IsMapped)
                {
                    // "as String" gives null for a value that is not a string, and the emptiness
                    // check then skips it. Parts below uses a direct cast instead, which throws on
                    // a value that is not a string.
                    string o = Predecessors.GetPropertyValue(boundObject) as String;
                    if (!string.IsNullOrEmpty(o))
                    {
                        XmlDocument doc = new XmlDocument();
                        // With no resolver, LoadXml does not fetch external entities or DTDs named
                        // in the stored text. Malformed text throws XmlException and ends the read
                        // partway, leaving the earlier properties already assigned.
                        doc.XmlResolver = null;
                        doc.LoadXml(o);
                        // Load reports whether the predecessor collection changed.
                        changed |= task.Predecessors.Load(doc.DocumentElement);
                    }
                }

                if (Resources.IsMapped)
                {
                    string o = Resources.GetPropertyValue(boundObject) as String;
                    if (!string.IsNullOrEmpty(o))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.LoadXml(o);
                        changed |= task.ResourceRefs.Load(doc.DocumentElement);
                    }
                }

                if (CustomFields.IsMapped)
                {
                    string o = CustomFields.GetPropertyValue(boundObject) as String;
                    if (!string.IsNullOrEmpty(o))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.LoadXml(o);
                        // LoadCustomFields and LoadParts receive the whole document, not its root
                        // element.
                        changed |= task.LoadCustomFields(doc);
                    }
                }

                if (Parts.IsMapped)
                {
                    string o = (string)Parts.GetPropertyValue(boundObject);
                    if (!string.IsNullOrEmpty(o))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.LoadXml(o);
                        changed |= task.LoadParts(doc);
                    }
                }

                if (Notes.IsMapped)
                    changed |= task.Notes != (task.Notes = (string)Notes.GetPropertyValue(boundObject));
            }
            // The accumulated flag goes to the base, which also gets raiseChanged to decide on the
            // Changed event.
            return base.ReadObject(task, boundObject, raiseChanged, changed);
		}

		/// <summary>
		/// Sets property values of the <paramref name="boundObject"/> from the <paramref name="task"/>.
		/// </summary>
		/// <param name="task">The source.</param>
		/// <param name="boundObject">The object to apply changes to.</param>
		protected override void WriteObject(Task task, object boundObject)
		{
			base.WriteObject(task, boundObject);
			TaskID.SetPropertyValue(boundObject, task.ID);
			NextID.SetPropertyValue(boundObject, task.NextID);
			Initialized.SetPropertyValue(boundObject, task.Initialized);
			// This mirrors ReadObject: an uninitialized task writes only its IDs and flag, and the
			// other fields of the bound object keep their values.
			if (!task.Initialized)
				return;
			if (Name.IsMapped)
				Name.SetPropertyValue(boundObject, task.Name);
			if (Mode.IsMapped)
				Mode.SetPropertyValue(boundObject, task.Mode);
			if (CalendarID.IsMapped)
				CalendarID.SetPropertyValue(boundObject, task.CalendarID);
			if (Start.IsMapped)
				Start.SetPropertyValue(boundObject, task.ShouldSerializeStart() ? (DateTime?)task.Start : null);
			if (Finish.IsMapped)
				Finish.SetPropertyValue(boundObject, task.ShouldSerializeFinish() ? (DateTime?)task.Finish : null);
			if (DurationUnits.IsMapped)
				DurationUnits.SetPropertyValue(boundObject, task.DurationUnits);
			if (Duration.IsMapped)
				Duration.SetPropertyValue(boundObject, task.ShouldSerializeDurationForBinding() ? task.Duration : (double?)null);
			if (PercentComplete.IsMapped)
				PercentComplete.SetPropertyValue(boundObject, !task.Summary ? task.PercentComplete : (double?)null);
			if (Deadline.IsMapped)
				Deadline.SetPropertyValue(boundObject, task.Deadline);
			if (ConstraintType.IsMapped)
				ConstraintType.SetPropertyValue(boundObject, task.ShouldSerializeConstraintType() ? (int)task.ConstraintType : -1);
			if (ConstraintDate.IsMapped)
				ConstraintDate.SetPropertyValue(boundObject, task.ShouldSerializeConstraintDate() ? (DateTime?)task.ConstraintDate : null);
			if (HideBar.IsMapped)
				HideBar.SetPropertyValue(boundObject, task.HideBar);
			if (OutlineParentID.IsMapped)
				OutlineParentID.SetPropertyValue(boundObject, task.OutlineParentID);
            if (Summary.IsMapped)
                Summary.SetPropertyValue(boundObject, task.Summary);
			if (Predecessors.IsMapped)
			{
				// Collections are stored as XML text in string fields, the same format ReadObject
				// parses back. The writer must be disposed so it flushes, which is why the string
				// is read only after the using block.
				StringBuilder sb = new StringBuilder();
				using (XmlWriter w = XmlWriter.Create(sb))
				{
					task.Predecessors.Save(w, "Predecessors");
				}
                Predecessors.SetPropertyValue(boundObject, sb.ToString());
			}
			if (Resources.IsMapped)
			{
				StringBuilder sb = new StringBuilder();
				using (XmlWriter w = XmlWriter.Create(sb))
				{
					task.ResourceRefs.Save(w, "Resources");
				}
                Resources.SetPropertyValue(boundObject, sb.ToString());
			}
			if (CustomFields.IsMapped)
			{
				StringBuilder sb = new StringBuilder();
				using (XmlWriter w = XmlWriter.Create(sb))
				{
					task.SaveCustomFields(w);
				}
                CustomFields.SetPropertyValue(boundObject, sb.ToString());
			}
			if (Parts.IsMapped)
			{
				StringBuilder sb = new StringBuilder();
				using (XmlWriter w = XmlWriter.Create(sb))
				{
					task.SaveParts(w);
				}
                Parts.SetPropertyValue(boundObject, sb.ToString());
			}
			if (Notes.IsMapped)
				Notes.SetPropertyValue(boundObject, task.Notes);
		}
	}
}
