// The Gantt view's filter definition and the filters its menus apply that no part declares, written from their
// callers (RenvaLin.ObjectModel.cs, RenvaLin.PublicMethods.cs, RenvaLin.PrivateMethods.cs, RenvaLin.cs, FilterApplier, Operations.cs'
// ChangeFilterCommand, ChangeAdvancedFiltersCommand, ChangeFilterConditionsCommand, the filter menu handlers).
// GridFilterController is the view's FilterApplier under the name and short members the view uses.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.RenvaLin
{
	/// <summary>The filter applied to the view's tasks, the user's advanced filters and whether summary rows of passing
	/// tasks stay visible.</summary>
	public class FilterDefinition
	{
		readonly RenvaLin _view;
		readonly AdvancedFilterCollection _items = new AdvancedFilterCollection();
		BaseTaskFilter _currentFilter;
		bool _showRelatedSummaryRows;

		internal FilterDefinition(RenvaLin view)
		{
			_view = view;
		}

		/// <summary>Gets or sets the filter in use (null shows every task).</summary>
		[Browsable(false)]
		public BaseTaskFilter CurrentFilter
		{
			get { return _currentFilter; }
			set
			{
				_currentFilter = value;
				if (value != null)
					value.Initialize(_view);
			}
		}

		/// <summary>The advanced filters the user defined.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AdvancedFilterCollection Items
		{
			get { return _items; }
		}

		/// <summary>Gets or sets whether the summary rows of the tasks that pass the filter stay visible.</summary>
		[DefaultValue(false)]
		public bool ShowRelatedSummaryRows
		{
			get { return _showRelatedSummaryRows; }
			set
			{
				if (_showRelatedSummaryRows != value)
				{
					_showRelatedSummaryRows = value;
					if (ShowRelatedSummaryRowsChanged != null)
						ShowRelatedSummaryRowsChanged(this, EventArgs.Empty);
				}
			}
		}

		internal event EventHandler ShowRelatedSummaryRowsChanged;

		internal void SaveSection(XmlWriter writer, string nodeName)
		{
			if (_currentFilter == null && _items.Count == 0 && !_showRelatedSummaryRows)
				return;
			writer.WriteStartElement(nodeName);
			XmlAttributeHelper.WriteAttribute(writer, "showRelatedSummaryRows", _showRelatedSummaryRows, false);
			foreach (AdvancedFilter filter in _items)
				filter.Save(writer, filter.NodeName);
			if (_currentFilter != null)
			{
				writer.WriteStartElement("currentFilter");
				_currentFilter.Save(writer, _currentFilter.NodeName);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>Loads the section SaveSection wrote (nothing when the node is missing).</summary>
		internal void c(XmlNode node)
		{
			_items.Clear();
			_currentFilter = null;
			if (node == null)
				return;
			ShowRelatedSummaryRows = XmlAttributeHelper.ReadAttribute(node, "showRelatedSummaryRows", false);
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType != XmlNodeType.Element)
					continue;
				if (child.Name == "currentFilter")
				{
					foreach (XmlNode f in child.ChildNodes)
						if (f.NodeType == XmlNodeType.Element)
						{
							BaseTaskFilter filter = CreateFilter(f.Name);
							if (filter != null)
							{
								filter.Load(f);
								CurrentFilter = filter;
							}
						}
				}
				else if (child.Name == "advancedFilter")
				{
					AdvancedFilter filter = new AdvancedFilter();
					filter.Load(child);
					_items.Add(filter);
				}
			}
		}

		static BaseTaskFilter CreateFilter(string nodeName)
		{
			switch (nodeName)
			{
				case "completedTasks": return new CompletedTasksFilter();
				case "incompleteTasks": return new IncompleteTasksFilter();
				case "milestoneTasks": return new MilestoneTasksFilter();
				case "summaryTasks": return new SummaryTasksFilter();
				case "durationOnlyTasks": return new DurationOnlyTasksFilter();
				case "dateRange": return new DateRangeFilter();
				case "lateTasks": return new LateTasksFilter();
				case "usingResource": return new UsingResourceFilter();
				case "advancedFilter": return new AdvancedFilter();
			}
			return null;
		}
	}

	/// <summary>The user's advanced filters.</summary>
	public class AdvancedFilterCollection : Collection<AdvancedFilter>
	{
	}

	/// <summary>Applies the view's filter to its tasks: FilterApplier under the names the view calls it by.</summary>
	internal class GridFilterController : FilterApplier
	{
		public GridFilterController(RenvaLin view) : base(view)
		{
		}

		/// <summary>Tells the handler each time the filter was applied.</summary>
		internal void b(EventHandler handler)
		{
			FilterApplied += handler;
		}

		/// <summary>Applies the current filter now.</summary>
		internal void b()
		{
			ApplyFilter();
		}

		/// <summary>The tasks changed: the filter is applied again.</summary>
		internal void SetDirty()
		{
			ApplyFilter();
		}
	}

	/// <summary>The editor of a filter's settings.</summary>
	internal interface ITaskFilterEditor
	{
		void Initialize(RenvaLin ownerView, BaseTaskFilter taskFilter);
		DialogResult ShowDialog(IWin32Window owner);
	}

	/// <summary>Asks for the range of a DateRangeFilter.</summary>
	internal class DateRangeFilterEditor : Form, ITaskFilterEditor
	{
		readonly DateTimePicker _start = new DateTimePicker();
		readonly DateTimePicker _end = new DateTimePicker();
		DateRangeFilter _filter;

		public DateRangeFilterEditor()
		{
			Text = "Date Range";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(260, 110);
			_start.SetBounds(10, 10, 240, 20);
			_end.SetBounds(10, 40, 240, 20);
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			ok.SetBounds(94, 75, 75, 23);
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			cancel.SetBounds(175, 75, 75, 23);
			Controls.AddRange(new Control[] { _start, _end, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public void Initialize(RenvaLin ownerView, BaseTaskFilter taskFilter)
		{
			_filter = (DateRangeFilter)taskFilter;
			Font = ownerView.CreateDefaultFont();
			_start.Value = _filter.StartRange == DateTime.MinValue ? DateTime.Today : _filter.StartRange;
			_end.Value = _filter.EndRange == DateTime.MinValue ? DateTime.Today : _filter.EndRange;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			if (DialogResult == DialogResult.OK && _filter != null)
			{
				_filter.StartRange = _start.Value.Date;
				_filter.EndRange = _end.Value.Date.AddDays(1).AddTicks(-1);
			}
		}
	}

	/// <summary>Gets the tasks that are not complete and finish after their deadline or before today.</summary>
	public class LateTasksFilter : BaseTaskFilter
	{
		public override bool ApplyFilter(BaseTask task)
		{
			if (task.PercentComplete >= 1)
				return false;
			DateTime? finish = task.GetBoundaryFinish();
			if (!finish.HasValue)
				return false;
			if (task.Deadline.HasValue && finish.Value > task.Deadline.Value)
				return true;
			return finish.Value < DateTime.Today;
		}

		internal override string NodeName
		{
			get { return "lateTasks"; }
		}

		public override object Clone()
		{
			return new LateTasksFilter() { ID = ID };
		}
	}

	/// <summary>Gets the tasks that a resource is assigned to.</summary>
	public class UsingResourceFilter : BaseTaskFilter
	{
		int _resourceID = -1;

		public UsingResourceFilter()
		{
		}

		public UsingResourceFilter(int resourceID)
		{
			_resourceID = resourceID;
		}

		/// <summary>Gets or sets the ID of the resource.</summary>
		public int ResourceID
		{
			get { return _resourceID; }
			set { _resourceID = value; }
		}

		public override bool ApplyFilter(BaseTask task)
		{
			foreach (ResourceRef rr in task.ResourceRefs)
				if (rr.ResourceID == _resourceID)
					return true;
			return false;
		}

		internal override string NodeName
		{
			get { return "usingResource"; }
		}

		public override object Clone()
		{
			return new UsingResourceFilter(_resourceID) { ID = ID };
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlAttributeHelper.WriteAttribute(writer, "resourceID", _resourceID, -1);
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			_resourceID = XmlAttributeHelper.ReadInt(node, "resourceID", -1);
		}
	}

	/// <summary>How a condition compares a task's field with its value.</summary>
	public enum FilterOperator
	{
		Equals, NotEquals, GreaterThan, GreaterThanOrEqual, LessThan, LessThanOrEqual, Contains, DoesNotContain
	}

	/// <summary>One condition of an advanced filter: a task property compared with a value.</summary>
	public class ConditionTaskFilter : BaseTaskFilter
	{
		string _field = "Name";
		FilterOperator _operator;
		string _value = string.Empty;

		public ConditionTaskFilter()
		{
		}

		public ConditionTaskFilter(string field, FilterOperator op, string value)
		{
			_field = field;
			_operator = op;
			_value = value ?? string.Empty;
		}

		/// <summary>The name of the task property compared.</summary>
		public string Field { get { return _field; } set { _field = value; } }

		public FilterOperator Operator { get { return _operator; } set { _operator = value; } }

		/// <summary>The value compared with, as text in the invariant culture.</summary>
		public string Value { get { return _value; } set { _value = value ?? string.Empty; } }

		public override bool ApplyFilter(BaseTask task)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(task)[_field];
			if (pd == null)
				return false;
			object fieldValue = pd.GetValue(task);
			if (_operator == FilterOperator.Contains || _operator == FilterOperator.DoesNotContain)
			{
				string text = Convert.ToString(fieldValue, CultureInfo.InvariantCulture) ?? string.Empty;
				bool contains = text.IndexOf(_value, StringComparison.OrdinalIgnoreCase) >= 0;
				return _operator == FilterOperator.Contains ? contains : !contains;
			}
			int cmp = Compare(fieldValue, pd.PropertyType);
			switch (_operator)
			{
				case FilterOperator.Equals: return cmp == 0;
				case FilterOperator.NotEquals: return cmp != 0;
				case FilterOperator.GreaterThan: return cmp > 0;
				case FilterOperator.GreaterThanOrEqual: return cmp >= 0;
				case FilterOperator.LessThan: return cmp < 0;
				default: return cmp <= 0;
			}
		}

		// Compares the field's value with the condition's value read as the property's type (text when it does not read).
		int Compare(object fieldValue, Type type)
		{
			Type t = Nullable.GetUnderlyingType(type) ?? type;
			if (fieldValue == null)
				return _value.Length == 0 ? 0 : -1;
			try
			{
				object other = t.IsEnum ? Enum.Parse(t, _value, true) : Convert.ChangeType(_value, t, CultureInfo.InvariantCulture);
				IComparable c = fieldValue as IComparable;
				if (c != null)
					return c.CompareTo(other);
			}
			catch (FormatException) { }
			catch (InvalidCastException) { }
			catch (ArgumentException) { }
			return string.Compare(Convert.ToString(fieldValue, CultureInfo.InvariantCulture), _value, StringComparison.OrdinalIgnoreCase);
		}

		internal override string NodeName
		{
			get { return "condition"; }
		}

		public override object Clone()
		{
			return new ConditionTaskFilter(_field, _operator, _value) { ID = ID };
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlAttributeHelper.WriteAttribute(writer, "field", _field, "Name");
			XmlAttributeHelper.WriteAttribute(writer, "operator", _operator, FilterOperator.Equals);
			XmlAttributeHelper.WriteAttribute(writer, "value", _value, string.Empty);
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			_field = XmlAttributeHelper.ReadAttribute(node, "field", "Name");
			_operator = XmlAttributeHelper.ReadAttribute(node, "operator", FilterOperator.Equals);
			_value = XmlAttributeHelper.ReadAttribute(node, "value", string.Empty);
		}
	}

	/// <summary>A named filter that a task passes when it meets every condition.</summary>
	public class AdvancedFilter : BaseTaskFilter
	{
		string _name;
		List<ConditionTaskFilter> _conditions = new List<ConditionTaskFilter>();

		public AdvancedFilter()
		{
		}

		public AdvancedFilter(string name, List<ConditionTaskFilter> conditions)
		{
			_name = name;
			if (conditions != null)
				_conditions.AddRange(conditions);
		}

		public string Name { get { return _name; } set { _name = value; } }

		public List<ConditionTaskFilter> Conditions
		{
			get { return _conditions; }
		}

		internal void SetConditions(string name, ICollection<ConditionTaskFilter> conditions)
		{
			_name = name;
			_conditions = new List<ConditionTaskFilter>(conditions);
		}

		public override bool ApplyFilter(BaseTask task)
		{
			foreach (ConditionTaskFilter c in _conditions)
				if (!c.ApplyFilter(task))
					return false;
			return true;
		}

		internal override string NodeName
		{
			get { return "advancedFilter"; }
		}

		public override object Clone()
		{
			List<ConditionTaskFilter> conditions = new List<ConditionTaskFilter>();
			foreach (ConditionTaskFilter c in _conditions)
				conditions.Add((ConditionTaskFilter)c.Clone());
			return new AdvancedFilter(_name, conditions) { ID = ID };
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlAttributeHelper.WriteAttribute(writer, "name", _name ?? string.Empty, string.Empty);
		}

		internal override void SaveElements(XmlWriter writer)
		{
			foreach (ConditionTaskFilter c in _conditions)
				c.Save(writer, c.NodeName);
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			_name = XmlAttributeHelper.ReadAttribute(node, "name", string.Empty);
		}

		internal override void LoadElements(XmlNode node)
		{
			_conditions.Clear();
			foreach (XmlNode child in node.ChildNodes)
				if (child.NodeType == XmlNodeType.Element && child.Name == "condition")
				{
					ConditionTaskFilter c = new ConditionTaskFilter();
					c.Load(child);
					_conditions.Add(c);
				}
		}
	}
}
