/*
 * Holds serializable constraint definitions and turns them into per-rowset validators, and
 * converts between the System.Data row version and row state enums and their counterparts in this
 * library. ConstraintInfo carries an expression, an optional condition and the error text.
 * ConstraintValidatorCollection stores those infos, builds one ConstraintValidator per info on
 * Rebuild, and compiles them on RefreshAll. Each validator checks its condition and then its
 * expression against a row index, and throws ConstraintException when the expression is false.
 * Validators reflect stored infos only after Rebuild, and are compiled by RefreshAll.
 */
namespace C1.Data {
	using System;
	using System.Data;
	using System.Collections;
	using System.Xml.Serialization;
	using System.ComponentModel;

	//---------------------------------------------------------------------
	public class ConstraintInfo {
		private string _Expression = "";
		private string _Condition = "";
		private string _ErrorDescription = "";

		/// <summary>
		/// XmlAttribute writes the property as an attribute. DefaultValue lets XmlSerializer leave
		/// the attribute out when the value is the empty string, so an unset property produces no
		/// attribute.
		/// </summary>
		[XmlAttribute(), DefaultValue("")]
		public string Expression {
			get { return _Expression; }
			set { _Expression = value; }
		}

		/// <summary>
		/// An empty Condition means the constraint applies to every row. The validator reads
		/// Condition.Length, so Condition must not be null when a validator is built.
		/// </summary>
		[XmlAttribute(), DefaultValue("")]
		public string Condition {
			get { return _Condition; }
			set { _Condition = value; }
		}

		/// <summary>
		/// Becomes the message of the ConstraintException thrown when the expression evaluates to
		/// false.
		/// </summary>
		[XmlAttribute(), DefaultValue("")]
		public string ErrorDescription {
			get { return _ErrorDescription; }
			set { _ErrorDescription = value; }
		}
	}

	//---------------------------------------------------------------------
	public class ConstraintCollection : CollectionBase {
		/// <summary>
		/// Typed wrapper over CollectionBase.List. The indexer is read-only, so an item is replaced
		/// through Remove followed by Insert.
		/// </summary>
		public ConstraintInfo this[int index] {
			get { return (ConstraintInfo)List[index]; }
		}
		public void Add(ConstraintInfo constraint) {
			List.Add(constraint);
		}
		public void Insert(int index, ConstraintInfo constraint) {
			List.Insert(index, constraint);
		}
		public void Remove(ConstraintInfo constraint) {
			List.Remove(constraint);
		}
		public void CopyTo(ConstraintInfo[] ar, int index) {
			List.CopyTo(ar, index);
		}
		public int IndexOf(ConstraintInfo constraint) {
			return List.IndexOf(constraint);
		}
		/// <summary>
		/// IndexOf relies on the items' Equals. ConstraintInfo as shown does not override it, so
		/// membership is by reference.
		/// </summary>
		public bool Contains(ConstraintInfo constraint) {
			return IndexOf(constraint) >= 0;
		}
	}

	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	internal class ConstraintValidator {
		/// <summary>
		/// contextRow is the field the constraint is attached to, or null. Validate passes its
		/// public field, or null, to the exception.
		/// </summary>
		protected RowsetBase owner;
		protected RowsetField contextRow;
		protected RowExpression expressionEvaluator;
		protected RowExpression conditionEvaluator;
		protected bool isUpdateOnly;
		protected ConstraintInfo constraintInfo;

		//---------------------------------------------------------------------
		internal ConstraintValidator(RowsetBase rowset, RowsetField field, ConstraintInfo constraint, bool isUpdateOnly) {
			owner = rowset;
			contextRow = field;
			constraintInfo = constraint;
			this.isUpdateOnly = isUpdateOnly;
			TableExpression expr;
			// The expression is typed as bool so that EvaluateBool can read it.
			expr = new TableExpression(constraint.Expression, typeof(bool));

			// Only the main expression gets ForceEvaluation, because expr is replaced below.
			// isUpdateOnly has no effect on the condition.
			if (this.isUpdateOnly) {
				expr.ForceEvaluation(true);
			}

			expressionEvaluator = new RowExpression(expr, rowset);
			// With no Condition text, conditionEvaluator stays null. Refresh and Validate treat
			// that as a constraint that always applies.
			if (constraint.Condition.Length != 0) {
				expr = new TableExpression(constraint.Condition, typeof(bool));
				conditionEvaluator = new RowExpression(expr, rowset);
			}
		}

		//---------------------------------------------------------------------
		internal void Refresh() {
			// Compiles the expression and, when one exists, the condition. The null check matches
			// the constructor skipping an empty Condition.
			expressionEvaluator.Compile();
			if (conditionEvaluator != null) {
				conditionEvaluator.Compile();
			}
		}

		//---------------------------------------------------------------------
		internal void Validate(int row) {
			// Example: if the condition is false for row 7, Validate returns at once and the
			// expression is never checked for that row. The condition runs before the
			// empty-expression test, so it is evaluated even when the expression text is empty.
			if (conditionEvaluator != null && !conditionEvaluator.EvaluateBool(row)) {
				return;
			}
			if (expressionEvaluator.Expression().Length == 0) {
				return;
			}
			if (!expressionEvaluator.EvaluateBool(row)) {
				// The exception carries ErrorDescription, the owner's client table and, when a
				// field is set, that field's public form.
				throw new ConstraintException(constraintInfo.ErrorDescription, owner.GetClientTable(), contextRow == null? null : contextRow.PublicField());
			}
		}
}

	//---------------------------------------------------------------------
	internal class ConstraintValidatorCollection : CollectionBase {
		private RowsetBase rowset;
		private RowsetField field;
		protected bool isUpdateOnly;
		/// <summary>
		/// constraintInfos keeps the definitions, while the CollectionBase list holds the built
		/// validators. The two stay apart until Rebuild.
		/// </summary>
		System.Collections.ArrayList constraintInfos = new System.Collections.ArrayList();

		internal ConstraintValidatorCollection(RowsetBase rowset, RowsetField field, bool isUpdateOnly){
			this.rowset = rowset;
			this.field = field;
			this.isUpdateOnly = isUpdateOnly;
		}

		//---------------------------------------------------------------------
		internal void Rebuild() {
			// Clear empties only the validators, not constraintInfos. Each Rebuild therefore
			// yields one validator per info, in insertion order, and an info added twice yields
			// two validators.
			Clear();
			foreach (ConstraintInfo cinf in constraintInfos) {
				List.Add(new ConstraintValidator(rowset, field, cinf, isUpdateOnly));
			}
		}

		//---------------------------------------------------------------------
		internal void RefreshAll() {
			// optimize expressions
			foreach (ConstraintValidator validator in List) {
				validator.Refresh();
			}
		}

		public void AddConstraint(ConstraintInfo constraint) {
			// Only records the info. It has no validator until the next Rebuild.
			constraintInfos.Add(constraint);
		}

		internal System.Collections.IList GetValidators() {
			// Returns the live inner list rather than a copy, so a later Rebuild changes what the
			// caller holds.
			return List;
		}
	}

	//---------------------------------------------------------------------
	internal class RowEnumConverter {
		/// <summary>
		/// Maps the four DataRowVersion values one to one. Any other value falls back to Current.
		/// </summary>
		internal static DataRowVersionEnum ToRowVersionEnum(System.Data.DataRowVersion version) {
			switch (version) {
			case System.Data.DataRowVersion.Current:
				return DataRowVersionEnum.Current;
			case System.Data.DataRowVersion.Default:
				return DataRowVersionEnum.Default;
			case System.Data.DataRowVersion.Original:
				return DataRowVersionEnum.Original;
			case System.Data.DataRowVersion.Proposed:
				return DataRowVersionEnum.Proposed;
			default:
				return DataRowVersionEnum.Current;
			}
		}

		/// <summary>
		/// Inverse of ToRowVersionEnum, with the same fallback to Current.
		/// </summary>
		internal static System.Data.DataRowVersion ToDataRowVersion(DataRowVersionEnum version) {
			switch (version) {
			case DataRowVersionEnum.Current:
				return System.Data.DataRowVersion.Current;
			case DataRowVersionEnum.Default:
				return System.Data.DataRowVersion.Default;
			case DataRowVersionEnum.Original:
				return System.Data.DataRowVersion.Original;
			case DataRowVersionEnum.Proposed:
				return System.Data.DataRowVersion.Proposed;
			default:
				return System.Data.DataRowVersion.Current;
			}
		}

		//---------------------------------------------------------------------
		internal static DataRowStateEnum ToRowStateEnum(System.Data.DataRowState state) {
			// Each flag is tested on its own, so combinations carry over: Added|Modified yields
			// the Added and Modified bits of DataRowStateEnum. Bits outside the five tested flags
			// are dropped, and zero yields zero.
			int ret = 0;
			if ((state & System.Data.DataRowState.Unchanged) != 0) {
				ret |= (int)DataRowStateEnum.Unchanged;
			}
			if ((state & System.Data.DataRowState.Added) != 0) {
				ret |= (int)DataRowStateEnum.Added;
			}
			if ((state & System.Data.DataRowState.Deleted) != 0) {
				ret |= (int)DataRowStateEnum.Deleted;
			}
			if ((state & System.Data.DataRowState.Detached) != 0) {
				ret |= (int)DataRowStateEnum.Detached;
			}
			if ((state & System.Data.DataRowState.Modified) != 0) {
				ret |= (int)DataRowStateEnum.Modified;
			}
			return (DataRowStateEnum)ret;
		}

		//---------------------------------------------------------------------
		internal static System.Data.DataRowState ToDataRowState(DataRowStateEnum state) {
			// Reverse of ToRowStateEnum, using the same per-flag rule.
			int ret = 0;
			if ((state & DataRowStateEnum.Unchanged) != 0) {
				ret |= (int)System.Data.DataRowState.Unchanged;
			}
			if ((state & DataRowStateEnum.Added) != 0) {
				ret |= (int)System.Data.DataRowState.Added;
			}
			if ((state & DataRowStateEnum.Deleted) != 0) {
				ret |= (int)System.Data.DataRowState.Deleted;
			}
			if ((state & DataRowStateEnum.Detached) != 0) {
				ret |= (int)System.Data.DataRowState.Detached;
			}
			if ((state & DataRowStateEnum.Modified) != 0) {
				ret |= (int)System.Data.DataRowState.Modified;
			}
			return (System.Data.DataRowState)ret;
		}
	}
}
