using System;
using System.Collections.Generic;
using System.Linq;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.ScriptEngine;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Represents the collection of allowed values for a report parameter that are
	/// calculated on the fly based on a dataset.
	/// </summary>
	public class AllowedValuesDefinition : IC1Serializable
	{
		private ReportParameter _owner;
		private BoundLabeledValues _binding;
		private ReportLabeledValues _values;

		internal AllowedValuesDefinition(ReportParameter owner)
		{
			_owner = owner;
			_binding = new BoundLabeledValues(this);
			_values = new ReportLabeledValues(this);
		}

		internal bool ShouldSerialize()
		{
			// Written when either the binding has any text or at least one static value exists.
			return _binding.ShouldSerialize() || _values.Count > 0;
		}

		internal void Reset()
		{
			_binding.Reset();
			_values.Clear();
		}

		/// <summary>
		/// Multi-value parameters skip all checks here, so every resolved entry is kept for them.
		/// </summary>
		bool CheckAllowedValue(ReportParameter rp, object value)
		{
			if (rp.MultiValue)
				return true;

			// An empty value is kept only when the parameter is nullable.
#if WINFORMS
			if (C1.Win.BeldaTor.Utils.IsEmpty(value))
#else
			if (C1.Xaml.Document.Utils.IsEmpty(value))
#endif
				return rp.Nullable;

			// Text parameters that disallow blanks drop values whose string form is empty, e.g. an
			// empty string or a value formatting to "".
#if WINFORMS
			if (rp.DataType == C1.Win.BeldaTor.ParameterType.String && !rp.AllowBlank &&
#else
			if (rp.DataType == C1.Xaml.Document.ParameterType.String && !rp.AllowBlank &&
#endif
				string.IsNullOrEmpty(rp.ParentReport.ScriptContext.ValueToString(value)))
			{
				return false;
			}

			return true;
		}

		internal IList<LabeledValue> Resolve()
		{
			ReportParameter rp = Owner;
			// Static values take priority: once any exist, the data binding is ignored entirely.
			if (_values.Count > 0)
			{
				List<LabeledValue> result = new List<LabeledValue>();

				for (int i = 0; i < _values.Count; i++)
				{
					ReportLabeledValue item = _values[i];
					// Deinit and ResetValue force expression values to be recomputed on each
					// resolve rather than reusing a cached result.
					item.Value.Deinit();
					item.Value.ResetValue();
					object val = item.Value.Value;
					if (CheckAllowedValue(rp, val))
					{
						// The label is evaluated only for values that passed the check, so
						// rejected rows cost no label evaluation.
						item.Label.Deinit();
						item.Label.ResetValue();
						result.Add(new LabeledValue(val, item.Label.Value));
					}
				}

				return result;
			}
			else
			{
				DataSource ds = _binding.DataSource;
				if (ds == null || string.IsNullOrEmpty(_binding.ValueExpression) ||
					string.IsNullOrEmpty(_binding.LabelExpression))
				{
					// Null, unlike an empty array, means no usable source of allowed values at
					// all.
					return null;
				}

				// Open and Close bracket the whole read so the data source is closed even when
				// evaluation throws.
				ds.Open(null);
				try
				{
					DataHandler dh = ds.DataHandler;
					dh.MoveFirst();
					if (dh.EOF())
						return new LabeledValue[] { };

					ReportScriptContextBase context = this.Owner.ParentReport.ScriptContext;
					// The data scope makes the current row's fields visible to the expressions; it
					// is popped in the finally block to keep the context's scope stack balanced.
					context.PushDataScope(new DataHandlerDataScope(dh, ds, ds.Name));
					try
					{
						// Both expressions are parsed once and then evaluated for every row.
						ExpressionInfo valueExpression = context.Parse(_binding.ValueExpression);
						ExpressionInfo labelExpression = context.Parse(_binding.LabelExpression);
						List<LabeledValue> result = new List<LabeledValue>();
						while (!dh.EOF())
						{
							object value;
							context.Evaluate(valueExpression.Expression, null, out value);
							if (CheckAllowedValue(rp, value))
							{
								object label;
								context.Evaluate(labelExpression.Expression, null, out label);
								// Labels are converted to strings here, while values keep their
								// evaluated type.
								result.Add(new LabeledValue(value, context.ValueToString(label)));
							}
							dh.MoveNext();
						}
						return result;
					}
					finally
					{
						context.PopDataScope();
					}
				}
				finally
				{
					ds.Close();
				}
			}
		}

		/// <summary>
		/// Copies values of P<see cref="AllowedValuesDefinition"/> object passed as a source to current one.
		/// </summary>
		/// <param name="source">P<see cref="AllowedValuesDefinition"/> object to get values from.</param>
		public void AssignFrom(AllowedValuesDefinition source)
		{
			_binding.AssignFrom(source._binding);
			_values.AssignFrom(source._values);
		}

		/// <summary>
		/// Gets the <see cref="ReportParameter"/> that owns the collection of values.
		/// </summary>
		public ReportParameter Owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// Gets a value indicating whether there are no either labels or values or an object that provides them.
		/// </summary>
		public bool Empty
		{
			// Matches the conditions under which Resolve returns null: no static values and no
			// complete binding.
			get { return _values.Count <= 0 && (_binding.DataSource == null || string.IsNullOrEmpty(_binding.LabelExpression)
				|| string.IsNullOrEmpty(_binding.ValueExpression)); }
		}

		/// <summary>
		/// Gets the <see cref="BoundLabeledValues"/> object that represents
		/// the collection of allowed values for a report parameter that are
		/// calculated on the fly based on a dataset.
		/// </summary>
		public BoundLabeledValues Binding
		{
			get { return _binding; }
		}

		/// <summary>
		/// Gets the collection of <see cref="ReportLabeledValue"/> objects that represent
		/// the collection of allowed values for a report parameter.
		/// </summary>
		public ReportLabeledValues Values
		{
			get { return _values; }
		}

		#region Serialization

		private class PropsTable : C1PropsTable<AllowedValuesDefinition>
		{
			private const string c_Binding = "Binding";
			private const string c_Values = "Values";

			public PropsTable()
			{
				RegisterProp(
					c_Binding,
					(w, o) =>
					{
						// The binding is written only when it holds text, keeping empty
						// definitions out of the file.
						if (o._binding.ShouldSerialize())
							w.WriteObject(c_Binding, o._binding);
					},
					(r, o) => r.ReadObject(o._binding));

				RegisterProp(
					c_Values,
					(w, o) => w.WriteCollection(c_Values, o._values, false, false, false, true),
					(r, o) => r.ReadCollection(o._values));
			}
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			s_PropsTable.Serialize(writer, this);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			s_PropsTable.Deserialize(reader, this);
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}
		#endregion
	}
}
