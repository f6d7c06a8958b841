// Frame's expressions, which stand in no part: written from their callers (451's C1TrueDBGrid.ThemingAndExpressions.cs and the data
// columns). The grid's calculated columns and footer expressions are kept by the expression editor's
// ExpressionEditorCollection (C1.Win.ExpressionEditor, part 498), which the grid does not reference: it finds the
// class among the loaded assemblies (or by its assembly name) and calls it by reflection, one collection for the
// cells and one for the footers. Without that assembly, or when its licence refuses, expressions are not supported.
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		private const string ExpressionEditorsType = "C1.Win.ExpressionEditor.ExpressionEditorCollection";
		private const string ExpressionEditorAssembly = "C1.Win.ExpressionEditor.4.8";
		private readonly Dictionary<ExpressionType, object> _expressionEditors = new Dictionary<ExpressionType, object>();
		private DataTable _unboundCalcData;

		/// <summary>The cells' expression editor collection (null until one is attached).</summary>
		internal object ExpressionEditors
		{
			get
			{
				object e;
				return _expressionEditors.TryGetValue(ExpressionType.Grid, out e) ? e : null;
			}
		}

		/// <summary>The values calculated for the unbound expression columns, one column each.</summary>
		internal DataTable UnboundCalcData
		{
			get { return _unboundCalcData; }
		}

		internal bool IsExpressionSupported(ExpressionType type)
		{
			return _expressionEditors.ContainsKey(type);
		}

		/// <summary>Creates the expression editor collection of a kind, bound to the grid's data (or its footer row).</summary>
		internal void AttachExpressionEditor(ExpressionType type)
		{
			if (IsExpressionSupported(type))
				return;
			Type t = FindExpressionEditorsType();
			if (t == null)
				return;
			object editors;
			try
			{
				editors = Activator.CreateInstance(t);
			}
			catch (TargetInvocationException)
			{
				return;
			}
			_expressionEditors[type] = editors;
			UpdateExpressionDataMember(type);
		}

		private static Type FindExpressionEditorsType()
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(ExpressionEditorsType, false);
				if (t != null)
					return t;
			}
			return Type.GetType(ExpressionEditorsType + ", " + ExpressionEditorAssembly, false);
		}

		private void SetEditorProperty(ExpressionType type, string name, object value)
		{
			object e;
			if (_expressionEditors.TryGetValue(type, out e))
			{
				PropertyInfo p = e.GetType().GetProperty(name);
				if (p != null)
					p.SetValue(e, value, null);
			}
		}

		private object CallEditor(ExpressionType type, string method, params object[] args)
		{
			object e;
			if (!_expressionEditors.TryGetValue(type, out e))
				return null;
			MethodInfo m = e.GetType().GetMethod(method);
			return m == null ? null : m.Invoke(e, args);
		}

		/// <summary>The editors see the grid's data source (the cells) or its footer row (the footers).</summary>
		internal void UpdateExpressionDataMember(ExpressionType type)
		{
			if (type == ExpressionType.Footer)
			{
				SetEditorProperty(type, "ItemContext", FooterItemContext);
				return;
			}
			SetEditorProperty(type, "DataSource", m_data);
			SetEditorProperty(type, "DataMember", m_displayBindingMember.BindingMember);
		}

		/// <summary>Every column's expression (or footer expression) given to the editors.</summary>
		internal void UpdateExpressions(ExpressionType type)
		{
			foreach (C1DataColumn dc in m_gridColumns)
				UpdateExpression(dc, type);
		}

		internal void UpdateExpression(C1DataColumn dc, ExpressionType type)
		{
			string expr = type == ExpressionType.Footer ? dc.FooterExpression : dc.Expression;
			if (string.IsNullOrEmpty(expr) || !IsExpressionSupported(type))
				return;
			CallEditor(type, "Update", dc.ColumnName, expr);
			if (type == ExpressionType.Grid && dc.IsUnboundColumn)
			{
				if (_unboundCalcData == null)
					_unboundCalcData = new DataTable("UnboundCalcData");
				if (!_unboundCalcData.Columns.Contains(dc.ColumnName))
					_unboundCalcData.Columns.Add(dc.ColumnName, typeof(object));
			}
		}

		internal void RemoveExpressionEditor(string name, ExpressionType type)
		{
			CallEditor(type, "Remove", name);
			if (type == ExpressionType.Grid && _unboundCalcData != null && _unboundCalcData.Columns.Contains(name))
				_unboundCalcData.Columns.Remove(name);
		}

		internal void RenameExpressionEditor(string oldName, string newName, ExpressionType type)
		{
			CallEditor(type, "Rename", oldName, newName);
			if (type == ExpressionType.Grid && _unboundCalcData != null && _unboundCalcData.Columns.Contains(oldName))
				_unboundCalcData.Columns[oldName].ColumnName = newName;
		}

		/// <summary>A column's footer shows its footer expression's value.</summary>
		internal void EvaluateFooter(C1DataColumn dc)
		{
			if (!IsExpressionSupported(ExpressionType.Footer) || string.IsNullOrEmpty(dc.FooterExpression))
				return;
			UpdateExpressionDataMember(ExpressionType.Footer);
			dc.FooterValue = CallEditor(ExpressionType.Footer, "Evaluate", dc.ColumnName);
		}
	}
}
