using System;
using System.Collections;
using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.Data
{
	/// <summary>
	/// Represents a single constraint in a <see cref="ConstraintCollection"/>.
    /// </summary>
	public class ConstraintInfo
	{
		/// <summary>
		/// All three strings start as empty strings rather than null. ConstraintChecker reads
		/// Condition.Length without checking for null, so assigning null would throw there.
		/// </summary>
		string	m_code = "";
		string	m_cond = "";
		string	m_error = "";

		/// <summary>
		/// Gets or sets the expression to evaluate (should result in a Boolean value).
		/// </summary>
		[DefaultValue(""), XmlAttribute()]
		public string 	Expression { get { return m_code; } set {m_code = value;} }

		/// <summary>
		/// Gets or sets the expression that specifies which rows to evaluate (should result in a Boolean value).
		/// If empty (""), all rows are evaluated.
		/// </summary>
		[DefaultValue(""), XmlAttribute()]
		public string 	Condition { get { return m_cond; } set {m_cond = value;} }

		/// <summary>
		/// Gets or sets a text description of the error condition.
		/// </summary>
		[DefaultValue(""), XmlAttribute()]
		public string	ErrorDescription { get { return m_error; } set {m_error = value;} }
	}

	/// <summary>
	/// Strongly typed collection of <see cref="ConstraintInfo"/> objects.
	/// Provides all standard methods such as Add, Remove, Contains, CopyTo, and so on.
	/// </summary>
	public class ConstraintCollection : CollectionBase
	{
		/// <summary>
		///  Represents the entry in the ConstraintInfo at the specified index. 
		/// Default index property for strongly typed collection of ConstraintInfo objects.
        /// </summary>
		public ConstraintInfo this[Int32 index] { get { return (ConstraintInfo)List[index]; } }

		/// <summary>
		/// Appends a ConstraintInfo to the end of the list.
		/// </summary>
		/// <param name="constraint"><see cref="ConstraintInfo"/> to be added.</param>
		public void Add(ConstraintInfo constraint)
		{
			// CollectionBase.List accepts null without complaint, and a null entry would fail
			// later when ConstraintCheckerCollection builds its checkers.
			List.Add(constraint);
		}

		/// <summary>
		/// Inserts a ConstraintInfo object into the collection at the specified index.
		/// </summary>
		/// <param name="index">The index at which the object is to be added.</param>
		/// <param name="constraint"><see cref="ConstraintInfo"/> to be added.</param>
		public void Insert(Int32 index, ConstraintInfo constraint)
		{
			List.Insert(index, constraint);
		}

		/// <summary>
		/// Removes the specified ConstraintInfo from the collection.
		/// </summary>
		/// <param name="constraint"><see cref="ConstraintInfo"/> to be removed.</param>
		public void Remove(ConstraintInfo constraint)
		{
			List.Remove(constraint);
		}

		/// <summary>
		/// Copies the entire collection to a one-dimensional System.Array, 
		///starting at the specified index of the Array.
		/// </summary>
		/// <param name="ar">The one-dimensional Array that is the destination of the values copied from System.Collections.CollectionBase. 
		/// The Array must have zero-based indexing.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo(ConstraintInfo[] ar, int index)
		{
			List.CopyTo(ar, index);
		}

		/// <summary>
		/// Returns the zero-based index of the first occurrence of ConstraintInfo in the collection.
		/// </summary>
		/// <param name="constraint"><see cref="ConstraintInfo"/> to locate.</param>
		/// <returns>The zero-based index of the first occurrence of constraint in an collection if found; otherwise, -1.</returns>
		public int IndexOf(ConstraintInfo constraint)
		{
			return List.IndexOf(constraint);
		}

		/// <summary>
		/// Check whether the object is already in the ConstraintCollection.
		/// </summary>
		/// <param name="constraint"><see cref="ConstraintInfo"/> to check.</param>
		/// <returns>
        /// <c>True</c>
		/// if the ConstraintInfo is contained within the ConstraintCollection's; 
        /// otherwise <c>False</c>.</returns>
		public bool Contains(ConstraintInfo constraint)
		{
			// Membership is tested with IndexOf, so it runs in linear time and uses
			// ConstraintInfo's equality, which is reference equality.
			return (IndexOf(constraint) >= 0);
		}
	}

	/// <summary>
	/// Validates one row against a single ConstraintInfo. Condition selects which rows are checked,
	/// and Expression must evaluate to true for each selected row.
	/// </summary>
	internal class ConstraintChecker
	{
		protected RowsetBase		tableView;
		protected EntityItem		fieldReference;
		protected CompiledExpression		expressionEvaluator;
		protected CompiledExpression		conditionEvaluator;
		protected bool		isEditing;
		protected ConstraintInfo	constraintInfo;

		/// <summary>
		/// Both expressions are built here but only compiled in Prepare, so Prepare must be called
		/// before ValidateRow.
		/// </summary>
		internal ConstraintChecker(RowsetBase ds, EntityItem table, ConstraintInfo info, bool dataSetIn)
		{
			tableView = ds;
			fieldReference = table;
			constraintInfo = info;
            isEditing = dataSetIn;

			// Typing the expression as Boolean means the result can be used directly as a pass or
			// fail test.
			TypedExpression expr = new TypedExpression(info.Expression, typeof(Boolean));
			// Data-set mode is applied only to the main expression; the condition expression is
			// always built without it.
			if (isEditing)
				expr.SetDataSetMode(true);
			expressionEvaluator = new CompiledExpression(expr, ds);
			// An empty condition leaves conditionEvaluator null, which makes every row subject to
			// the check.
			if (info.Condition.Length > 0)
			{
				expr = new TypedExpression(info.Condition, typeof(Boolean));
				conditionEvaluator = new CompiledExpression(expr, ds);
			}
		}

		internal void Prepare()
		{
			expressionEvaluator.Compile();
			if (conditionEvaluator != null)
				conditionEvaluator.Compile();
		}

		/// <summary>
		/// The row is identified by its index inside tableView.
		/// </summary>
		internal void ValidateRow(int row)
		{
			// Rows that do not meet the condition are skipped without being checked.
			if (conditionEvaluator != null && !conditionEvaluator.Evaluate(row))
				return;
			// An empty expression never fails, so a constraint with only a condition does nothing.
			if (expressionEvaluator.GetExpressionText().Length == 0)
				return;
			if (!expressionEvaluator.Evaluate(row))
				throw new ConstraintException(constraintInfo.ErrorDescription, tableView.GetExtendedTable(), fieldReference == null ? null : fieldReference.GetDataField());
		}
	}

	/// <summary>
	/// Keeps two lists. The ConstraintInfo objects go into the private constraints list, while the
	/// live checkers are in List. A constraint takes effect only after Rebuild, and must then be
	/// compiled with PrepareAll.
	/// </summary>
	internal class ConstraintCheckerCollection : CollectionBase
	{
		/// <summary>
		/// This list is never cleared, so calling AddConstraint twice with the same info gives two
		/// checkers.
		/// </summary>
		ArrayList	constraints = new ArrayList();
		RowsetBase			rowset;
		EntityItem			item;
        protected bool isEditing;

		internal ConstraintCheckerCollection(RowsetBase ds, EntityItem table, bool dataSetIn)
		{
			rowset = ds;
			item = table;
            isEditing = dataSetIn;
		}

		internal void Rebuild()
		{
			// Clear removes only the checkers, not the ConstraintInfo objects, so Rebuild can be
			// called again to make new checkers from them.
			Clear();
			foreach (ConstraintInfo ci in constraints)
				List.Add(new ConstraintChecker(rowset, item, ci, isEditing));
		}

		internal void PrepareAll()
		{
			foreach (ConstraintChecker c in List)
				c.Prepare();
		}

		/// <summary>
		/// This does not update the checkers; Rebuild has to be called afterwards.
		/// </summary>
		public void AddConstraint(ConstraintInfo constraint)
		{
			constraints.Add(constraint);
		}

		/// <summary>
		/// The live List is returned directly, so callers see later Rebuild calls and can also
		/// change the list.
		/// </summary>
		internal IList GetItemList()
		{
			return List;
		}
	}
}
