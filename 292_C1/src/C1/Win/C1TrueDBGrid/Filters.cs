// The grid's column filters and the check list of its value filter editor, which stand in no part under the grid's
// namespace (the flex grid's, 085, are its own): written from their callers (131's FilterHandler, C1DataColumn,
// ConditionFilterEditor, ValueFilterEditor). A condition filter holds two conditions joined by And or Or; a column
// filter holds a value filter and a condition filter, and a value passes when it passes both.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>A condition's test; the order is the condition editor's list (index 0: not set).</summary>
	internal enum ConditionOperator
	{
		NotSet,
		Equals,
		NotEquals,
		GreaterThan,
		LessThan,
		GreaterThanOrEqualTo,
		LessThanOrEqualTo,
		Contains,
		DoesNotContain,
		BeginsWith,
		EndsWith,
		/// <summary>The same as NotSet, the name the layout reader starts from.</summary>
		None = NotSet
	}

	/// <summary>One test of a condition filter: an operator and its parameter (and the text it was typed as).</summary>
	internal class Condition
	{
		private const StringComparison Comparison = StringComparison.OrdinalIgnoreCase;

		internal ConditionOperator Operator { get; set; }
		internal object Parameter { get; set; }
		/// <summary>The parameter as the user typed it.</summary>
		internal string ParameterText { get; set; }

		/// <summary>A condition tests only with an operator and a parameter.</summary>
		internal bool IsActive
		{
			get { return Parameter != null && Operator != ConditionOperator.NotSet; }
		}

		internal void Clear()
		{
			Operator = ConditionOperator.NotSet;
			Parameter = null;
			ParameterText = null;
		}

		/// <summary>Whether a value passes: an inactive condition passes everything, an empty value nothing.</summary>
		internal bool Apply(object value)
		{
			if (!IsActive)
				return true;
			if (value == null || value == DBNull.Value)
				return false;
			string text = value.ToString(), parm = Parameter.ToString();
			switch (Operator)
			{
				case ConditionOperator.Equals: return Compare(value, Parameter) == 0;
				case ConditionOperator.NotEquals: return Compare(value, Parameter) != 0;
				case ConditionOperator.GreaterThan: return Compare(value, Parameter) > 0;
				case ConditionOperator.LessThan: return Compare(value, Parameter) < 0;
				case ConditionOperator.GreaterThanOrEqualTo: return Compare(value, Parameter) >= 0;
				case ConditionOperator.LessThanOrEqualTo: return Compare(value, Parameter) <= 0;
				case ConditionOperator.Contains: return text.IndexOf(parm, Comparison) >= 0;
				case ConditionOperator.DoesNotContain: return text.IndexOf(parm, Comparison) < 0;
				case ConditionOperator.BeginsWith: return text.StartsWith(parm, Comparison);
				case ConditionOperator.EndsWith: return text.EndsWith(parm, Comparison);
			}
			return true;
		}

		/// <summary>Text compares as text; anything else in the value's type (the parameter converted to it).</summary>
		private static int Compare(object a, object b)
		{
			string s = a as string;
			if (s != null)
				return string.Compare(s, b.ToString(), Comparison);
			try
			{
				return ((IComparable)a).CompareTo(Convert.ChangeType(b, a.GetType()));
			}
			catch (Exception)
			{
				return string.Compare(a.ToString(), b.ToString(), Comparison);
			}
		}
	}

	/// <summary>Two conditions joined by And (the default) or Or.</summary>
	internal class ConditionFilter : IC1ColumnFilter
	{
		private readonly Condition _condition1 = new Condition();
		private readonly Condition _condition2 = new Condition();

		internal Condition Condition1 { get { return _condition1; } }
		internal Condition Condition2 { get { return _condition2; } }
		internal bool AndConditions { get; set; } = true;

		public bool IsActive
		{
			get { return _condition1.IsActive || _condition2.IsActive; }
		}

		public void Reset()
		{
			_condition1.Clear();
			_condition2.Clear();
			AndConditions = true;
		}

		/// <summary>One inactive condition leaves the other to decide; two join by And or Or.</summary>
		public bool Apply(object value)
		{
			if (!_condition1.IsActive)
				return _condition2.Apply(value);
			if (!_condition2.IsActive)
				return _condition1.Apply(value);
			bool r1 = _condition1.Apply(value), r2 = _condition2.Apply(value);
			return AndConditions ? r1 && r2 : r1 || r2;
		}

		public IC1ColumnFilterEditor GetEditor()
		{
			return new ConditionFilterEditor();
		}
	}

	/// <summary>A value filter and a condition filter together: a value passes when it passes both.</summary>
	internal class ColumnFilter : IC1ColumnFilter
	{
		private ValueFilter _valueFilter = new ValueFilter();
		private ConditionFilter _conditionFilter = new ConditionFilter();

		internal ValueFilter ValueFilter
		{
			get { return _valueFilter; }
			set { _valueFilter = value ?? new ValueFilter(); }
		}

		internal ConditionFilter ConditionFilter
		{
			get { return _conditionFilter; }
			set { _conditionFilter = value ?? new ConditionFilter(); }
		}

		public bool IsActive
		{
			get { return _valueFilter.IsActive || _conditionFilter.IsActive; }
		}

		public void Reset()
		{
			_valueFilter.Reset();
			_conditionFilter.Reset();
		}

		public bool Apply(object value)
		{
			return _valueFilter.Apply(value) && _conditionFilter.Apply(value);
		}

		public IC1ColumnFilterEditor GetEditor()
		{
			return new ColumnFilterEditor();
		}
	}

	internal delegate void C1ItemCheckEventHandler(object sender, C1ItemCheckEventArgs e);

	/// <summary>An item of the check list is about to change its check state.</summary>
	internal class C1ItemCheckEventArgs : EventArgs
	{
		internal C1ItemCheckEventArgs(int index, CheckState newValue, CheckState currentValue)
		{
			Index = index;
			NewValue = newValue;
			CurrentValue = currentValue;
		}

		internal int Index { get; private set; }
		internal CheckState NewValue { get; set; }
		internal CheckState CurrentValue { get; private set; }
	}

	/// <summary>
	/// The value filter editor's check list: items with check boxes (checked items may be bold) whose check
	/// changes are announced through ItemCheck; an item is found by its text.
	/// </summary>
	internal class C1ListBox : CheckedListBox
	{
		private bool m_boldCheckedItems = true;

		public C1ListBox()
		{
			CheckOnClick = true;
			base.ItemCheck += (s, e) => OnItemCheck(new C1ItemCheckEventArgs(e.Index, e.NewValue, e.CurrentValue));
		}

		/// <summary>Raised before an item's check state changes.</summary>
		internal new event C1ItemCheckEventHandler ItemCheck;

		protected virtual void OnItemCheck(C1ItemCheckEventArgs e)
		{
			if (ItemCheck != null)
				ItemCheck(this, e);
		}

		/// <summary>Whether the check boxes are shown (they always are here).</summary>
		internal bool ShowCheckBoxes { get; set; } = true;

		/// <summary>Whether checked items are drawn bold.</summary>
		internal bool BoldCheckedItems
		{
			get { return m_boldCheckedItems; }
			set { m_boldCheckedItems = value; Invalidate(); }
		}

		internal void AddItem(string text, bool check)
		{
			Items.Add(text, check);
		}

		/// <summary>Whether the item with this text is checked (false when there is none).</summary>
		internal bool IsItemChecked(string text)
		{
			int i = Items.IndexOf(text);
			return i >= 0 && GetItemChecked(i);
		}
	}
}
