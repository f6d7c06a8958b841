using System.Collections.Generic;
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
	/// Represents a parameter in a flexible report.
	/// </summary>
	public class ReportParameter : Parameter, IC1Serializable
	{
		AllowedValuesDefinition _allowedValuesDefinition;

		/// <summary>
		/// Creates new <see cref="ReportParameter"/> object.
		/// </summary>
		public ReportParameter()
		{
			_allowedValuesDefinition = new AllowedValuesDefinition(this);
		}

		private bool ShouldSerializeAllowedValuesDefinition()
		{
			return _allowedValuesDefinition.ShouldSerialize();
		}

		private void ResetAllowedValuesDefinition()
		{
			_allowedValuesDefinition.Reset();
		}

		/// <inheritdoc />
		protected IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <inheritdoc />
		protected override void SetName(string value)
		{
			base.SetName(value);

			OnPropertyChanged();
		}

		/// <inheritdoc />
		protected override void OnPropertyChanged()
		{
			ReportParameterCollection parameters = Owner as ReportParameterCollection;
			if (parameters != null)
				parameters.OnCollectionChanged();
		}

		internal void BeforeRender()
		{
		}

		internal void AfterRender()
		{
			// Drops cached values and compiled expressions of the static entries so the next
			// render evaluates them afresh.
			foreach (ReportLabeledValue value in _allowedValuesDefinition.Values)
			{
				value.Label.Deinit();
				value.Value.Deinit();
			}
		}

		/// <summary>
		/// True when this parameter's allowed values depend on rp, either through the binding or
		/// through any static value or label expression.
		/// </summary>
		internal bool IsParameterReferenced(ReportParameter rp)
		{
			if (_allowedValuesDefinition.Binding.IsParameterReferenced(rp))
				return true;
			foreach (ReportLabeledValue value in _allowedValuesDefinition.Values)
			{
				if (value.Value.IsParameterReferenced(rp) || value.Label.IsParameterReferenced(rp))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Despite the name, returns the parameters this one references, i.e. those it depends on;
		/// itself is excluded.
		/// </summary>
		internal List<ReportParameter> GetDependentParameters()
		{
			// Requires the parameter to belong to a report; a detached parameter makes this throw.
			BraneLia report = ParentReport;
			List<ReportParameter> result = new List<ReportParameter>();
			foreach (ReportParameter rp in report.Parameters)
			{
				if (rp != this && IsParameterReferenced(rp))
					result.Add(rp);
			}
			return result;
		}

		/// <inheritdoc />
		public override object CreateSame()
		{
			return new ReportParameter();
		}

		/// <inheritdoc />
		public override void AssignFrom(object source)
		{
			// Base properties are copied first; allowed values are copied only when the source is
			// also a ReportParameter.
			base.AssignFrom(source);

			ReportParameter s = source as ReportParameter;
			if (s != null)
			{
				_allowedValuesDefinition.AssignFrom(s._allowedValuesDefinition);
			}
		}

		/// <summary>
		/// Gets the <see cref="BraneLia"/> object this object belongs to.
		/// </summary>
		public BraneLia ParentReport
		{
			// Null when the parameter is not attached to a BraneLia.
			get { return DocumentSource as BraneLia; }
		}

		/// <summary>
		/// Gets the <see cref="AllowedValuesDefinition"/> object that allows nonstandard definition of
		/// allowed values for the parameter.
		/// </summary>
		/// <remarks>
		/// If values in this object are defined, they are used along with those
		/// returned by P<see cref="Parameter.ValuesProvider"/>, duplicates being removed.
		/// </remarks>
		public AllowedValuesDefinition AllowedValuesDefinition
		{
			get { return _allowedValuesDefinition; }
		}

		/// <summary>
		/// Gets the display text that is used for rendering. For example, if the parameter is represented
		/// with a dropdown combo in the parameters editor, the text shown for the value in the same
		/// way.
		/// </summary>
		public string DisplayText
		{
			get { return _displayText; }
			internal set { _displayText = value; }
		}

		string _displayText;

		#region Serialization

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : ParameterPropsTable<ReportParameter>
		{
			private const string c_AllowedValuesDefinition = "AllowedValuesDefinition";

			public PropsTable()
			{
				RegisterProp(
					c_AllowedValuesDefinition,
					(w, o) => w.WriteObject(c_AllowedValuesDefinition, o.AllowedValuesDefinition),
					(r, o) => r.ReadObject(o.AllowedValuesDefinition));
			}
		}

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
