/*
 * Keeps the resolved state of report parameters; ResolvedParameters lists ResolvedParameter
 * entries matched by the identity of their ReportParameter definition. Each entry stores a value
 * and a matching label, shaped by the definition's MultiValue flag. Multi-value parameters hold an
 * object[] and a string[]; single-value ones hold one object and one string. SetValidValues should
 * be called before SetValue so labels can come from the valid-value list; otherwise a value's own
 * text is used.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel;

namespace C1.FendaRio.Rdl2008
{
	internal class ResolvedParameter
	{
		private ResolvedParameters _owner;
		private ReportParameter _parameterDef;

		private string _userPrompt;
		private object[] _defaultValues;
		private object[] _validValues;
		private string[] _validValuesLabels;

		/// <summary>
		/// Scalar for single-value parameters, object[] for multi-value ones; null or a one-element
		/// array holding null means no value.
		/// </summary>
		private object _value;
		private object _label;

		public ResolvedParameter( ResolvedParameters owner, ReportParameter parameterDef )
		{
			_owner = owner;
			_parameterDef = parameterDef;
			_value = null;
			_label = string.Empty;
		}

		private void SetNull()
		{
			// A multi-value parameter's null is a one-element array holding null, which is the
			// form IsNull checks for.
			if ( ParameterDef.MultiValue )
			{
				_value = new object[ 1 ];
				_label = new string[ ] { string.Empty };
			}
			else
			{
				_value = null;
				_label = string.Empty;
			}
		}

		private string GetLabel( object value )
		{
			if ( value != null )
				return value.ToString();
			return string.Empty;
		}

		/// <summary>
		/// Returns the label of an equal valid value if there is one; otherwise the value's text,
		/// or an empty string for null.
		/// </summary>
		private string GetValidValueLabel( object value )
		{
			if ( _validValues != null )
			{
				for ( int i = 0; i < _validValues.Length; i++ )
				{
					if ( C1.FendaRio.Utils.IsObjectsEquals( _validValues[ i ], value ) )
						return _validValuesLabels[ i ];
				}
			}
			return GetLabel( value );
		}

		/// <summary>
		/// Returns valid index of the valid value parameter.
		/// </summary>
		/// <param name="value">Valid value for which the index is returned.</param>
		/// <returns>Index of the valid value, if exists, else is -1.</returns>
		public int GetValidValueIndex( object value )
		{
			// Needs _validValues to have been set through SetValidValues.
			for ( int i = 0; i < _validValues.Length; i++ )
			{
				if ( C1.FendaRio.Utils.IsObjectsEquals( _validValues[ i ], value ) )
					return i;
			}
			return -1;
		}

		public void SetValue( object[] value )
		{
			// A null or empty array clears the value. Otherwise labels are built for every entry,
			// and a single-value parameter keeps only the first: for values {5, 7} it stores 5
			// with the label of 5.
			if ( value == null || value.Length == 0 )
			{
				SetNull();
				return;
			}

			string[] labels = new string[ value.Length ];
			for ( int i = 0; i < value.Length; i++ )
				labels[ i ] = GetValidValueLabel( value[ i ] );

			if ( ParameterDef.MultiValue )
			{
				_value = value;
				_label = labels;
			}
			else
			{
				_value = value[ 0 ];
				_label = labels[ 0 ];
			}
		}

		public void SetValue( object value )
		{
			// An object[] is taken as a list of values; anything else, null included, becomes a
			// one-element list.
			object[] valueList = value as object[];
			if ( valueList != null )
				SetValue( valueList );
			else
				SetValue( new object[] { value } );
		}

		public void SetValidValues( object[] values, string[] labels )
		{
			// The arrays are stored, not copied. Empty labels are filled with the text of the
			// value at the same index; a slot beyond the end of values, or one for a null value,
			// gets an empty string.
			_validValues = values;
			_validValuesLabels = labels;
			for ( int i = 0; i < _validValuesLabels.Length; i++ )
				if ( string.IsNullOrEmpty( _validValuesLabels[ i ] ) )
					_validValuesLabels[ i ] = ( i >= _validValues.Length || _validValues[ i ] == null ) ? string.Empty : _validValues[ i ].ToString();
		}

		//Public members
		//=====================================================================
		//
		public bool IsNull
		{
			get
			{
				// For multi-value parameters only the one-element null array counts as null; an
				// empty or longer array does not.
				if ( _value == null )
					return true;
				if ( ParameterDef.MultiValue )
				{
					object[] ol = _value as object[];
					if ( ol == null || ol.Length != 1 )
						return false;
					return ol[ 0 ] == null;
				}
				return false;
			}
		}
		public ReportParameter ParameterDef
		{
			get
			{
				return _parameterDef;
			}
		}
		public string Name
		{
			get
			{
				return _parameterDef.Name;
			}
		}
		public string UserPrompt
		{
			get
			{
				return _userPrompt;
			}
			set
			{
				_userPrompt = value;
			}
		}
		public object[] DefaultValues
		{
			get
			{
				return _defaultValues;
			}
			set
			{
				_defaultValues = value;
			}
		}
		public object[] ValidValues
		{
			get
			{
				return _validValues;
			}
		}
		public string[] ValidValuesLabels
		{
			get
			{
				return _validValuesLabels;
			}
		}
		public object Value
		{
			get
			{
				return _value;
			}
		}
		public object Label
		{
			get
			{
				return _label;
			}
		}
		/// <summary>
		/// Returns the number of values of the parameter.
		/// </summary>
		public int Count
		{
			get
			{
				// A scalar, null included, counts as one value.
				object[] ol = _value as object[];
				if ( ol != null )
					return ol.Length;
				return 1;
			}
		}
		public bool IsMultiValue
		{
			get
			{
				// Follows the stored shape rather than the definition, so it reads false while a
				// multi-value parameter has not been set yet.
				return _value is object[];
			}
		}
	}

	internal class ResolvedParameters
	{
		List<ResolvedParameter> _data = new List<ResolvedParameter>();

		public ResolvedParameters()
		{
		}

		public void Clear()
		{
			_data.Clear();
		}

		public ResolvedParameter AddIfNotExists( ReportParameter reportParameter )
		{
			// Matching is by reference to the definition, so two separate but equal-looking
			// definitions get separate entries.
			ResolvedParameter res = FindByReportParameter( reportParameter );
			if ( res != null )
				return res;
			return Add( reportParameter );
		}

		public ResolvedParameter FindByReportParameter( ReportParameter reportParameter )
		{
			foreach ( ResolvedParameter item in _data )
				if ( object.ReferenceEquals( item.ParameterDef, reportParameter ) )
					return item;

			return null;
		}

		public ResolvedParameter Add( ReportParameter reportParameter )
		{
			ResolvedParameter res = new ResolvedParameter( this, reportParameter );
			_data.Add( res );
			return res;
		}

		public bool ContainsEditableParameters()
		{
			// True as soon as one parameter is not hidden, that is, one the user could edit.
			foreach ( ResolvedParameter rp in _data )
				if ( !rp.ParameterDef.Hidden )
					return true;

			return false;
		}
		/// <summary>
		/// Count of report parameters.
		/// </summary>
		public int Count
		{
			get
			{
				return _data.Count;
			}
		}

		public ResolvedParameter this[int index]
		{
			get
			{
				return _data[ index ];
			}
		}
	}
}
