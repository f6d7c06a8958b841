// The grid columns of the Gantt view, written from their callers (no part declares them): a
// TaskPropertyColumn shows a property of the task (its ID is minus the property's value, which is how bar
// texts and field styles name it), a CustomFieldColumn a custom field value of the task (a positive random ID,
// a name, a data type and a format). The view keeps them in its ColumnCollection and saves it as "columns".
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	// The task properties a column can show (the values up to Notes are those of StyleField).
	public enum TaskProperty
	{
		/// <summary>
		/// The numeric values count from None at 0, so Name is 1, Duration 3, Start 5 and ID 15;
		/// TaskPropertyColumn negates them to build its column ID.
		/// </summary>
		None, Name, Mode, Duration, DurationUnits, Start, Finish, ConstraintType, ConstraintDate, PercentComplete,
		ResourceNames, Notes, Predecessors, Deadline, Calendar, ID
	}

	/// <summary>
	/// Each setter raises PropertyChanged only when the stored value really changes, so setting a
	/// property to its current value fires nothing.
	/// </summary>
	public abstract class BaseColumn : INotifyPropertyChanged
	{
		string _caption = string.Empty;
		bool _visible = true;
		int _width = 100;
		HorizontalAlignment _textAlign = HorizontalAlignment.Left;
		/// <summary>
		/// Stays null until ColumnCollection.InsertItem hands the column its view through SetView.
		/// </summary>
		RenvaLin _view;

		// The column editor copies a column's ID to its clone (ColumnCollectionEditor).
		[Browsable(false)]
		public abstract int ID { get; internal set; }

		[C1Description("BaseColumn.Caption", "Specifies the column caption.")]
		public virtual string Caption
		{
			get { return _caption; }
			set
			{
				// A null caption is stored as the empty string, so Caption and ToString never
				// return null.
				value = value ?? string.Empty;
				if (_caption != value)
				{
					_caption = value;
					OnPropertyChanged("Caption");
				}
			}
		}

		[C1Description("BaseColumn.Visible", "Indicates whether the column is visible.")]
		[DefaultValue(true)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					OnPropertyChanged("Visible");
				}
			}
		}

		[C1Description("BaseColumn.Width", "Specifies the column width.")]
		[DefaultValue(100)]
		public int Width
		{
			get { return _width; }
			set
			{
				if (_width != value)
				{
					_width = value;
					OnPropertyChanged("Width");
				}
			}
		}

		[C1Description("BaseColumn.TextAlign", "Specifies the alignment of the column's text.")]
		[DefaultValue(HorizontalAlignment.Left)]
		public HorizontalAlignment TextAlign
		{
			get { return _textAlign; }
			set
			{
				if (_textAlign != value)
				{
					_textAlign = value;
					OnPropertyChanged("TextAlign");
				}
			}
		}

		[Browsable(false)]
		public RenvaLin View
		{
			get { return _view; }
		}

		internal void SetView(RenvaLin view)
		{
			_view = view;
		}

		/// <summary>
		/// Each value is passed with the same default that ReadXml uses for it, so the two methods
		/// must keep their attribute names and defaults in step.
		/// </summary>
		internal virtual void WriteXml(XmlWriter writer)
		{
			writer.WriteAttribute("caption", _caption, string.Empty);
			writer.WriteAttribute("visible", _visible, true);
			writer.WriteAttribute("width", _width, 100);
			writer.WriteAttribute("textAlign", _textAlign, HorizontalAlignment.Left);
		}

		/// <summary>
		/// Reads through the public setters, so each value that differs from the current one raises
		/// PropertyChanged while loading.
		/// </summary>
		internal virtual void ReadXml(XmlNode node)
		{
			Caption = node.ReadAttribute("caption", string.Empty);
			Visible = node.ReadAttribute("visible", true);
			Width = node.ReadAttribute("width", 100);
			TextAlign = node.ReadAttribute("textAlign", HorizontalAlignment.Left);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Gives the caption as the column's display text, which is empty for a new column with no
		/// property set.
		/// </summary>
		public override string ToString()
		{
			return _caption;
		}
	}

	public class TaskPropertyColumn : BaseColumn
	{
		TaskProperty _property;

		[C1Description("TaskPropertyColumn.Property", "Specifies the task property shown in the column.")]
		[DefaultValue(TaskProperty.None)]
		public TaskProperty Property
		{
			get { return _property; }
			set
			{
				if (_property != value)
				{
					// A caption that still names the old property follows the new one.
					if (Caption.Length == 0 || Caption == GetDefaultCaption(_property))
						Caption = GetDefaultCaption(value);
					// Set after the caption check, so that check compared the caption with the old
					// property's default. For example, a column showing Duration with the default
					// Duration caption that switches to Start gets the Start caption, while a
					// caption the user typed stays as it is.
					_property = value;
					OnPropertyChanged("Property");
				}
			}
		}

		public override int ID
		{
			// The ID is the property's value negated. Duration (3) gives -3, and setting ID to -5
			// selects Start through the Property setter, so its caption rule applies too.
			get { return -(int)_property; }
			internal set { Property = (TaskProperty)(-value); }
		}

		/// <summary>The caption goes back to the property's default caption.</summary>
		internal void ResetCaption()
		{
			Caption = GetDefaultCaption(_property);
		}

		/// <summary>
		/// Values with no case of their own, such as TaskProperty.ID, fall to the default branch
		/// and use the enum name, here "ID".
		/// </summary>
		internal static string GetDefaultCaption(TaskProperty property)
		{
			switch (property)
			{
				case TaskProperty.None: return string.Empty;
				case TaskProperty.Name: return Strings.TaskProperty.TaskName;
				case TaskProperty.Mode: return Strings.TaskProperty.TaskMode;
				case TaskProperty.Duration: return Strings.TaskProperty.Duration;
				case TaskProperty.DurationUnits: return Strings.TaskProperty.DurationUnits;
				case TaskProperty.Start: return Strings.TaskProperty.Start;
				case TaskProperty.Finish: return Strings.TaskProperty.Finish;
				case TaskProperty.ConstraintType: return Strings.TaskProperty.ConstraintType;
				case TaskProperty.ConstraintDate: return Strings.TaskProperty.ConstraintDate;
				case TaskProperty.PercentComplete: return Strings.TaskProperty.PercentComplete;
				case TaskProperty.ResourceNames: return Strings.TaskProperty.ResourceNames;
				case TaskProperty.Notes: return Strings.TaskProperty.Notes;
				case TaskProperty.Predecessors: return Strings.TaskProperty.Predecessors;
				case TaskProperty.Deadline: return Strings.TaskProperty.Deadline;
				case TaskProperty.Calendar: return Strings.TaskProperty.Calendar;
				default: return property.ToString();
			}
		}

		internal override void WriteXml(XmlWriter writer)
		{
			writer.WriteAttribute("property", _property, TaskProperty.None);
			base.WriteXml(writer);
		}

		internal override void ReadXml(XmlNode node)
		{
			// Writes the field directly, so neither the caption rule nor PropertyChanged runs for
			// the property. The caption then comes from the XML in base.ReadXml.
			_property = node.ReadAttribute("property", TaskProperty.None);
			base.ReadXml(node);
		}
	}

	/// <summary>
	/// Unlike TaskPropertyColumn, its ID is stored rather than derived, and it is a positive
	/// number, which keeps it apart from the negative property IDs.
	/// </summary>
	public class CustomFieldColumn : BaseColumn
	{
		/// <summary>
		/// Each new instance draws its own random positive ID, and ReadXml keeps that ID when the
		/// node has no "id" attribute.
		/// </summary>
		int _id = GanttHelpers.NextRandomPositive();
		string _name = string.Empty;
		Type _dataType = typeof(string);
		string _format = string.Empty;

		public override int ID
		{
			get { return _id; }
			internal set { _id = value; }
		}

		internal void SetID(int id)
		{
			_id = id;
		}

		// The name of the task's field value the column shows.
		[C1Description("CustomFieldColumn.Name", "Specifies the name of the custom field.")]
		public string Name
		{
			get { return _name; }
			set
			{
				value = value ?? string.Empty;
				if (_name != value)
				{
					_name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		[C1Description("CustomFieldColumn.DataType", "Specifies the data type of the custom field.")]
		[TypeConverter(typeof(ColumnDataTypeConverter))]
		public Type DataType
		{
			get { return _dataType; }
			set
			{
				// A null type falls back to string, matching the field's initial value.
				value = value ?? typeof(string);
				if (_dataType != value)
				{
					_dataType = value;
					OnPropertyChanged("DataType");
				}
			}
		}

		[C1Description("CustomFieldColumn.Format", "Specifies the format of the custom field values.")]
		[DefaultValue("")]
		public string Format
		{
			get { return _format; }
			set
			{
				value = value ?? string.Empty;
				if (_format != value)
				{
					_format = value;
					OnPropertyChanged("Format");
				}
			}
		}

		// The task property the custom field adds to the task's properties (TaskConverter, Task's type
		// descriptor).
		[Browsable(false)]
		internal PropertyDescriptor PropertyDescriptor
		{
			// An empty name yields no descriptor. Any other name builds a new descriptor on each
			// read from the current name and data type.
			get { return _name.Length == 0 ? null : new CustomTaskPropertyDescriptor(_name, _dataType); }
		}

		internal override void WriteXml(XmlWriter writer)
		{
			writer.WriteAttribute("id", _id, 0);
			writer.WriteAttribute("name", _name, string.Empty);
			// Only the type's full name is saved, and ReadXml resolves it with Type.GetType; a
			// name that cannot be resolved loads as string.
			writer.WriteAttribute("dataType", _dataType.FullName, typeof(string).FullName);
			writer.WriteAttribute("format", _format, string.Empty);
			base.WriteXml(writer);
		}

		internal override void ReadXml(XmlNode node)
		{
			// The ID is assigned to the field directly, and the current ID serves as the default.
			_id = node.ReadAttribute("id", _id);
			Name = node.ReadAttribute("name", string.Empty);
			DataType = Type.GetType(node.ReadAttribute("dataType", typeof(string).FullName)) ?? typeof(string);
			Format = node.ReadAttribute("format", string.Empty);
			base.ReadXml(node);
		}
	}

	/// <summary>
	/// Every column added to this list is tied to the view that owns it.
	/// </summary>
	[ListBindable(false)]
	public class ColumnCollection : BindingList<BaseColumn>
	{
		readonly RenvaLin _view;

		internal ColumnCollection(RenvaLin view)
		{
			_view = view;
		}

		/// <summary>
		/// BindingList routes both Add and Insert through this override, so each inserted column
		/// gets the view before it joins the list.
		/// </summary>
		protected override void InsertItem(int index, BaseColumn item)
		{
			item.SetView(_view);
			base.InsertItem(index, item);
		}

		internal void WriteXml(XmlWriter writer, string name)
		{
			writer.WriteStartElement(name);
			foreach (BaseColumn column in Items)
			{
				// The element name follows the runtime type, and any column that is not a
				// CustomFieldColumn is written as "taskPropertyColumn". Method a relies on these
				// two names to pick the class to create.
				writer.WriteStartElement(column is CustomFieldColumn ? "customFieldColumn" : "taskPropertyColumn");
				column.WriteXml(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		// Reads what WriteXml wrote; a missing node leaves the columns as they are.
		internal void a(XmlNode node)
		{
			if (node == null)
				return;
			// Existing columns are dropped only when a node is present, and each rebuilt column is
			// added through InsertItem, so it gets the view again.
			Clear();
			foreach (XmlNode child in node.ChildNodes)
			{
				BaseColumn column = null;
				// Child nodes that are not elements, or whose names match neither column kind, are
				// skipped without an error.
				if (child.NodeType == XmlNodeType.Element && child.Name == "customFieldColumn")
					column = new CustomFieldColumn();
				else if (child.NodeType == XmlNodeType.Element && child.Name == "taskPropertyColumn")
					column = new TaskPropertyColumn();
				if (column != null)
				{
					column.ReadXml(child);
					Add(column);
				}
			}
		}
	}
}
