using System;
using System.ComponentModel;

using C1.Win.TreeView.Localization;

using C1.Win.C1Themes;

using System.Drawing.Design;

namespace C1.Win.TreeView
{
	/// <summary>
	/// Specifies the behavior of expression editing for a single column in this instance of the <see cref="C1TreeView"/> class.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ExpressionInfo
	{
		private C1TreeColumn _column;
		/// <summary>
		/// One entry per node level. When _extended is set, the last entry also covers every deeper
		/// level.
		/// </summary>
		private bool[] _allowEdit;
		private bool _extended;

		private string[] _expressions;
		/// <summary>
		/// Gets or sets a value indicating the ability to remove node level expression.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ExpressionInfo.AllowDelete", "Gets or sets a value indicating the ability to remove node level expression.")]
		[DefaultValue(true)]
		public bool AllowDelete {get;set;} = true;
		/// <summary>
		/// Gets or sets a value indicating the ability to add new expression for node level.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ExpressionInfo.AllowAddNew", "Gets or sets a value indicating the ability to add new expression for node level.")]
		[DefaultValue(true)]
		public bool AllowAddNew {get;set;} = true;

		/// <summary>
		/// Column-bound form: nothing is editable and the last entry is not extended until set.
		/// </summary>
		internal ExpressionInfo(C1TreeColumn column)
		{
			_column = column;
		}

		/// <summary>
		/// No column is attached, so TreeModel is null and the setters notify no one. Level 0 is
		/// editable and extends to all deeper levels.
		/// </summary>
		internal ExpressionInfo(string[] expressions)
		{
			_expressions = expressions;

			AllowDelete =true;
			AllowAddNew = true;
			
			_allowEdit = new bool[1];
			_allowEdit[0] = true;
			_extended = true;
		}
		/// <summary>
		/// Gets or sets whether the expressions of this column can be edited by clicking on
		/// the <see cref="GlyphType.ExpressionEditor"/> icon in the column header.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ExpressionInfo.AllowEdit", "Gets or sets whether the expressions of this column can be edited by clicking on the ExpressionEditor icon in the column header.")]
		[DefaultValue(null)]
		public bool[] AllowEdit {
			get {
				return _allowEdit;
			}
			set {
				// Only a new array instance counts as a change; editing elements of the current
				// array triggers no update.
				if (_allowEdit != value) {
					_allowEdit = value;

					TreeModel tm = TreeModel;
					// The model reference check runs only when at least one level is editable.
					if (IsEditable && tm != null) {
						tm.CheckExpressionReference();
					}

					if (_column != null) {
						_column.OnAllowExpressionEditingChanged(EventArgs.Empty);
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the expressions for column.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ExpressionInfo.Expressions", "Gets or sets the expressions for column.")]
		[DefaultValue(null)]
		[Editor("C1.Win.C1TreeView.Design.ExpressionEditorUITypeEditor, C1.Win.TreeView.4.Design", typeof(UITypeEditor)) ]
		public string[] Expressions {
			get {
				return _expressions;
			}
			set {
				// Compared by reference, as with AllowEdit.
				if (_expressions != value) {
					_expressions = value;

					TreeModel tm = TreeModel;
					if (tm != null) {
						tm.UpdateExpression(_column);
					}

					if (_column != null) {
						_column.OnExpressionChanged (EventArgs.Empty);
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the value indicating whether the last expression 
		/// expand to all subsequent levels of the TreeView even if
		/// the expression is not defined for them.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ExpressionInfo.ExpandLastExpression", "Gets or sets the value indicating whether the last expression expand to all subsequent levels of the TreeView even if the expression is not defined for them.")]
		[DefaultValue(false)]
		public bool ExpandLastExpression {
			get {
				return _extended;
			}
			set {
				// Changing this raises no event and does not update the model.
				if (_extended!=value) {
					_extended = value;
				}
			}
		}

		internal C1TreeColumn Column {
			get {
				return _column;
			}
		}

		/// <summary>
		/// Returns -1 when AllowEdit is null or has no true entry.
		/// </summary>
		internal int FirstEditableExpressionLevel {
			get {
				if (_allowEdit != null) {
					for (int i = 0; i < _allowEdit.Length; i++) {
						if (_allowEdit[i]) return i;
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// The extra count stands for the deeper levels covered by an extended last entry. Example:
		/// {false, true} extended gives 1 + 1 = 2; not extended gives 1.
		/// </summary>
		internal int EditableExpressionCount {
			get {
				int count = 0;
				if (_allowEdit != null) {
					foreach (bool b in _allowEdit) {
						if (b) count++;
					}
					if (_allowEdit.Length > 0
						&& _allowEdit[_allowEdit.Length - 1]
						&& _extended) {
						count++;
					}
				}
				return count;
			}
		}

		internal bool IsEditable {
			get {
				if (_allowEdit != null) {
					foreach (bool b in _allowEdit) {
						if (b) return true;
					}
				}
				return false;
			}
		}

		private TreeModel TreeModel {
			get {
				if (_column != null) {
					// Dataview is TreeModel only for data-bound Column
					C1TreeColumnCollection columns = _column.Parent;
					if (columns != null) {
						return columns.TreeModel;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Levels past the array use the last entry only when extended. Example: {false, true} at
		/// level 5 gives true if extended, false if not. Null or negative gives false.
		/// </summary>
		internal bool IsEditableExpression(int idx) {
			// checks whether the connected expression can be edited

			if ((_allowEdit == null) || (idx < 0)) {
				return false;
			}

			if (_allowEdit.Length <= idx) {
				return _extended && _allowEdit.Length > 0 && _allowEdit[_allowEdit.Length - 1];
			} else {
				return _allowEdit[idx];
			}
		}

		/// <summary>
		/// True whenever any setting differs from what Reset restores.
		/// </summary>
		internal bool ShouldSerialize() {
			return (_allowEdit != null) || (_expressions != null) || _extended || !AllowDelete || !AllowAddNew;
		}

		/// <summary>
		/// Uses the property setters, so the model and the column are notified of the cleared
		/// values.
		/// </summary>
		internal void Reset() {
			AllowEdit = null;
			Expressions = null;
			ExpandLastExpression = false;
			AllowDelete = true;
			AllowAddNew = true;
		}
	}
}
