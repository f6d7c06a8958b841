/*
 * Builds the property descriptors through which task properties reach a property grid or a
 * data-bound grid. Given a BaseTask, GetProperties returns that task's own properties plus one
 * descriptor for each named custom field column of the project's view, sorted in a fixed order.
 * Given anything else, it uses the project set earlier through SetProject and builds descriptors
 * only from the view's visible, captioned columns, in column order and named by caption. Writes
 * through either descriptor type first offer the change to the task as a command, and set the
 * value directly only when the task does not handle it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.RenvaLin
{
	internal class TaskConverter : TypeConverter
    {
		#region Fields

		/// <summary>
		/// Project used when GetProperties is not given a BaseTask. Until SetProject is called it
		/// is null, and the base properties are returned.
		/// </summary>
		private Project		_project = null;

		#endregion

		#region Internal Members

		internal void SetProject(Project project)
		{
			_project = project;
		}

		#endregion

		#region Overrides

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

		public override PropertyDescriptorCollection GetProperties(
			ITypeDescriptorContext context,
			object value,
			Attribute[] attributes)
		{
			PropertyDescriptorCollection props = null;
			// True when the view's columns, rather than a task instance, define the properties.
			bool fieldsOnly = false;
			Project taskprj = null;

			if (value is BaseTask)
			{
				taskprj = ((BaseTask)value).Project;
			}
			else
			{
				taskprj = _project;
				fieldsOnly = true;
			}

			// Without a project or a view there are no columns to describe, so the default
			// properties are used.
			if (taskprj == null || taskprj.View == null)
				return base.GetProperties(context, value, attributes);

			ArrayList al = new ArrayList();

			if (fieldsOnly)
			{
				Attribute[] emptyAttributes = new Attribute[] { };
				Attribute[] objectConverterAttributes = new Attribute[] {
            		new TypeConverterAttribute(typeof(ObjectConverter))
				};

				// Descriptors are looked up on the BaseTask type with no attribute filter, since
				// there is no instance to ask.
				props = TypeDescriptor.GetProperties(typeof(BaseTask), emptyAttributes);

				foreach (BaseColumn col in taskprj.View.Columns)
				{
					if (col.Visible && col.Caption.Length > 0)
					{
						TaskPropertyColumn tcol = col as TaskPropertyColumn;
						if (tcol != null)
						{
							// The ID column gets no descriptor.
							if (tcol.Property != TaskProperty.ID)
							{
								PropertyDescriptor myDesc = null;
								// These task properties are edited through separate Grid-prefixed
								// properties of BaseTask. Every other property is found by its
								// enum name.
								if (tcol.Property == TaskProperty.Mode)
									myDesc = props.Find("GridTaskMode", false);
								else
									if (tcol.Property == TaskProperty.Start)
										myDesc = props.Find("GridStart", false);
									else
										if (tcol.Property == TaskProperty.Finish)
											myDesc = props.Find("GridFinish", false);
										else
											if (tcol.Property == TaskProperty.Duration)
												myDesc = props.Find("GridDuration", false);
											else
												if (tcol.Property == TaskProperty.DurationUnits)
													myDesc = props.Find("GridDurationUnits", false);
												else
													if (tcol.Property == TaskProperty.PercentComplete)
														myDesc = props.Find("GridPercent", false);
													else
														if (tcol.Property == TaskProperty.ConstraintType)
															myDesc = props.Find("GridConstraintType", false);
														else
															if (tcol.Property == TaskProperty.ConstraintDate)
																myDesc = props.Find("GridConstraintDate", false);
															else
																if (tcol.Property == TaskProperty.Predecessors)
																	myDesc = props.Find("GridPredecessors", false);
																else
																	myDesc = props.Find(tcol.Property.ToString(), false);

								Attribute[] atts = emptyAttributes;
								// Duration cells get DurationConverter, which defers to the task,
								// and percent cells get GridPercentConverter, which shows
								// whole-number percentages.
								if (myDesc.Name == "GridDuration")
								{
									atts = new Attribute[] {
										new TypeConverterAttribute(typeof(DurationConverter))
									};
								}
								else
								{
									if (myDesc.Name == "GridPercent")
									{
										atts = new Attribute[] {
											new TypeConverterAttribute(typeof(GridPercentConverter))
										};
									}
								}

								// The descriptor takes the column caption as its name, so the grid
								// sees one field per visible column.
								al.Add(new StandardPropertyDescriptor(myDesc, col.Caption, atts));
							}
						}
						else
						{
							CustomFieldColumn ccol = col as CustomFieldColumn;
							if (ccol != null)
							{
								Attribute[] atts = emptyAttributes;
								// Custom fields typed as object get an ObjectConverter.
								if (ccol.DataType == typeof(object))
									atts = objectConverterAttributes;

								if (ccol.Name.Length > 0 && ccol.Caption.Length > 0)
									al.Add(new CustomPropertyDescriptor(ccol.Name, ccol.Caption, ccol.DataType, atts));
							}
						}
					}
				}
			}
			else
			{
				// Instance mode: all of the task's own properties, then every custom field column
				// that has a name and a caption, whether the column is visible or not.
				props = TypeDescriptor.GetProperties(value, attributes);
				foreach (PropertyDescriptor desc in props)
					al.Add(desc);

				Attribute[] emptyAttributes = new Attribute[] { };
				Attribute[] objectConverterAttributes = new Attribute[] {
            		new TypeConverterAttribute(typeof(ObjectConverter))
				};

				foreach (BaseColumn col in taskprj.View.Columns)
				{
					Attribute[] atts = emptyAttributes;
					CustomFieldColumn ccol = col as CustomFieldColumn;
					if (ccol != null)
					{
						if (ccol.Name.Length > 0 && ccol.Caption.Length > 0)
						{
							if (ccol.DataType == typeof(object))
								atts = objectConverterAttributes;

							al.Add(new CustomPropertyDescriptor(ccol.Name, ccol.Caption, ccol.DataType, atts));
						}
					}
				}
			}

			PropertyDescriptor[] res = new PropertyDescriptor[al.Count];
			al.CopyTo(res, 0);
			props = new PropertyDescriptorCollection(res);

			// Only instance mode is sorted. In column mode the column order is kept.
			if (!fieldsOnly)
				props = props.Sort(new string[] {
					"Name",
					"Mode",
					"Calendar",
					"FieldStyles",
					"BarStyles",
					"Duration",
					"DurationUnits",
					"Start",
					"Finish",
					"PercentComplete",
					"Deadline",
					"ConstraintType",
					"ConstraintDate",
					"Milestone",
					"Predecessors",
					"ResourceRefs",
					"Notes"});

			return props;
		}

		#endregion

		/// <summary>
		/// Wraps an existing BaseTask property descriptor under a different name and attributes,
		/// and reads and writes through the wrapped descriptor.
		/// </summary>
		private class StandardPropertyDescriptor : SimplePropertyDescriptor
		{
			PropertyDescriptor _pd;

			public StandardPropertyDescriptor(PropertyDescriptor pd, String caption, Attribute[] attributes)
				: base(pd.ComponentType, caption, pd.PropertyType, attributes)
			{
				_pd = pd;
			}

			public override object GetValue(object instance)
			{
				if (instance is BaseTask)
					return _pd.GetValue(instance);

				// Instances that are not tasks read as null and are ignored on write.
				return null;
			}

			public override void SetValue(object instance, object value)
			{
				if (instance is BaseTask)
				{
					// Equal values are skipped, so no command runs and no change event fires.
					if (!Object.Equals(_pd.GetValue(instance), value))
					{
						// Searches the task's runtime type for a non-public instance method with
						// this name. It receives the wrapped descriptor, the task and the new
						// value, and returns whether it applied the change.
						MethodInfo mi = instance.GetType().GetMethod("InvokeStandardPropertyChangeCommand", BindingFlags.NonPublic | BindingFlags.Instance);
						bool processed = false;
						if (mi != null)
							processed = (bool)mi.Invoke(instance, new object[] { _pd, instance, value });

						// When the method is absent or returns false, the value is set directly
						// through the wrapped descriptor.
						if (!processed)
						{
							_pd.SetValue(instance, value);
						}
						// Raised after either path, so listeners see the change.
						OnValueChanged(instance, EventArgs.Empty);
					}
				}
			}
		}

        /// <summary>
        /// Exposes a named custom field of a BaseTask as a property, with the column caption as its
        /// display name and the column data type as its type.
        /// </summary>
        private class CustomPropertyDescriptor : SimplePropertyDescriptor
        {
            string _name;

			public CustomPropertyDescriptor(string name, string caption, Type dataType, Attribute[] attributes)
				: base(typeof(BaseTask), caption, dataType, attributes)
            {
                _name = name;
            }

            public override object GetValue(object instance)
            {
                if (instance is BaseTask)
                    return ((BaseTask)instance).GetFieldValue(_name, null);

                return null;
            }

            public override void SetValue(object instance, object value)
            {
				BaseTask task = instance as BaseTask;
				if (task != null)
				{
					// Equal values are skipped, so no command or change event follows.
					if (!object.Equals(value, task.GetFieldValue(_name, null)))
					{
						// The task gets the first chance to apply the change as a command.
						// SetFieldValue is used only when that call returns false.
						if (!task.InvokeCustomPropertyChangeCommand(_name, value))
						{
							task.SetFieldValue(_name, value);
						}
						OnValueChanged(instance, EventArgs.Empty);
					}
				}
            }
        }
    }
}
